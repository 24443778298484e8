using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    /// Grid selector for one item of a list. Items for which isSelectable is false are listed but
    /// cannot be accepted.
    /// </summary>
    public class SingleItemSelectorViewModel<T> : GridSelectorViewModelBase<T>
    {
        private readonly Func<T, bool> _isSelectable;

        public SingleItemSelectorViewModel(IEnumerable<T> items, Func<T, bool> isSelectable = null)
            : this(() => items, isSelectable)
        {
        }

        public SingleItemSelectorViewModel(Func<IEnumerable<T>> getItems, Func<T, bool> isSelectable = null)
        {
            _isSelectable = isSelectable;
            foreach (var item in getItems() ?? Enumerable.Empty<T>())
                Items.Add(item);
        }

        protected override bool CanExecuteOkCommand()
        {
            return Current != null && (_isSelectable == null || _isSelectable(Current));
        }
    }
}
