namespace Garvanex.Shell.Views.Wizards.MultipleDevices.Grids
{
    /// <summary>
    /// Grid of the channels of the devices the multiple-device wizard adds.
    /// </summary>
    public class ChannelsGridView : WizardChannelsGridView
    {
    }
}
