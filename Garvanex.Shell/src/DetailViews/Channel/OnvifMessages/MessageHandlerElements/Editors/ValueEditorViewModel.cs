/*
 * Edits one value-matching entry of a mapping. Setting Item copies the entry's name, XPath,
 * statement text and regex and case flags into tracked properties. SelectNodeCommand fills those
 * fields from a node picked in an XML dialog. ApplyCommand checks that Name and XPath are not
 * blank, writes the fields back onto the entry's Value, clears its IsNew flag, raises Saved and
 * reloads. CancelCommand only raises Cancelled, so whoever handles the events decides what happens
 * to the editor.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Channel.OnvifMessages.XmlGrid;
using ICommand = Garvanex.Infrastructure.Bindings.Commands.ICommand;

namespace Garvanex.Shell.Views.DetailViews.Channel.OnvifMessages.MessageHandlerElements.Editors;

[View(typeof(ValueEditorView), Cache = true)]
public class ValueEditorViewModel : ChangeableViewModel, IItemEditorViewModel
{
    private bool _isCaseSensitive;
    private bool _isRegexp;
    private ValueListItem _item;
    private string _name;
    private string _text;
    private string _xPath;

    public ValueEditorViewModel(MappingViewModel parent)
    {
        Parent = parent;

        SelectNodeCommand = new HardCommand(
            ExecuteSelectNodeCommand,
            CanExecuteSelectNodeCommand
        );
        // Apply is enabled only while tracked properties differ from the baseline recorded by the
        // last Read.
        ApplyCommand = new HardCommand(ExecuteApplyCommand, CanExecuteApplyCommand);
        CancelCommand = new HardCommand(ExecuteCancelCommand);

        // Each rule fails for null, empty or whitespace-only text, and the message takes no format
        // arguments.
        AddValidationRule(
            () => Name,
            () => this,
            x => !string.IsNullOrWhiteSpace(x.Name),
            _ => string.Format(Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat),
            ValidationSeverity.Error
        );

        AddValidationRule(
            () => XPath,
            () => this,
            x => !string.IsNullOrWhiteSpace(x.XPath),
            _ => string.Format(Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat),
            ValidationSeverity.Error
        );
    }

    public ICommand SelectNodeCommand { get; }
    public ICommand ApplyCommand { get; }

    public ICommand CancelCommand { get; }

    [TrackChanges]
    [NotifyPropertyChanged(false)]
    public bool IsNew { get; private set; }

    public MappingViewModel Parent { get; }

    [NotifyPropertyChanged(false)]
    [TrackChanges]
    public string Name
    {
        get => _name;
        set => SetField2(ref _name, value);
    }

    [NotifyPropertyChanged(false)]
    [TrackChanges]
    public string XPath
    {
        get => _xPath;
        set => SetField2(ref _xPath, value);
    }

    [NotifyPropertyChanged(false)]
    [TrackChanges]
    public string Text
    {
        get => _text;
        set => SetField2(ref _text, value);
    }

    [NotifyPropertyChanged(false)]
    [TrackChanges]
    public bool IsRegexp
    {
        get => _isRegexp;
        set => SetField2(ref _isRegexp, value);
    }

    [NotifyPropertyChanged(false)]
    [TrackChanges]
    public bool IsCaseSensitive
    {
        get => _isCaseSensitive;
        set => SetField2(ref _isCaseSensitive, value);
    }

    [UsedImplicitly]
    public object Item
    {
        get => _item;
        set
        {
            // Null throws InvalidOperationException, and any other type fails the cast. Assigning
            // an item reloads every field and resets change tracking.
            _item =
                (ValueListItem)value
                ?? throw new InvalidOperationException();

            Read();
        }
    }

    public event EventHandler Cancelled;

    public event EventHandler Saved;

    protected virtual void OnCancelled()
    {
        Cancelled?.Invoke(this, EventArgs.Empty);
    }

    protected virtual void OnSaved()
    {
        Saved?.Invoke(this, EventArgs.Empty);
    }

    private bool CanExecuteApplyCommand()
    {
        return IsChanged;
    }

    private bool CanExecuteSelectNodeCommand()
    {
        return true;
    }

    private void ExecuteApplyCommand()
    {
        if (Validate())
        {
            Save();
        }
        else
        {
            RaiseValidationError();
        }
    }

    private void ExecuteCancelCommand()
    {
        OnCancelled();
    }

    private void ExecuteSelectNodeCommand()
    {
        // The dialog picks from a new table built from the parent's items, and its Current is the
        // row read back after confirmation.
        XmlTable table = new XmlTable(Parent.XmlTable.Items);
        XmlNodeSelectorDialogViewModel dlg = new XmlNodeSelectorDialogViewModel(table);

        using (XmlNodeSelectorView view = new XmlNodeSelectorView())
        {
            view.ViewModel = dlg;

            // Preselects the row whose value XPath equals the current XPath. With no match,
            // Current is left as the new table set it.
            XmlGridItem item = table.Items.FirstOrDefault(x => x.ValueXPath == XPath);
            if (item != null)
            {
                table.Current = item;
            }

            // On confirmation, a node shown as Level with value 5 gives Text 5 and Name Level =
            // "5".
            if (DialogUtils.ShowDialogView(view))
            {
                XmlGridItem current = table.Current;

                XPath = current.ValueXPath;
                Text = current.Value;
                Name = current.ShortDisplayName + " = \"" + current.Value + "\"";
            }
        }
    }

    private void Read()
    {
        // All assignments and the final NotifyProperties(true) run inside one update scope.
        using (new UpdateScope(this))
        {
            VMSManagedDevices.Serialization.Data.Value value = _item.Value;

            Name = value.Name;
            XPath = value.XPath;
            Text = value.Statement;
            IsCaseSensitive = value.IsCaseSensitive;
            IsRegexp = value.IsRegExp;
            // IsNew is forced false before ResetChanges so the baseline records false. Restoring
            // the item's real flag afterwards makes a new item differ from that baseline, which
            // enables Apply without any edit.
            IsNew = false;
            ResetChanges();

            IsNew = _item.IsNew;
            UpdateState();
            NotifyProperties(true);
        }
    }

    private void Save()
    {
        VMSManagedDevices.Serialization.Data.Value value = _item.Value;
        // Validate has already rejected blank values, and these throws still stop a null from
        // being written.
        value.Name = Name ?? throw new InvalidOperationException();
        value.XPath = XPath ?? throw new InvalidOperationException();
        value.Statement = Text;
        value.IsRegExp = IsRegexp;
        value.IsCaseSensitive = IsCaseSensitive;

        // The item is no longer new once its values have been written.
        _item.IsNew = false;

        OnSaved();

        // Reloading after Saved makes the baseline match the saved values with IsNew false, so
        // Apply stays disabled until the next edit.
        Read();
    }
}
