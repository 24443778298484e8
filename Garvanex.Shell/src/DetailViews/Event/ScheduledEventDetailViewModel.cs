/*
 * Edits a scheduled event as a list of weekly time items plus a mode that is either fixed times or
 * a repeat interval in seconds. Load decodes the event's schedule data, keeps an untouched
 * snapshot of the items and exposes clones for editing. The add, edit and remove commands change
 * that list through modal dialogs, and the commands are enabled from the indexes the view pushes
 * into SelectedIndexes. Change tracking compares the edited list with the snapshot. Save writes
 * the times and the repeat value into the same data object that Load decoded, so Load must run
 * before Save.
 */
using System;
using Garvanex.Data.Localization;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Controls.UserControls;
using Garvanex.Data;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Views.Common;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    public class ScheduledEventDetailViewModel : EventDetailViewModel
    {
        /// <summary>
        /// Set up in the static constructor to compare items only by SecondsSinceWeekStart, so two
        /// items with the same time count as equal whatever else differs.
        /// </summary>
        private static readonly EqualityComparer ScheduleItemUpdateComparer;
        private readonly UiBindingList<ScheduledEventItem> _items;
        /// <summary>
        /// Snapshot filled only in Load and used as the baseline for change detection; _items holds
        /// clones, so edits never reach it.
        /// </summary>
        private readonly List<ScheduledEventItem> _originalItems;
        /// <summary>
        /// Indexes into _items; the setter refills this same instance instead of replacing it.
        /// </summary>
        private readonly List<int> _selectedIndexes;
        /// <summary>
        /// Decoded in Load and reused by Save, so it is null until Load has run.
        /// </summary>
        private ScheduledEventData _data;
        private int _interval;
        private ScheduledEventType _type;

        static ScheduledEventDetailViewModel()
        {
            ScheduleItemUpdateComparer = new EqualityComparer();
            ScheduleItemUpdateComparer.Clear<ScheduledEventItem>();
            ScheduleItemUpdateComparer.AddProperty<ScheduledEventItem, int>(x => x.SecondsSinceWeekStart);
        }

        public ScheduledEventDetailViewModel() : base(EventTypes.Scheduled, UseOption.TimePeriodRestriction)
        {
            _items = new UiBindingList<ScheduledEventItem>();
            _originalItems = new List<ScheduledEventItem>();
            _selectedIndexes = new List<int>();

            this.AddItemCommand = new HardCommand(this.ExecuteAddNewItemCommand);
            this.EditItemCommand = new HardCommand(this.ExecuteEditSelectedItemCommand, this.CanExecuteEditSelectedItemCommand);
            this.RemoveItemCommand = new HardCommand(this.ExecuteRemoveSelectedItemsCommand, this.CanExecuteRemoveSelectedItemsCommand);
            this.ChangeUserCalendarCommand = new HardCommand(this.ExecuteChangeUserCalendarCommand);

            // SequenceEqual is order-sensitive: reordering, adding, removing or retiming any item
            // marks the view model as changed.
            RegisterGetIsChangedDelegate(() => !this.CompareItems());

            // The interval is only checked in Periodical mode, where it must pass IsInRange(15,
            // 86400); in Scheduled mode any value is accepted.
            base.AddValidationRule(() => this.Interval, () => this, x => this.Type == ScheduledEventType.Scheduled || x.Interval.IsInRange(15, 86400), x => Properties.Resources.GenericValidation_FieldOutOfRange_ErrorFormat, ValidationSeverity.Error);
        }

        public ICommand AddItemCommand { get; }

        public ICommand EditItemCommand { get; }

        public ICommand RemoveItemCommand { get; }

        [UsedImplicitly]
        public IList<int> SelectedIndexes
        {
            get
            {
                return _selectedIndexes;
            }
            set
            {
                // Copying into the existing list keeps the getter returning the same instance that
                // the command predicates read.
                _selectedIndexes.Clear();
                _selectedIndexes.AddRange(value);
            }
        }

        public ICommand ChangeUserCalendarCommand { get; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public int Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                SetField2(ref _interval, value);
            }
        }

        public IList<ScheduledEventItem> Items
        {
            get
            {
                return _items;
            }
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public ScheduledEventType Type
        {
            get
            {
                return _type;
            }
            set
            {
                SetField2(ref _type, value);
            }
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public int UserCalendarId { get; private set; }

        public override void Load(ICSObject resource, ObjectResult response)
        {
            CentralServer.Event source = (CentralServer.Event)resource;

            // Existing events of another type are ignored; a new resource of another type falls
            // through and gets empty default data below.
            if (!resource.IsNew() && source.EventType != this.MyEventType)
            {
                return;
            }

            // Both lists are cleared so that reloading does not append to earlier contents.
            _originalItems.Clear();
            _items.Clear();

            base.Load(resource, response);

            UserCalendarId = source.ResourceParameterId;

            _data = source.EventType == this.MyEventType ? source.DecodeAsScheduledEventData() : new ScheduledEventData();

            if (_data.Times != null)
            {
                // Loaded items are created with false as the second argument, unlike
                // dialog-created items; null Times leaves both lists empty.
                _originalItems.AddRange(_data.Times.Select(x => new ScheduledEventItem(x, false)));
            }
            // Clones keep in-place edits from changing the snapshot that CompareItems uses.
            _items.AddRange(_originalItems.Select(x => x.Clone()));

            // A positive repeat value selects Periodical: for example, 3600 gives Periodical with
            // interval 3600, while 0 gives Scheduled with interval 15, the lower validation bound.
            if (_data.RepeatTimeSec > 0)
            {
                // Fields are set directly rather than through the property setters, and
                // ResetChanges then makes this loaded state the unchanged baseline.
                _type = ScheduledEventType.Periodical;
                _interval = _data.RepeatTimeSec;
            }
            else
            {
                _type = ScheduledEventType.Scheduled;
                _interval = 15;
            }

            ResetChanges();

            this.UpdateState();
        }

        public override void Save(ICSObject resource, UpdateRequest request)
        {
            base.Save(resource, request);

            // build new parameters
            CentralServer.Event scheduledEvent = (CentralServer.Event)resource;
            scheduledEvent.ResourceParameterId = UserCalendarId;

            // Times are saved in the current list order and in both modes.
            List<int> times = _items.Select(x => x.SecondsSinceWeekStart).ToList();

            _data.Times = times;

            // Periodical stores the interval; Scheduled stores 0, which Load reads back as
            // Scheduled.
            if (_type == ScheduledEventType.Periodical)
            {
                _data.RepeatTimeSec = _interval;
            }
            else
            {
                if (_type == ScheduledEventType.Scheduled)
                {
                    _data.RepeatTimeSec = 0;
                }
            }

            // Encodes the updated data back into the event resource.
            _data.Encode(scheduledEvent);
        }

        protected override string GenerateTitle()
        {
            // The source may be absent, in which case a null title is passed to the format.
            string sourceName = GetSource()?.Title;

            string eventName = this.MyEventType.GetDisplayName();

            return string.Format(Garvanex.Shell.Properties.Resources.ScheduledEventDetailViewModel_GenerateTitle_Format, sourceName, eventName);
        }

        private bool CanExecuteEditSelectedItemCommand()
        {
            return _selectedIndexes.Count == 1;
        }

        private bool CanExecuteRemoveSelectedItemsCommand()
        {
            return _selectedIndexes.Any();
        }

        private bool CompareItems()
        {
            return _originalItems.SequenceEqual(this.Items, ScheduleItemUpdateComparer.GetComparer<ScheduledEventItem>());
        }

        private void ExecuteAddNewItemCommand()
        {
            // The item starts at time 0 and is added to the list only if the dialog returns true;
            // cancelling discards it.
            var newItem = new ScheduledEventItem(0, true);
            var viewModel = new ScheduledEventItemViewModel(newItem);
            using (var wrapper = new ViewWrapper
                              {
                                  View = new ScheduledEventItemView
                                             {
                                                 ViewModel = viewModel
                                             },
                                  ViewHeaderControlMode = GarvanexViewHeaderControl.ViewHeaderControlMode.Close | GarvanexViewHeaderControl.ViewHeaderControlMode.Save,
                                  Caption = Properties.Resources.ScheduledEventItemViewModel_Caption
                              })
            {
                if (DialogUtils.ShowDialogView(wrapper) != true)
                {
                    return;
                }
            }

            // Cleared only after confirmation, so items in the list carry IsNew false just as
            // loaded ones do.
            newItem.IsNew = false;

            _items.Add(newItem);

            this.UpdateState();
        }

        // open calendar management form
        private void ExecuteChangeUserCalendarCommand()
        {
            // A local copy is needed because a property cannot be passed by ref; the id changes
            // only if the selection returns true.
            int tmp = UserCalendarId;
            if (Garvanex.Shell.Views.Common.Utils.SelectUserCalendar(ref tmp, null, isEditable: true, allowNone: true))
            {
                UserCalendarId = tmp;
            }

            // Runs whether or not the selection was confirmed.
            Update();
        }

        private void ExecuteEditSelectedItemCommand()
        {
            // Single relies on CanExecuteEditSelectedItemCommand allowing exactly one selected
            // index.
            ScheduledEventItem item = _selectedIndexes.Select(x => _items[x]).Single();

            var viewModel = new ScheduledEventItemViewModel(item);
            using (ViewWrapper wrapper = new ViewWrapper {
                View = new ScheduledEventItemView {
                    ViewModel = viewModel
                },
                ViewHeaderControlMode = GarvanexViewHeaderControl.ViewHeaderControlMode.Close | GarvanexViewHeaderControl.ViewHeaderControlMode.Save,
                Caption = Properties.Resources.ScheduledEventItemViewModel_Caption
            })
            {
                if (DialogUtils.ShowDialogView(wrapper) != true)
                {
                    return;
                }
            }

            // The dialog has edited the item in place, so only state refreshes are left.
            item.UpdateState();
            this.UpdateState();
        }

        private void ExecuteRemoveSelectedItemsCommand()
        {
            // All indexes are resolved to items first, because each removal shifts the positions
            // of later items. Removal is then done by reference.
            IEnumerable<ScheduledEventItem> items = _selectedIndexes.Select(x => _items[x]).ToList();
            // List change events stay suspended until the whole batch has been removed.
            using (_items.SuspendListChangedEvents(true))
            {
                foreach (ScheduledEventItem item in items)
                {
                    _items.Remove(item);
                }
            }

            this.UpdateState();
        }

        /// <summary>
        /// Scheduled means fixed weekly times only; Periodical also repeats by Interval seconds.
        /// </summary>
        public enum ScheduledEventType
        {
            Scheduled,
            Periodical
        }
    }
}
