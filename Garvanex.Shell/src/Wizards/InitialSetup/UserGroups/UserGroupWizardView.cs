namespace Garvanex.Shell.Views.Wizards.InitialSetup.UserGroups
{
    /// <summary>
    /// The user-group wizard's dialog: the pages of <see cref="UserGroupWizardViewModel"/>.
    /// </summary>
    public class UserGroupWizardView : MultiPageDialogView
    {
        public UserGroupWizardView()
        {
            ViewModelType = typeof(UserGroupWizardDialogViewModel);
        }
    }

    /// <summary>
    /// The user-group wizard as a dialog; OK keeps the groups and what the pages set in the wizard's data set.
    /// </summary>
    public class UserGroupWizardDialogViewModel : MultiPageDialogViewModel
    {
        public UserGroupWizardDialogViewModel()
        {
            Caption = Properties.Resources.UserGroupWizardViewModel_Caption;
        }
    }
}
