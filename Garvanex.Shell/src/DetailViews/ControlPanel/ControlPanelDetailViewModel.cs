using Garvanex.Shell.Views.DetailViews.Shared.DefaultDetail;

namespace Garvanex.Shell.Views.DetailViews.ControlPanel
{
    /// <summary>
    /// Details page of a control panel: its title.
    /// </summary>
    public class ControlPanelDetailViewModel : DefaultDetailPageViewModel<CentralServer.ControlPanel>
    {
    }
}
