using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Views;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.UserGroups
{
    /// <summary>
    /// A page of the user-group wizard that checks entries for each group: it shows those of the group chosen on
    /// the groups page, and saving writes, for every group, the objects that stand for its checked entries into the
    /// wizard's data set (replacing those a save made before).
    /// </summary>
    public abstract class UserGroupCheckListPageViewModel : PageViewModel, IWizardCheckListPageViewModel
    {
        private readonly Dictionary<UserGroupTableItem, HashSet<object>> _checked = new Dictionary<UserGroupTableItem, HashSet<object>>();
        private readonly List<ICSObject> _saved = new List<ICSObject>();
        private UserGroupTableItem _shown;

        protected UserGroupCheckListPageViewModel(UserGroupWizardViewModel wizard)
        {
            Wizard = wizard;
            Wizard.Table.CurrentChanged += (s, e) => Show();
            Show();
        }

        public UserGroupWizardViewModel Wizard { get; }

        public string Caption => _shown?.Title;

        public BindingList<WizardCheckItem> Items { get; } = new BindingList<WizardCheckItem>();

        /// <summary>
        /// The entries a group may have checked.
        /// </summary>
        protected abstract IEnumerable<WizardCheckItem> GetEntries();

        /// <summary>
        /// The objects that give the group its checked entries.
        /// </summary>
        protected abstract IEnumerable<ICSObject> CreateObjects(UserGroup group, IReadOnlyCollection<object> keys);

        public override void Save()
        {
            foreach (var csObject in _saved)
            {
                Wizard.DataSet.EntitySet[csObject.GetType()].RemoveObject(csObject.Id);
            }

            _saved.Clear();
            foreach (var group in Wizard.UserGroups)
            {
                var keys = _checked.TryGetValue(group, out var set) ? set.ToList() : new List<object>();
                foreach (var csObject in CreateObjects(group.UserGroup, keys))
                {
                    Wizard.DataSet.EntitySet.Add(csObject);
                    _saved.Add(csObject);
                }
            }

            base.Save();
        }

        private void Show()
        {
            _shown = Wizard.Table.Current;
            var keys = _shown == null ? new HashSet<object>() : GetChecked(_shown);
            Items.Clear();
            if (_shown != null)
            {
                foreach (var item in GetEntries())
                {
                    item.IsChecked = keys.Contains(item.Key);
                    item.PropertyChanged += (s, e) => Check((WizardCheckItem)s);
                    Items.Add(item);
                }
            }

            RaisePropertyChanged(nameof(Caption));
        }

        private void Check(WizardCheckItem item)
        {
            var keys = GetChecked(_shown);
            if (item.IsChecked)
            {
                keys.Add(item.Key);
            }
            else
            {
                keys.Remove(item.Key);
            }

            Update();
        }

        private HashSet<object> GetChecked(UserGroupTableItem group)
        {
            if (!_checked.TryGetValue(group, out var keys))
            {
                keys = new HashSet<object>();
                _checked.Add(group, keys);
            }

            return keys;
        }
    }
}
