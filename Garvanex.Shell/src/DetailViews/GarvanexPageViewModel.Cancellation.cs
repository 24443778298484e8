using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Garvanex.Shell.Views.DetailViews
{
    public abstract partial class GarvanexPageViewModel
    {
        /// <summary>
        /// Names the page's cancellation source (see MultipleTasksCancellationTokenSet): one per page.
        /// </summary>
        protected string CancellationTokenSourceId => GetType().FullName + "#" + RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// Shows the wait cursor in the program's windows while the page waits for the server.
        /// </summary>
        protected void ShowWaitingCursor(bool show)
        {
            Application.UseWaitCursor = show;
        }
    }
}
