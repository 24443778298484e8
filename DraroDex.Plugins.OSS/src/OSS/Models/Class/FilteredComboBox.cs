/*
 * Makes an editable combo box filter its own items. The filter predicate is attached to the
 * default collection view of whatever ItemsSource is set. Each text-changing key press refreshes
 * that view and opens the list, and choosing an item lifts the filter. Because WPF shares a
 * collection's default view, the filter also applies to any other control showing that same
 * collection through its default view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.Models.Class
{
    /// <summary>
    /// Editable combo box that narrows its list to the items containing the typed text
    /// (ignoring case) and opens the list while typing.
    /// </summary>
    public class FilteredComboBox : ComboBox
    {
        public FilteredComboBox()
        {
            // Text search is off so typing never auto-selects an item. StaysOpenOnEdit keeps the
            // list open while the user types in the text box.
            IsEditable = true;
            IsTextSearchEnabled = false;
            StaysOpenOnEdit = true;
        }

        protected override void OnItemsSourceChanged(System.Collections.IEnumerable oldValue, System.Collections.IEnumerable newValue)
        {
            // The old collection's view loses the predicate, so it no longer depends on this
            // control's text.
            if (oldValue != null)
            {
                CollectionViewSource.GetDefaultView(oldValue).Filter = null;
            }
            if (newValue != null)
            {
                CollectionViewSource.GetDefaultView(newValue).Filter = MatchesText;
            }
            base.OnItemsSourceChanged(oldValue, newValue);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            // Navigation and commit keys leave the filter and the dropdown alone, so moving
            // through the matches with the arrow keys does not filter them again.
            if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Enter || e.Key == Key.Tab || e.Key == Key.Escape)
            {
                return;
            }
            if (ItemsSource != null)
            {
                CollectionViewSource.GetDefaultView(ItemsSource).Refresh();
            }
            // An empty text closes the list, while any typed text opens it.
            IsDropDownOpen = !string.IsNullOrEmpty(Text);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // The refresh is queued on the dispatcher so it runs after selection handling has
            // finished. MatchesText then passes every item because SelectedItem is set.
            if (SelectedItem != null && ItemsSource != null)
            {
                // Once an item is chosen the whole list is offered again.
                Dispatcher.BeginInvoke(new Action(() => CollectionViewSource.GetDefaultView(ItemsSource).Refresh()));
            }
        }

        private bool MatchesText(object item)
        {
            var text = Text;
            if (string.IsNullOrEmpty(text) || SelectedItem != null)
            {
                return true;
            }
            var shown = GetShownText(item);
            // Example: the text "ate" matches "Gate A" and "LATE" but not "Door 2".
            return shown != null && shown.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private string GetShownText(object item)
        {
            if (item == null)
            {
                return null;
            }
            if (!string.IsNullOrEmpty(DisplayMemberPath))
            {
                // DisplayMemberPath is looked up as a single public property name. A dotted path
                // finds no property, so the shown text is null and the item fails the filter.
                var property = item.GetType().GetProperty(DisplayMemberPath);
                return property?.GetValue(item)?.ToString();
            }
            return item.ToString();
        }
    }
}
