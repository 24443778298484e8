/*
 * Edits one row of the events table through copies of its fields. Setting Item and running Apply
 * both call Read. Read reloads the alarm-type list from Parent's service description, copies Name
 * and AlarmType from the row and resets change tracking. Apply validates the copies, writes them
 * into the row, raises Saved with a one-row array and then reads again. Both commands are enabled
 * only while a row is set. Parent must not be null, because the constructor's call to Read
 * dereferences it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DraroDex.Serialization;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;

namespace Garvanex.Shell.Views.DetailViews.ExternalService.DraroDex
{
    /// <summary>
    /// Edits one row of the DraroDex events table on a copy of its fields: Apply writes them to the
    /// row and raises <see cref="Saved"/>, Cancel raises <see cref="Cancelled"/>.
    /// </summary>
    public class DraroDexEventsEditorViewModel : ChangeableViewModel
    {
        private DraroDexEventTableItem _item;
        private string _name;
        private AlarmType _alarmType;

        public class EditItemEventArgs : EventArgs
        {
            public EditItemEventArgs(IList<DraroDexEventTableItem> items)
            {
                Items = items;
            }

            public IList<DraroDexEventTableItem> Items { get; }
        }

        public DraroDexEventsEditorViewModel(DraroDexEventsPageViewModel parent)
        {
            Parent = parent;
            // The can-execute check of both commands is HasItem, so the buttons do nothing until
            // Item is set.
            ApplyCommand = new HardCommand(ExecuteApplyCommand, () => HasItem);
            CancelCommand = new HardCommand(ExecuteCancelCommand, () => HasItem);
            // Null, empty or whitespace-only names such as "  " fail this rule with Error
            // severity. Apply then stops and the row keeps its old name.
            AddValidationRule(() => Name, () => this, x => !string.IsNullOrWhiteSpace(x.Name),
                x => Properties.Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat, ValidationSeverity.Error);
            // Read sets the row's fields without a notice; its refresh shows them.
            RegisterProperty((DraroDexEventsEditorViewModel x) => x.HasItem);
            RegisterProperty((DraroDexEventsEditorViewModel x) => x.Name);
            RegisterProperty((DraroDexEventsEditorViewModel x) => x.AlarmType);
            // With no row yet, Name reads as null, AlarmType as its default and AlarmTypes is
            // still filled.
            Read();
        }

        public DraroDexEventsPageViewModel Parent { get; }

        public ICommand ApplyCommand { get; }

        public ICommand CancelCommand { get; }

        [NotifyPropertyChanged(false)]
        public bool HasItem => _item != null;

        /// <summary>
        /// The row being edited; setting it reads its fields.
        /// </summary>
        public DraroDexEventTableItem Item
        {
            get => _item;
            set
            {
                // Setting the same row again still calls Read, which discards any unapplied edits.
                _item = value;
                Read();
            }
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string Name
        {
            get => _name;
            set => SetField(ref _name, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public AlarmType AlarmType
        {
            get => _alarmType;
            set => SetField(ref _alarmType, value);
        }

        /// <summary>
        /// The alarm kinds the service described, or every kind while no description has arrived.
        /// </summary>
        public BindingList<AlarmType> AlarmTypes { get; } = new BindingList<AlarmType>();

        public event EventHandler<EditItemEventArgs> Saved;

        public event EventHandler<EditItemEventArgs> Cancelled;

        private void Read()
        {
            // The list is distinct and sorted by enum value. For example, descriptions of types B,
            // A and B give A, B.
            var described = Parent.ServiceDescriptionResponse?.AlarmDescriptions?.Select(x => x.AlarmType).Distinct().OrderBy(x => x).ToList();
            // A null response, null descriptions or an empty result fall back to every AlarmType
            // value.
            AlarmTypes.Reset(described != null && described.Count > 0 ? described : Enum.GetValues(typeof(AlarmType)).Cast<AlarmType>());
            _name = _item?.Name;
            // Without a row, AlarmType becomes default(AlarmType).
            _alarmType = _item?.AlarmType ?? default(AlarmType);
            // The values just read count as the unchanged baseline.
            ResetChanges();
            Update();
        }

        private void ExecuteApplyCommand()
        {
            if (!Validate())
            {
                RaiseValidationError();
                return;
            }

            // _item is set here, because the command runs only while HasItem is true.
            _item.Name = Name;
            _item.AlarmType = AlarmType;
            Saved?.Invoke(this, new EditItemEventArgs(new[] { _item }));
            // Reading again makes the written values the new baseline and refreshes AlarmTypes.
            Read();
        }

        private void ExecuteCancelCommand()
        {
            // Only the event is raised. The row is untouched because edits live in Name and
            // AlarmType until Apply writes them.
            Cancelled?.Invoke(this, new EditItemEventArgs(new[] { _item }));
        }
    }
}
