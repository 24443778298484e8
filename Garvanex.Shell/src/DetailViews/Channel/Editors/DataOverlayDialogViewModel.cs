/*
 * Wraps a DataOverlayViewModel as the dialog view model for DataOverlayView; the constructor only
 * forwards it.
 */
using System.Windows.Forms;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors
{
    public class DataOverlayDialogViewModel : WrappedDialogViewModel<DataOverlayViewModel>
    {
        public DataOverlayDialogViewModel(DataOverlayViewModel viewModel) 
            : base(viewModel)
        {
        }
    }
}
