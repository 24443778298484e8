/*
 * Keeps a channel's list of user-defined message handlers (generic events) in
 * MessageHandlerListItemsTable and exposes commands to create, edit, delete, import and export
 * them, plus one to show incoming notification messages. Creating, editing and choosing which
 * handlers to import or export each run a modal dialog, and the list changes only when that dialog
 * returns true. Creating a handler from a notification message copies the message's namespace
 * declarations and adds a condition that matches the message's Topic text. Change tracking works
 * on JSON snapshots: every list change serializes all handlers into _current, ChangesReset copies
 * that into _original, and IsListChanged compares the two strings.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Bindings.Commands.Generic;
using Garvanex.Infrastructure.Serialization;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Channel.OnvifMessages.Messages;
using Garvanex.Shell.Views.DetailViews.Channel.OnvifMessages.MessageHandlers.ImportExport;
using Garvanex.Shell.Views.TableViews;
using Garvanex.Infrastructure.Utililities;
using VMSManagedDevices.Serialization;
using VMSManagedDevices.Serialization.Data;

namespace Garvanex.Shell.Views.DetailViews.Channel.OnvifMessages.MessageHandlers;

public class MessageHandlersViewModel : ChangeableViewModel
{
    /// <summary>
    /// Built once in the constructor, and this same instance is given to every MessagesDialogView
    /// that ExecuteShowNotificationMessagesCommand opens.
    /// </summary>
    private readonly MessagesDialogViewModel _messagesDialogViewModel;

    /// <summary>
    /// Ordinal string comparison of the two JSON snapshots. Both are null at first, so this is
    /// false; after the first list change and before any ChangesReset, _current is set and
    /// _original is still null, so it is true.
    /// </summary>
    [TrackChanges]
    [NotifyPropertyChanged(false)]
    public bool IsListChanged => !string.Equals(_original, _current);

    /// <summary>
    /// JSON of all handlers as of the last ListChanged event; null until the list first changes.
    /// </summary>
    private string? _current;

    public ICommand ExportConfigurationCommand { get; }
    public ICommand ImportConfigurationCommand { get; }
    /// <summary>
    /// Baseline snapshot, refreshed only when ChangesReset fires.
    /// </summary>
    private string? _original;

    public MessagesContextViewModel MessagesContext { get; }
    public ICommand CreateNewMessageHandlerCommand { get; }
    public ICommand EditMessageHandlerCommand { get; }
    public ICommand DeleteMessageHandlerCommand { get; }
    public ICommand ShowNotificationMessagesCommand { get; }

    public ICommand CreateNewMessageHandlerFromCurrentCommand { get; }
    public MessageHandlerListItemsTable MessageHandlerListItemsTable { get; }

    public MessageHandlersViewModel(MessagesContextViewModel messagesContext)
    {
        MessagesContext = messagesContext;
        MessageHandlerListItemsTable = new MessageHandlerListItemsTable();
        _messagesDialogViewModel = new MessagesDialogViewModel(this);

        CreateNewMessageHandlerCommand =
            new HardCommand<MessageHandlerType>(ExecuteCreateMessageHandlerCommand, CanExecuteCreateMessageHandlerCommand);
        CreateNewMessageHandlerFromCurrentCommand =
            new HardCommand<MessageHandlerType>(ExecuteCreateConfigurationItemFromCurrentCommand, CanExecuteCreateConfigurationItemFromCurrentCommand);
        EditMessageHandlerCommand = new HardCommand(ExecuteEditMessageHandlerCommand, CanExecuteEditMessageHandlerCommand);
        DeleteMessageHandlerCommand = new HardCommand(ExecuteDeleteMessageHandlerCommand, CanExecuteDeleteMessageHandlerCommand);
        ShowNotificationMessagesCommand = new HardCommand(
            ExecuteShowNotificationMessagesCommand, CanExecuteShowNotificationMessagesCommand);
        ImportConfigurationCommand = new HardCommand(ExecuteImportConfigurationCommand, CanExecuteImportConfigurationCommand);
        ExportConfigurationCommand = new HardCommand(ExecuteExportConfigurationCommand, CanExecuteExportConfigurationCommand);

        // Selection changes, context state changes and list changes all end in Update.
        MessageHandlerListItemsTable.CurrentChanged += ConfigurationItemsTable_CurrentChanged;
        messagesContext.StateChanged += (_, _) => Update();


        // Every add or remove on the list re-serializes the whole handler list, so _current always
        // reflects the current membership.
        MessageHandlerListItemsTable.Items.ListChanged += Items_ListChanged;
        ChangesReset += MessageHandlersViewModel_ChangesReset;
    }

    /// <summary>
    /// Offers a single action, bound to the from-current command with the Notification type; it
    /// depends on a message already being selected in MessagesContext.
    /// </summary>
    public List<UserAction> GetMessageUserActions()
    {
        return new List<UserAction>()
        {
            new(CreateNewMessageHandlerFromCurrentCommand)
            {
                Text = "New generic event",
                Parameter = MessageHandlerType.Notification,
                BindingOption = BindingOptions.Load
            },
        };
    }

    /// <summary>
    /// Same single Notification action, but bound to the command that asks the user to pick a
    /// message once the dialog is showing.
    /// </summary>
    public List<UserAction> GetUserActions()
    {
        return new List<UserAction>()
        {
            new(CreateNewMessageHandlerCommand)
            {
                Text = "New generic event",
                Parameter = MessageHandlerType.Notification,
                BindingOption = BindingOptions.Load
            },
        };
    }

    /// <summary>
    /// Finds the prefix the document binds to the WS-BaseNotification namespace and appends a
    /// colon. If no prefix is found, concatenating null or an empty string leaves the names
    /// unprefixed, e.g. "//NotificationMessage/Topic" instead of
    /// "//wsnt:NotificationMessage/wsnt:Topic" when the prefix is "wsnt".
    /// </summary>
    private void AddTopicCondition(MessageHandler messageHandler, XPathHelper messageHelper)
    {
        string? prefix = messageHelper.XmlNamespaceResolver?.LookupPrefix("http://docs.oasis-open.org/wsn/b-2");
        prefix = string.IsNullOrEmpty(prefix) ? prefix : prefix + ":";
        var element = System.Xml.XPath.Extensions.XPathSelectElement(messageHelper.XDocument,
            "//" + prefix + "NotificationMessage/" + prefix + "Topic", messageHelper.XmlNamespaceResolver);
        // A message without a Topic element leaves the handler with no topic condition.
        if (element is null)
        {
            return;
        }

        // TryAdd leaves any existing "wsnt" mapping in place, for example one already copied from
        // the message's declarations.
        messageHandler.Namespaces.TryAdd("wsnt", "http://docs.oasis-open.org/wsn/b-2");

        // The condition selects the Topic's text and expects the value it has in this message. For
        // a Topic whose value is X, Name becomes Topic = "X".
        string xPath = "//" + prefix + "NotificationMessage/" + prefix + "Topic/text()";
        string statement = element.Value;
        Condition condition = new Condition
        {
            XPath = xPath,
            Statement = statement,
            Name = element.Name.LocalName + " = \"" + statement + "\""
        };
        messageHandler.Conditions.Add(condition);
    }

    /// <summary>
    /// A handler is built from the message currently selected in the context, so the command is
    /// disabled when none is selected.
    /// </summary>
    private bool CanExecuteCreateConfigurationItemFromCurrentCommand(MessageHandlerType parameter)
    {
        if (MessagesContext.Message == null)
        {
            return false;
        }

        return CanExecuteCreateMessageHandlerCommand(parameter);
    }

    /// <summary>
    /// Only Notification returns true, so these commands run only for notification handlers.
    /// </summary>
    private bool CanExecuteCreateMessageHandlerCommand(MessageHandlerType parameter)
    {
        switch (parameter)
        {
            case MessageHandlerType.Notification:
                return true;
            case MessageHandlerType.Boolean:
                return false;
            case MessageHandlerType.SoftTrigger:
                return false;
            case MessageHandlerType.DigitalInput:
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// Delete and edit both act on the current row and need one to be selected.
    /// </summary>
    private bool CanExecuteDeleteMessageHandlerCommand()
    {
        return MessageHandlerListItemsTable.Current != null;
    }

    private bool CanExecuteEditMessageHandlerCommand()
    {
        return MessageHandlerListItemsTable.Current != null;
    }

    /// <summary>
    /// Exporting needs at least one handler in the list.
    /// </summary>
    private bool CanExecuteExportConfigurationCommand()
    {
        return MessageHandlerListItemsTable.Items.Any();
    }

    private bool CanExecuteImportConfigurationCommand()
    {
        return true;
    }

    private bool CanExecuteShowNotificationMessagesCommand()
    {
        return true;
    }

    private void ConfigurationItemsTable_CurrentChanged(object? sender, EventArgs e)
    {
        Update();
    }

    /// <summary>
    /// Builds a handler of the requested type, fills it from the selected message, and shows the
    /// editor. The handler is added to the list only when the dialog returns true.
    /// </summary>
    private void ExecuteCreateConfigurationItemFromCurrentCommand(MessageHandlerType parameter)
    {
        MessageHandler messageHandler;
        switch (parameter)
        {
            case MessageHandlerType.Notification:
                messageHandler = new MessageHandler()
                {
                    Type = MessageHandlerType.Notification
                };
                break;
            case MessageHandlerType.Boolean:
                messageHandler = new MessageHandler()
                {
                    Type = MessageHandlerType.Boolean
                };
                break;
            case MessageHandlerType.SoftTrigger:
                messageHandler = new MessageHandler()
                {
                    Type = MessageHandlerType.SoftTrigger
                };
                break;
            case MessageHandlerType.DigitalInput:
                messageHandler = new MessageHandler()
                {
                    Type = MessageHandlerType.DigitalInput
                };
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(parameter), parameter, null);
        }

        messageHandler.Message = MessagesContext.Message;
        // The source comes from the current row of the context's messages table, while the message
        // itself comes from MessagesContext.Message.
        messageHandler.MessageSource = MessagesContext.MessagesTable.Current!.Message.Source;
        // Default name is the type's display name plus the first free number (see GenerateName).
        messageHandler.Name = GenerateName(messageHandler.Type.FormatWith(Globals.Formatters.EnumDisplayNameFormatter));
        messageHandler.IsEnabled = true;
        XPathHelper messageHelper = new XPathHelper(System.Xml.Linq.XDocument.Parse(messageHandler.Message.Xml));
        // Copies the namespace declarations the resolver reports at local scope into the handler;
        // TryAdd keeps the first mapping for a key that appears more than once.
        foreach (var keyValuePair in messageHelper.XmlNamespaceResolver.GetNamespacesInScope(System.Xml.XmlNamespaceScope.Local))
        {
            messageHandler.Namespaces.TryAdd(keyValuePair.Key, keyValuePair.Value);
        }

        // Runs after the namespaces are copied and before the view model loads, so the editor
        // opens with the topic condition already present.
        AddTopicCondition(messageHandler, messageHelper);

        MessageHandlerViewModel vm = new MessageHandlerViewModel(messageHandler, MessagesContext);
        vm.Load();
        MessageHandlerDialogViewModel dvm = new MessageHandlerDialogViewModel()
        {
            MultiPageViewModel = vm
        };
        using var dialogView = new MessageHandlerDialogView();
        dialogView.ViewModel = dvm;

        if (DialogUtils.ShowDialogView(dialogView))
        {
            // A new GUID in "D" format (hyphenated, 36 characters) is assigned only on acceptance;
            // cancelling discards the handler.
            messageHandler.Uid = Guid.NewGuid().ToString("D");
            var messageHandlerListItem = new MessageHandlerListItem
            {
                MessageHandler = messageHandler
            };
            MessageHandlerListItemsTable.Items.Add(messageHandlerListItem);
            MessageHandlerListItemsTable.Current = messageHandlerListItem;
        }
    }

    private void ExecuteCreateMessageHandlerCommand(MessageHandlerType parameter)
    {
        // Message reception is started before the dialog so that a notification can be picked in
        // the Shown handler below.
        MessagesContext.StartReceivingMessages();
        MessageHandler messageHandler;
        switch (parameter)
        {
            case MessageHandlerType.Notification:
                messageHandler = new MessageHandler
                {
                    Type = MessageHandlerType.Notification
                };
                break;
            case MessageHandlerType.Boolean:
                messageHandler = new MessageHandler
                {
                    Type = MessageHandlerType.Boolean
                };
                break;
            case MessageHandlerType.SoftTrigger:
                messageHandler = new MessageHandler
                {
                    Type = MessageHandlerType.SoftTrigger
                };
                break;
            case MessageHandlerType.DigitalInput:
                messageHandler = new MessageHandler
                {
                    Type = MessageHandlerType.DigitalInput
                };
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(parameter), parameter, null);
        }

        messageHandler.Name = GenerateName(messageHandler.Type.FormatWith(Globals.Formatters.EnumDisplayNameFormatter));
        messageHandler.IsEnabled = true;
        MessageHandlerViewModel vm = new MessageHandlerViewModel(messageHandler, MessagesContext);
        vm.Load();
        MessageHandlerDialogViewModel dvm = new MessageHandlerDialogViewModel()
        {
            MultiPageViewModel = vm
        };
        using var dialogView = new MessageHandlerDialogView();
        dialogView.ViewModel = dvm;
        DialogOptions options = DialogOptions.Default.Clone();
        // Hooks the form's Shown event so the message picker appears only after the editor is
        // visible. If the user picks nothing, the editor is closed with false and nothing is
        // added.
        options.OnDialogShowing = args =>
        {
            args.Form.Shown += (_, _) =>
            {
                var message = MessagesContext.SelectNotificationMessage();
                if (message == null)
                {
                    dvm.Close(false);
                    return;
                }
                vm.Item.Message = message;
                vm.Item.MessageSource = message.Source;
                // Parses the XML of the handler's message, which was just set through vm.Item, and
                // repeats the namespace and topic setup of the from-current path.
                XPathHelper messageHelper = new XPathHelper(System.Xml.Linq.XDocument.Parse(messageHandler.Message.Xml));
                foreach (var keyValuePair in messageHelper.XmlNamespaceResolver.GetNamespacesInScope(System.Xml.XmlNamespaceScope.Local))
                {
                    messageHandler.Namespaces.TryAdd(keyValuePair.Key, keyValuePair.Value);
                }

                AddTopicCondition(messageHandler, messageHelper);
                // Loads a second time so the editor shows the chosen message and the added
                // condition.
                vm.Load();
            };
        };
        if (DialogUtils.ShowDialogView(dialogView, options))
        {
            var messageHandlerListItem = new MessageHandlerListItem
            {
                MessageHandler = messageHandler
            };
            messageHandler.Uid = Guid.NewGuid().ToString("D");
            MessageHandlerListItemsTable.Items.Add(messageHandlerListItem);
            MessageHandlerListItemsTable.Current = messageHandlerListItem;
        }
    }

    private void ExecuteDeleteMessageHandlerCommand()
    {
        // Removing the item raises ListChanged, which refreshes _current.
        MessageHandlerListItemsTable.Items.Remove(MessageHandlerListItemsTable.Current);
    }

    private void ExecuteEditMessageHandlerCommand()
    {
        // The null-forgiving operator relies on CanExecuteEditMessageHandlerCommand, which enables
        // this command only while a row is current.
        var item = MessageHandlerListItemsTable.Current!;
        var originalConfigurationItem = item.MessageHandler;
        // Edits a copy made by serialization, so cancelling leaves the stored handler untouched.
        // On acceptance the copy replaces it and keeps the same Uid.
        var editedConfigurationItem = originalConfigurationItem.CloneBySerialization();
        MessageHandlerViewModel vm = new MessageHandlerViewModel(editedConfigurationItem, MessagesContext);
        vm.Load();
        MessageHandlerDialogViewModel dvm = new MessageHandlerDialogViewModel()
        {
            MultiPageViewModel = vm
        };
        using var dialogView = new MessageHandlerDialogView();
        dialogView.ViewModel = dvm;

        if (DialogUtils.ShowDialogView(dialogView))
        {
            item.MessageHandler = editedConfigurationItem;
            // Raised by hand because the item's MessageHandler reference changed while the list
            // membership did not.
            item.RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Lists every handler, all pre-checked, in a selection dialog, then writes only the ones still
    /// checked to a JSON file.
    /// </summary>
    private void ExecuteExportConfigurationCommand()
    {
        var vm = new UserEventsDialogViewModel();
        foreach (var messageHandlerListItem in MessageHandlerListItemsTable.Items)
        {
            // The ImportExport list item type carries a CheckState and is a different type from
            // the table's MessageHandlerListItem.
            vm.ItemsTable.Items.Add(new Garvanex.Shell.Views.DetailViews.Channel.OnvifMessages.MessageHandlers.ImportExport.MessageHandlerListItem()
            {
                MessageHandler = messageHandlerListItem.MessageHandler,
                CheckState = CheckState.Checked
            });
        }

        using var dialogView = new UserEventsDialogView
        {
            ViewModel = vm
        };
        if (DialogUtils.ShowDialogView(dialogView) == false)
        {
            return;
        }

        // Suggests "<channel title>.json" in the user's Documents folder. OverwritePrompt asks
        // before replacing an existing file, and WriteAllText then overwrites it.
        var saveFileDialog = new SaveFileDialog
        {
            InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
            Filter = Resources.FileOpen_Filter_JSON,
            FilterIndex = 1,
            FileName = MessagesContext.Channel.Title + ".json",
            OverwritePrompt = true
        };
        if (saveFileDialog.ShowDialog() != DialogResult.OK)
        {
            return;
        }

        var path = saveFileDialog.FileName;
        var data = Helpers.SerializeConfigurationExport(new UserDefinedEventsConfigurationExport
        {
            MessageHandlers = vm.ItemsTable.Items.Where(x => x.CheckState == CheckState.Checked)
                .Select(x => x.MessageHandler).ToList()
        });
        File.WriteAllText(path, data);
    }

    /// <summary>
    /// Reads an export file and lets the user choose which of its handlers to append to the list.
    /// </summary>
    private void ExecuteImportConfigurationCommand()
    {
        var openFileDialog = new OpenFileDialog
        {
            Title = Garvanex.Shell.Properties.Resources.FileOpen_JSON_file,
            InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
            Filter = Resources.FileOpen_Filter_JSON,
            FilterIndex = 1,
            CheckFileExists = true
        };
        if (openFileDialog.ShowDialog() != DialogResult.OK)
        {
            return;
        }

        var path = openFileDialog.FileName;
        // Checked again after the dialog, and a vanished file returns silently.
        if (File.Exists(path) == false)
        {
            return;
        }

        // A parse failure and an export with a null or empty handler list show the same warning.
        if (Helpers.TryDeserializeConfigurationExport(File.ReadAllText(path), out var configurationExport) == false)
        {
            DialogUtils.ShowWarning("Failed to parse configuration.");
            return;
        }
        if (configurationExport.MessageHandlers == null ||
            configurationExport.MessageHandlers.Count == 0)
        {
            DialogUtils.ShowWarning("Failed to parse configuration.");
            return;
        }
        
        var vm = new UserEventsDialogViewModel();
        foreach (var messageHandler in configurationExport.MessageHandlers)
        {
            vm.ItemsTable.Items.Add(new Garvanex.Shell.Views.DetailViews.Channel.OnvifMessages.MessageHandlers.ImportExport.MessageHandlerListItem()
            {
                MessageHandler = messageHandler,
                CheckState = CheckState.Checked
            });
        }

        using var dialogView = new UserEventsDialogView
        {
            ViewModel = vm
        };
        if (DialogUtils.ShowDialogView(dialogView) == false)
        {
            return;
        }
        
        // Each checked handler gets a fresh Uid, so importing the same file twice gives distinct
        // Uids. Names are not run through GenerateName, so duplicates of existing names are kept.
        // Each Add raises ListChanged.
        foreach (var messageHandlerListItem in vm.ItemsTable.Items.Where(x => x.CheckState == CheckState.Checked))
        {
            messageHandlerListItem.MessageHandler.Uid = Guid.NewGuid().ToString("D");
            MessageHandlerListItemsTable.Items.Add(new MessageHandlerListItem()
            {
                MessageHandler = messageHandlerListItem.MessageHandler
            });
        }
    }

    private void ExecuteShowNotificationMessagesCommand()
    {
        // Starts reception before showing the dialog, which reuses the shared dialog view model.
        MessagesContext.StartReceivingMessages();
        using var dialogView = new MessagesDialogView();
        dialogView.ViewModel = _messagesDialogViewModel;
        DialogUtils.ShowDialogView(dialogView);
    }

    /// <summary>
    /// Counts up from 1 until no handler has exactly this name, using ordinal, case-sensitive
    /// comparison. With "Foo 1" and "Foo 2" present, "Foo" yields "Foo 3". A null base name is
    /// formatted as empty, giving " 1".
    /// </summary>
    private string GenerateName(string? baseName)
    {
        string name;
        int num = 0;
        do
        {
            num++;
            name = string.Format("{0} {1}", baseName, num);
        } while (MessageHandlerListItemsTable.Items.Any(x => string.Equals(x.MessageHandler.Name, name)));

        return name;
    }

    private void Items_ListChanged(object? sender, ListChangedEventArgs? e)
    {
        // Only the handler objects are serialized, in list order, so reordering the list also
        // changes the snapshot.
        var items = MessageHandlerListItemsTable.Items.Select(x => x.MessageHandler).ToList();
        _current = JsonHelper.Serialize(items);

        Update();
    }

    private void MessageHandlersViewModel_ChangesReset(object? sender, EventArgs e)
    {
        // Makes the current snapshot the new baseline, so IsListChanged reads false until the list
        // changes again.
        _original = _current;
    }
}
