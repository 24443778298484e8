using System;
using System.ComponentModel;

namespace Garvanex.Controls.NavBar
{
    /// <summary>
    /// Raised before the selection moves to another item; Cancel keeps the current one.
    /// </summary>
    public class NavBarItemChangingEventArgs : CancelEventArgs
    {
        public NavBarItemChangingEventArgs(INavBarItem oldItem, INavBarItem newItem)
        {
            OldItem = oldItem;
            NewItem = newItem;
        }

        public INavBarItem OldItem { get; }

        public INavBarItem NewItem { get; }
    }

    /// <summary>
    /// Raised per item while the navigation is filtered; IsVisible holds the result of the text match
    /// and a handler may turn it on (for example when the item's page contains the words).
    /// </summary>
    public class NavBarItemSearchingEventArgs : EventArgs
    {
        public NavBarItemSearchingEventArgs(INavBarItem element, string[] searchWords, bool isVisible)
        {
            Element = element;
            SearchWords = searchWords;
            IsVisible = isVisible;
        }

        public INavBarItem Element { get; }

        public string[] SearchWords { get; }

        public bool IsVisible { get; set; }
    }

    /// <summary>
    /// What a navigation bar offers to the views that fill it.
    /// </summary>
    public interface INavBarManager : INotifyPropertyChanged
    {
        System.Collections.ObjectModel.ObservableCollection<INavBarItem> NavigationItems { get; }

        System.Collections.ObjectModel.ObservableCollection<INavBarGroup> NavigationGroups { get; }

        INavBarItem SelectedItem { get; set; }

        /// <summary>
        /// Value of the selected item; setting it selects the item with that value.
        /// </summary>
        object Value { get; set; }

        void SuspendBind();

        void ResumeBind(bool rebind = true);

        event EventHandler<NavBarItemSearchingEventArgs> ItemSearching;
    }
}
