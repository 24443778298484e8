using System;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// The motion detector's exclusion grid of a channel: the excluded cells [column, row] being
    /// edited, written back through the apply delegate of the page that opened the dialog.
    /// </summary>
    public class MotionExclusionGridViewModel : ChangeableViewModel, IApplyChanges
    {
        private readonly Func<bool[,], bool> _applyDelegate;
        private bool[,] _excludedCells;
        private bool _isEdited;

        public MotionExclusionGridViewModel(bool[,] excludedCells, Func<bool[,], bool> applyDelegate)
        {
            _excludedCells = excludedCells;
            _applyDelegate = applyDelegate;
            RegisterGetIsChangedDelegate(() => _isEdited);
        }

        public bool[,] ExcludedCells => _excludedCells;

        /// <summary>
        /// Takes the cells the editor holds after a change.
        /// </summary>
        public void SetExcludedCells(bool[,] cells)
        {
            _excludedCells = cells;
            _isEdited = true;
            Update();
        }

        public bool ApplyChanges()
        {
            if (!_applyDelegate(_excludedCells))
            {
                return false;
            }
            _isEdited = false;
            Update();
            return true;
        }
    }
}
