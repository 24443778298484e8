using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    /// Selector dialog whose table lets several rows be chosen: OK does not need a current row,
    /// the caller reads the table's chosen rows.
    /// </summary>
    public class MultipleSelectorBaseViewDialogViewModel : SelectorBaseViewDialogViewModel
    {
        public MultipleSelectorBaseViewDialogViewModel(IBaseGridViewModel table)
            : base(table)
        {
        }

        protected override bool CanExecuteOkCommand()
        {
            return true;
        }
    }
}
