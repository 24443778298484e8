namespace Garvanex.Shell.Views.MainView.Settings
{
    public partial class SettingsView : MultiPageDialogView
    {

    }
}
