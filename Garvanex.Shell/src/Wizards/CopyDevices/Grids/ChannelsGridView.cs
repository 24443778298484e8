namespace Garvanex.Shell.Views.Wizards.CopyDevices.Grids
{
    /// <summary>
    /// Grid of the channels of the device copies the wizard adds.
    /// </summary>
    public class ChannelsGridView : WizardChannelsGridView
    {
    }
}
