namespace Garvanex.Shell.Views.Wizards.InitialSetup.Users
{
    /// <summary>
    /// The user wizard's dialog: the pages of <see cref="UserWizardViewModel"/>.
    /// </summary>
    public class UserWizardView : MultiPageDialogView
    {
        public UserWizardView()
        {
            ViewModelType = typeof(UserWizardDialogViewModel);
        }
    }

    /// <summary>
    /// The user wizard as a dialog; OK keeps the users in the wizard's data set.
    /// </summary>
    public class UserWizardDialogViewModel : MultiPageDialogViewModel
    {
        public UserWizardDialogViewModel()
        {
            Caption = Properties.Resources.UserWizardViewModel_Caption;
        }
    }
}
