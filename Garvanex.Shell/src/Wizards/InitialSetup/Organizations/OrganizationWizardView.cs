/*
 * Wizard dialog view bound to the organization dialog view model type, with its OK and Cancel
 * button texts taken from resources.
 */
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.Organizations
{
  public partial class OrganizationWizardView : MultiPageDialogView
  {
    #region Constructor

    public OrganizationWizardView()
    {
      // Runs before the buttons are labelled, since it applies the designer resources.
      InitializeComponent();
      ViewModelType = typeof(OrganizationWizardDialogViewModel);
      _okButton.Text = Resources.OrganizationWizardView_OkButtonText;
      _cancelButton.Text = Resources.OrganizationWizardView_CancelButtonText;
    }

    #endregion
  }
}
