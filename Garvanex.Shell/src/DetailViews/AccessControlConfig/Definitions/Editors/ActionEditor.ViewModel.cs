/*
 * Edits one action row's custom title and its "visible in monitor" flag. Assigning Item copies the
 * action's values into the editor and resets change tracking. Each change to an edited property
 * runs the apply command at once, which validates, writes the values back to the action, raises
 * Saved, and then reads the item again. Cancel only raises Cancelled for the hosting page to
 * handle.
 */
using System;
using System.ComponentModel;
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

[View(typeof(ActionEditorView), Cache = true)]
public class ActionEditorViewModel : ChangeableViewModel, IItemEditorViewModel
{
    [NotifyPropertyChanged(false)]
    public BindingList<string> HtmlParameters { get; } = [];

    private string _customTitle;
    private bool _isVisibleInMonitor;

    /// <summary>
    /// Set only through Item; ResourceType and Read dereference it, so they need Item to have been
    /// assigned first.
    /// </summary>
    private Item.ActionItem _item;

    public ActionEditorViewModel()
    {
        ApplyCommand = new HardCommand(ExecuteApplyCommand, CanExecuteApplyCommand);
        CancelCommand = new HardCommand(ExecuteCancelCommand);
    }

    public ICommand ApplyCommand { get; }
    public ICommand CancelCommand { get; }

    [NotifyPropertyChanged(false)]
    public ResourceType ResourceType => _item.Action.Type;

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
            // SetField2 returns false when the value is unchanged, so assigning the same title
            // does not run an apply.
            if (!SetField2(ref _customTitle, value)) return;
            ApplyCommand.Execute();
        }
    }

    [NotifyPropertyChanged(false)]
    [TrackChanges]
    public bool IsVisibleInMonitor
    {
        get => _isVisibleInMonitor;

        set
        {
            if (!SetField2(ref _isVisibleInMonitor, value)) return;
            ApplyCommand.Execute();
        }
    }

    [NotifyPropertyChanged(false)]
    public string Token { get; private set; }

    [UsedImplicitly]
    public Item Item
    {
        get => _item;

        set
        {
            // Null is rejected with InvalidOperationException, and an item of another Item subtype
            // fails the cast with InvalidCastException.
            _item = (Item.ActionItem)(value ?? throw new InvalidOperationException());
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
        // After Read calls ResetChanges, apply stays disabled until a tracked property changes.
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

        Item.ActionItem item = _item;

        // Backing fields are written directly instead of through the setters, so reading an item
        // does not trigger ApplyCommand.
        Token = item.Action.Token;
        _customTitle = item.Action.CustomTitle;
        DefaultTitle = item.GetDefaultDisplayTitle();
        _isVisibleInMonitor = item.Action.Flags.HasFlag(SecurityActionFlags.VisibleInMonitor);
        HtmlParameters.Reset(item.HtmlParameters);

        // Change tracking is reset after loading, so the values just read count as unchanged.
        ResetChanges();

        this.UpdateState();
        this.NotifyProperties(true);
    }

    private void Save()
    {
        Item.ActionItem item = _item;
        item.Action.CustomTitle = CustomTitle;
        // SetFlag receives only the VisibleInMonitor bit and the editor's value; the other flags
        // come from the current action.
        item.Action.Flags = item.Action.Flags.SetFlag(SecurityActionFlags.VisibleInMonitor, IsVisibleInMonitor);
        // Saved fires before Read, so handlers see the updated action; Read then reloads the
        // editor and resets change tracking, which disables apply again.
        OnSaved();
        Read();
    }
}
