using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Views;

namespace Garvanex.Shell.Views.TableViews.Audit.Filter
{
    /// <summary>
    /// A filter page that restricts the records to the checked items (event types, servers, users
    /// or resources); with nothing checked the page does not restrict.
    /// </summary>
    public abstract class FilterItemsPageViewModel : PageViewModel
    {
        public FilterViewModel Parent { get; set; }

        public BindingList<FilterItem> Items { get; } = new BindingList<FilterItem>();

        /// <summary>
        /// The ids of the checked items: ticking an item changes the page.
        /// </summary>
        [TrackChanges]
        private List<int> CheckedIds => Items.Where(x => x.IsChecked).Select(x => x.Id).ToList();

        /// <summary>
        /// Every item that may be checked.
        /// </summary>
        protected abstract IEnumerable<FilterItem> GetItems();

        /// <summary>
        /// The ids in the filter that this page edits.
        /// </summary>
        protected abstract List<int> GetFilterIds(AuditData.AuditRecordsFilter filter);

        public override void Load()
        {
            var checkedIds = new HashSet<int>(GetFilterIds(Parent.AuditQuery.Filter));
            Items.Clear();
            foreach (var item in GetItems())
            {
                item.IsChecked = checkedIds.Contains(item.Id);
                Items.Add(item);
            }

            base.Load();
        }

        public override void Save()
        {
            var ids = GetFilterIds(Parent.AuditQuery.Filter);
            ids.Clear();
            ids.AddRange(Items.Where(x => x.IsChecked).Select(x => x.Id));
            base.Save();
        }
    }

    /// <summary>
    /// One checkable entry of a filter page.
    /// </summary>
    public class FilterItem : ViewModel
    {
        private bool _isChecked;

        public FilterItem(int id, string title)
        {
            Id = id;
            Title = title;
        }

        public int Id { get; }

        public string Title { get; }

        public bool IsChecked
        {
            get => _isChecked;
            set => SetField2(ref _isChecked, value);
        }
    }
}
