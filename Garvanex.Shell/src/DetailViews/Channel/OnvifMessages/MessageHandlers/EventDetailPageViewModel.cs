/*
 * Edits one message handler's name, enabled flag and related fields as a details page of
 * MessageHandlerViewModel. Load copies five fields from the handler reached through Parent into
 * tracked properties, and Save writes the same five back. Between those calls the page holds an
 * editable copy, and a validation rule rejects a blank title.
 */
using Garvanex.Controls.NavBar;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Garvanex.Views;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Garvanex.Shell.Views.DetailViews.Channel.OnvifMessages.MessageHandlers
{
    /// <summary>
    /// Shown as the details page for the SetAlarm, SetMatrix and SetInput handler types.
    /// </summary>
    [View(typeof(EventDetailPageView))]
    public class EventDetailPageViewModel : PageViewModel, ITitleProvider
    {
        private bool _isEnabled;
        private string _title;

        public EventDetailPageViewModel(MessageHandlerViewModel parent)
        {
            Parent = parent;

            // The rule fails when Title is null, empty or only whitespace, such as "   ".
            AddValidationRule(() => Title, () => this, x => !string.IsNullOrWhiteSpace(x.Title),
                x => string.Format(Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat));
        }

        public MessageHandlerViewModel Parent { get; }

        /// <summary>
        /// Item is not a copy: it returns the parent's handler object, so Save changes the same
        /// instance that the parent and its other pages use.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public VMSManagedDevices.Serialization.Data.MessageHandler Item => Parent.Item;

        /// <summary>
        /// MessageSource, Type and Id have private setters, so Load is the only place they change,
        /// and Save writes back exactly what Load read.
        /// </summary>
        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public VMSManagedDevices.Serialization.Data.MessageSource MessageSource { get; private set; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public VMSManagedDevices.Serialization.Data.MessageHandlerType Type { get; private set; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string Id { get; private set; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetField2(ref _isEnabled, value);
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string Title
        {
            get => _title;
            set => SetField2(ref _title, value);
        }

        public override void Load()
        {
            // Title maps to Item.Name and Id maps to Item.Uid, and Save uses the same pairs in
            // reverse.
            Title = Item.Name;
            Type = Item.Type;
            Id = Item.Uid;
            MessageSource = Item.MessageSource;
            IsEnabled = Item.IsEnabled;

            ResetChanges();
            UpdateState();
        }

        public override void Save()
        {
            // Save does not check the Title rule itself, so if Save is called with a blank title,
            // that title is written to Item.Name.
            Item.Type = Type;
            Item.Name = Title;
            Item.Uid = Id;
            Item.MessageSource = MessageSource;
            Item.IsEnabled = IsEnabled;
        }
    }
}
