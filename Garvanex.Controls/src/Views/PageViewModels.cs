using System;
using System.Collections.Generic;
using System.Linq;
using Garvanex.Controls.NavBar;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;

namespace Garvanex.Views
{
    /// <summary>
    /// One page of a multi-page dialog: shown through its navigation item, loaded from and saved to the
    /// edited data by the dialog.
    /// </summary>
    public class PageViewModel : ChangeableViewModel
    {
        private INavBarItem _navBarItem;

        /// <summary>
        /// The navigation item that selects this page.
        /// </summary>
        public INavBarItem NavBarItem
        {
            get => _navBarItem;
            set => SetProperty(ref _navBarItem, value, nameof(NavBarItem));
        }

        /// <summary>
        /// Reads the page's values from the edited data.
        /// </summary>
        public virtual void Load()
        {
            ResetChanges();
        }

        /// <summary>
        /// Writes the page's values into the edited data.
        /// </summary>
        public virtual void Save()
        {
            ResetChanges();
        }

        /// <summary>
        /// Asks whether the page may be saved now; false keeps the dialog open.
        /// </summary>
        public virtual bool RequestSave()
        {
            return EnsureIsValid();
        }
    }

    /// <summary>
    /// The pages of a multi-page dialog with their navigation: groups, items, pages and the active page.
    /// Load, save, apply and cancel go to every page.
    /// </summary>
    public class MultiPageViewModel : ChangeableViewModel
    {
        private int _activePageIndex = -1;
        private int _activeItemIndex = -1;

        public MultiPageViewModel()
        {
            RegisterGetIsChangedDelegate(() => Pages.Any(p => p.IsChanged));
        }

        /// <summary>
        /// Raised before the pages are loaded (for example to show or hide navigation items first).
        /// </summary>
        public event EventHandler Loading;

        /// <summary>
        /// Raised after the pages were loaded.
        /// </summary>
        public event EventHandler Loaded;

        public List<INavBarGroup> Groups { get; } = new List<INavBarGroup>();

        public List<INavBarItem> Items { get; } = new List<INavBarItem>();

        public List<PageViewModel> Pages { get; } = new List<PageViewModel>();

        /// <summary>
        /// Index of the shown page in <see cref="Pages"/>; -1 for none.
        /// </summary>
        public int ActivePageIndex
        {
            get => _activePageIndex;
            set
            {
                if (SetProperty(ref _activePageIndex, value, nameof(ActivePageIndex)) && value >= 0)
                    ActiveItemIndex = Items.IndexOf(Pages[value].NavBarItem);
            }
        }

        /// <summary>
        /// Index in <see cref="Items"/> of the navigation item of the shown page. It follows
        /// <see cref="ActivePageIndex"/> while a page is shown and is left out of the bulk notifications, so
        /// its change notice always names a shown page.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public int ActiveItemIndex
        {
            get => _activeItemIndex;
            private set => SetProperty(ref _activeItemIndex, value, nameof(ActiveItemIndex));
        }

        public virtual void Load()
        {
            Loading?.Invoke(this, EventArgs.Empty);

            foreach (var page in Pages)
                page.Load();

            ResetChanges();
            OnLoaded();
        }

        public virtual void Save()
        {
            foreach (var page in Pages)
                page.Save();

            ResetChanges();
        }

        /// <summary>
        /// Whether every page may be saved; the first that refuses is shown.
        /// </summary>
        public virtual bool RequestSave()
        {
            for (var i = 0; i < Pages.Count; i++)
            {
                if (Pages[i].RequestSave())
                    continue;

                ActivePageIndex = i;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies the saved data (to settings, to the server...); false keeps the dialog open.
        /// </summary>
        public virtual bool Apply()
        {
            return Pages.All(p => p.EnsureIsValid());
        }

        /// <summary>
        /// Drops the changes of every page by loading them again.
        /// </summary>
        public virtual void Cancel()
        {
            foreach (var page in Pages)
                page.Load();
        }

        /// <summary>
        /// Called when the dialog closes (result: accepted); false keeps it open.
        /// </summary>
        public virtual bool Closing(bool result)
        {
            return !result || Pages.All(p => p.EnsureIsValid());
        }

        /// <summary>
        /// The pages' errors are the dialog's errors, so a dialog that validates raises them on its pages;
        /// a page that is also a sub-model counts once.
        /// </summary>
        protected override IEnumerable<IErrorSource> GetValidationSources()
        {
            return base.GetValidationSources().Concat(Pages).Distinct();
        }

        public override void RaiseValidationError()
        {
            base.RaiseValidationError();

            var invalid = Pages.FindIndex(p => !p.EnsureIsValid());
            if (invalid >= 0)
                ActivePageIndex = invalid;
        }

        protected virtual void OnLoaded()
        {
            Loaded?.Invoke(this, EventArgs.Empty);
        }
    }
}
