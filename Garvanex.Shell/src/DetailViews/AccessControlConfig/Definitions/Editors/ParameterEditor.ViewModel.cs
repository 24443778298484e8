/*
 * Edits one action parameter row: its custom title, its value and the Required flag. It follows
 * the same cycle as the action editor. Assigning Item reads the parameter into backing fields, and
 * a changed title or value applies immediately. Save writes the values back and raises Saved, then
 * Read reloads the editor. An empty value is stored as no value object at all.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Data;
using DevExpress.XtraVerticalGrid;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions.Editors;

[View(typeof(ParameterEditorView), Cache = true)]
public class ParameterEditorViewModel : ChangeableViewModel, IItemEditorViewModel
{
    private string _customTitle;
    private bool _isRequired;
    private Item.ParameterItem _item;
    private string _value;

    public ParameterEditorViewModel()
    {
        ApplyCommand = new HardCommand(ExecuteApplyCommand, CanExecuteApplyCommand);
        CancelCommand = new HardCommand(ExecuteCancelCommand);
    }

    [NotifyPropertyChanged(false)]
    public string Token { get; private set; }

    public ICommand ApplyCommand { get; }
    public ICommand CancelCommand { get; }

    [TrackChanges]
    [NotifyPropertyChanged(false)]
    public bool IsNew { get; }

    [NotifyPropertyChanged(false)]
    public string DefaultTitle { get; private set; }

    [NotifyPropertyChanged(false)]
    [TrackChanges]
    public string CustomTitle
    {
        get => _customTitle;

        set
        {
            if (!SetField2(ref _customTitle, value)) return;
            ApplyCommand.Execute();
        }
    }

    [NotifyPropertyChanged(false)]
    [TrackChanges]
    public bool IsRequired
    {
        get => _isRequired;
        // Unlike CustomTitle and Value, this setter does not apply; within this class only Read
        // sets the value, through the field.
        private set => SetField2(ref _isRequired, value);
    }

    [NotifyPropertyChanged(false)]
    public SecurityActionParameterTypes ParameterType { get; private set; }

    [NotifyPropertyChanged(false)]
    [TrackChanges]
    public string Value
    {
        get => _value;

        set
        {
            // An unchanged value returns early; a changed one is validated and saved at once.
            if (!SetField2(ref _value, value)) return;
            ApplyCommand.Execute();
        }
    }

    [UsedImplicitly]
    public Item Item
    {
        get => _item;

        set
        {
            _item = (Item.ParameterItem)(value ?? throw new InvalidOperationException());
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

    private void ExecuteApplyCommand()
    {
        if (Validate()) Save();
        else RaiseValidationError();
    }

    private void ExecuteCancelCommand()
    {
        OnCancelled();
    }

    private void Read()
    {
        using UpdateScope update = new UpdateScope(this, default(UpdateScope.Mode));

        Item.ParameterItem item = _item;

        Token = item.Parameter.Token;
        _customTitle = item.Parameter.CustomTitle;
        DefaultTitle = item.GetDefaultDisplayTitle();
        _isRequired = item.Parameter.Flags.HasFlag(SecurityActionParameterFlags.Required);
        ParameterType = item.Parameter.Type;
        // A missing value object or a null value reads as an empty string, which Save turns back
        // into no value.
        _value = item.Value?.Value ?? string.Empty;

        ResetChanges();

        this.UpdateState();
        this.NotifyProperties(true);
    }

    private void Save()
    {
        Item.ParameterItem item = _item;
        item.Parameter.CustomTitle = CustomTitle;
        // IsRequired is written back as it was read from the parameter, since nothing else in this
        // editor changes it.
        item.Parameter.Flags = item.Parameter.Flags.SetFlag(SecurityActionParameterFlags.Required, IsRequired);

        // Null or empty clears the value object entirely; otherwise a new one carries the
        // parameter's Token. For example, Value "5" becomes { Token = parameter token, Value = "5"
        // }.
        if (string.IsNullOrEmpty(Value))
            item.Value = null;
        else item.Value = new SecurityActionParameterValue { Token = item.Parameter.Token, Value = Value };

        // Saved is raised before Read, so handlers see the item already updated while the editor
        // still holds the entered values.
        OnSaved();
        Read();
    }
}
