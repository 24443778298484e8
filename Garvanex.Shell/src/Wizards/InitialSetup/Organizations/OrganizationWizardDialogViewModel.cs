/*
 * Dialog view model for the organization wizard, setting its caption and organizations icon from
 * resources.
 */
using System.Drawing;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.Organizations
{
  public class OrganizationWizardDialogViewModel : MultiPageDialogViewModel
  {
    #region Constructor

    public OrganizationWizardDialogViewModel()
    {
      Caption = Resources.OrganizationWizardViewModel_Caption;
    }

    #endregion

    #region Public Properties

    public override Bitmap IconBitmap
    {
      // Returns the 16-pixel organizations image.
      get { return Images.icon_16_organizations; }
    }

    #endregion
  }
}
