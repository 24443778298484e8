using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Serialization;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions.Editors;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions
{
    /// <summary>
    /// Definitions page of an access control configuration: the actions, parameters and statuses the
    /// system reports, merged with the administrator's copy kept in the configuration. Loading shows
    /// the copy, then reads what the server last received from the system; rows the system added,
    /// changed or dropped are marked until the configuration is saved. The page is changed once the
    /// rows differ from those it loaded.
    /// </summary>
    public class DefinitionsPageViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
    {
        private CentralServer.AccessControlConfig _accessControl;
        private object _editorViewModel;
        private bool _isBusy;
        private string _loadedItems;

        public DefinitionsPageViewModel()
        {
            ReloadConfigurationCommand = new HardCommand(ExecuteReloadConfigurationCommand, CanExecuteReloadConfigurationCommand);
            ItemsTable.CurrentChanged += ItemsTable_CurrentChanged;

            RegisterGetIsChangedDelegate(() => DescribeItems() != _loadedItems);
            AddValidationRule<DefinitionsPageViewModel, bool>(() => IsActualConfigurationSaved, () => this, x => x.IsActualConfigurationSaved,
                x => Resources.DefinitionsPageViewModel_ConfigurationNotSaved, ValidationSeverity.Warning);
        }

        public ItemsTable ItemsTable { get; } = new ItemsTable();

        public ICommand ReloadConfigurationCommand { get; }

        public object EditorViewModel
        {
            get => _editorViewModel;

            private set
            {
                if (_editorViewModel == value) return;

                if (_editorViewModel is IItemEditorViewModel old)
                {
                    old.Saved -= ItemEditorViewModel_Saved;
                    old.Cancelled -= ItemEditorViewModel_Cancelled;
                }

                _editorViewModel = value;

                if (_editorViewModel is IItemEditorViewModel editor)
                {
                    editor.Saved += ItemEditorViewModel_Saved;
                    editor.Cancelled += ItemEditorViewModel_Cancelled;
                }
            }
        }

        /// <summary>
        /// Whether the system's definitions were received; only then can a row be found dropped.
        /// </summary>
        public bool IsDataLoaded { get; private set; }

        /// <summary>
        /// False while a row differs from the system's definitions in what the administrator does not own.
        /// </summary>
        public bool IsActualConfigurationSaved => !ItemsTable.Items.Any(x => x.IsSystemChanged);

        public string Warning { get; private set; }

        public IReadOnlyList<AccessControlSeverities> Severities { get; } = Enum.GetValues(typeof(AccessControlSeverities)).Cast<AccessControlSeverities>().ToList();

        public IReadOnlyDictionary<AccessControlSeverities, Color> SeverityColors { get; } = new Dictionary<AccessControlSeverities, Color>
        {
            { AccessControlSeverities.Normal, Color.ForestGreen },
            { AccessControlSeverities.Warning, Color.Orange },
            { AccessControlSeverities.Alarm, Color.Red },
        };

        public void Load(ICSObject resource, ObjectResult response)
        {
            _accessControl = (CentralServer.AccessControlConfig)resource;

            IsDataLoaded = false;
            Warning = null;
            RecreateItems(null);
            ResetChanges();
            Update();

            ReloadConfigurationCommand.Execute();
        }

        /// <summary>
        /// Writes the rows into the configuration; rows the system dropped are left out.
        /// </summary>
        public void Save(ICSObject resource, UpdateRequest request)
        {
            var accessControl = (CentralServer.AccessControlConfig)resource;
            var items = ItemsTable.Items.Where(x => x.ItemStatus != ItemStatus.Orphan).ToList();

            accessControl.Actions = items.OfType<Item.ActionItem>().Select(x => JsonHelper.CloneBySerialization(x.Action)).ToList();
            accessControl.Parameters = items.OfType<Item.ParameterItem>().Select(x => JsonHelper.CloneBySerialization(x.Parameter)).ToList();
            accessControl.ParameterValues = items.OfType<Item.ParameterItem>().Where(x => x.Value != null).Select(x => JsonHelper.CloneBySerialization(x.Value)).ToList();
            accessControl.Statuses = items.OfType<Item.StatusItem>().Select(x => JsonHelper.CloneBySerialization(x.Status)).ToList();
        }

        private bool CanExecuteReloadConfigurationCommand()
        {
            return !_isBusy && _accessControl != null && !_accessControl.IsNew();
        }

        private async void ExecuteReloadConfigurationCommand()
        {
            var id = _accessControl.Id;

            _isBusy = true;
            Update();

            try
            {
                var actual = await Task.Run(() => Globals.CurrentSession.DataManager.LoadObjectEx<CentralServer.AccessControlConfig>(id, DatabaseType.Config));
                if (actual?.ActionDefinitions == null)
                {
                    Warning = Resources.DefinitionsPageViewModel_DefinitionsNotReceived;
                    return;
                }

                Warning = null;
                IsDataLoaded = true;
                RecreateItems(actual);
            }
            catch (Exception e)
            {
                Warning = e.Message;
            }
            finally
            {
                _isBusy = false;
                this.UpdateState();
                Update();
            }
        }

        /// <summary>
        /// One row per action, parameter and status of the configuration or of the system's
        /// definitions (<paramref name="actual"/>, null for none), under a group row per kind.
        /// </summary>
        private void RecreateItems(CentralServer.AccessControlConfig actual)
        {
            var current = ItemsTable.Current?.Id;
            var saved = JsonHelper.CloneBySerialization(_accessControl);
            var groups = new[]
            {
                new Item.GroupItem(ImageType.SecurityActionParameter, Resources.DefinitionsPageViewModel_Parameters, "Group:Parameters", this),
                new Item.GroupItem(ImageType.Security_32x32, Resources.DefinitionsPageViewModel_Actions, "Group:Actions", this),
                new Item.GroupItem(ImageType.HealthState, Resources.DefinitionsPageViewModel_Statuses, "Group:Statuses", this),
            };

            // Parameters go in first: an action row titles its parameters from the parameter rows.
            var values = saved.ParameterValues ?? new List<SecurityActionParameterValue>();
            var items = new List<Item>(groups);
            items.AddRange(Merge(saved.Parameters, actual?.ParameterDefinitions, x => x.Token,
                (parameter, definition, original) => new Item.ParameterItem(parameter, Clone(values.FirstOrDefault(v => v.Token == parameter.Token)), definition,
                    original, values.FirstOrDefault(v => v.Token == parameter.Token), this) { ParentId = groups[0].Id }));
            ItemsTable.Items.Reset(items);

            items.AddRange(Merge(saved.Actions, actual?.ActionDefinitions, x => x.Type + ":" + x.Token,
                (action, definition, original) => new Item.ActionItem(action, definition, original, this) { ParentId = groups[1].Id }));
            items.AddRange(Merge(saved.Statuses, actual?.StatusDefinitions, x => x.Type + ":" + x.Token,
                (status, definition, original) => new Item.StatusItem(status, definition, original, this) { ParentId = groups[2].Id }));
            ItemsTable.Items.Reset(items);

            ItemsTable.Current = items.FirstOrDefault(x => x.Id == current);
            _loadedItems = DescribeItems();
        }

        /// <summary>
        /// What saving writes of the rows, as text.
        /// </summary>
        private string DescribeItems()
        {
            return ItemsTable.Items.Select(x => x is Item.ActionItem action ? action.Action
                : x is Item.ParameterItem parameter ? new object[] { parameter.Parameter, parameter.Value }
                : (object)(x as Item.StatusItem)?.Status).ToList().Serialize();
        }

        /// <summary>
        /// Pairs the saved entries with the system's by key: an entry of either side makes a row,
        /// from the saved copy when there is one.
        /// </summary>
        private static IEnumerable<Item> Merge<T>(List<T> saved, List<T> definitions, Func<T, string> key, Func<T, T, T, Item> create) where T : class
        {
            saved = saved ?? new List<T>();
            definitions = definitions ?? new List<T>();
            foreach (var itemKey in saved.Select(key).Concat(definitions.Select(key)).Distinct())
            {
                var original = saved.FirstOrDefault(x => key(x) == itemKey);
                var definition = definitions.FirstOrDefault(x => key(x) == itemKey);
                yield return create(Clone(original ?? definition), definition, original);
            }
        }

        private static T Clone<T>(T value) where T : class
        {
            return value == null ? null : JsonHelper.CloneBySerialization(value);
        }

        private object GetEditorModel(Item item)
        {
            switch (item)
            {
                case Item.ActionItem _:
                    return new ActionEditorViewModel { Item = item };
                case Item.ParameterItem _:
                    return new ParameterEditorViewModel { Item = item };
                case Item.StatusItem _:
                    return new StatusEditorViewModel(this) { Item = item };
                default:
                    return null;
            }
        }

        private void ItemsTable_CurrentChanged(object sender, EventArgs e)
        {
            EditorViewModel = GetEditorModel(ItemsTable.Current);
            this.UpdateState();
        }

        private void ItemEditorViewModel_Cancelled(object sender, EventArgs e)
        {
            EditorViewModel = GetEditorModel(ItemsTable.Current);
            this.UpdateState();
        }

        private void ItemEditorViewModel_Saved(object sender, EventArgs e)
        {
            var item = ((IItemEditorViewModel)sender).Item;
            item.Update();

            // Action rows show their parameters' titles, so a parameter's new title reaches them.
            if (item is Item.ParameterItem)
            {
                foreach (var action in ItemsTable.Items.OfType<Item.ActionItem>())
                    action.Update();
            }

            this.UpdateState();
        }
    }
}
