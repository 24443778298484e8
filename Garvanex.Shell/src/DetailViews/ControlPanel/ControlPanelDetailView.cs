using Garvanex.Shell.Views.DetailViews.Shared.DefaultDetail;

namespace Garvanex.Shell.Views.DetailViews.ControlPanel
{
    /// <summary>
    /// Shows a <see cref="ControlPanelDetailViewModel"/>.
    /// </summary>
    public class ControlPanelDetailView : DefaultDetailView<CentralServer.ControlPanel>
    {
    }
}
