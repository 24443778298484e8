/*
 * Edits an action that writes to the audit log, holding a message template and a critical flag,
 * both change-tracked and raising notifications. Load decodes these from the action's parameters
 * after the base load, and Save encodes them back after the base save. A validation rule rejects a
 * blank message, and the title combines the target's title with the action type's display name.
 */
using System;
using Garvanex.Data.Localization;
using System.Linq.Expressions;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Globals = Garvanex.Shell.Globals;

namespace Garvanex.Shell.Views.DetailViews.Action;

public class WriteToAuditLogActionDetailViewModel : ActionDetailViewModel
{
    private bool _isCritical;
    private string _logMessage;

    public WriteToAuditLogActionDetailViewModel() : base(ActionTypes.WriteToAuditLog, UseOption.Ignore)
    {
        // The message needs at least one non-whitespace character; "  " fails and shows the
        // localized field error.
        AddValidationRule(
            () => LogMessage,
            () => this,
            x => !string.IsNullOrWhiteSpace(x.LogMessage),
            x => Resources.WriteToAuditLogActionDetailViewModel_LogMessageField_Error
        );
    }

    [NotifyPropertyChanged]
    [TrackChanges]
    public string LogMessage
    {
        get => _logMessage;
        set => SetField2(ref _logMessage, value);
    }

    [NotifyPropertyChanged]
    [TrackChanges]
    public bool IsCritical
    {
        get => _isCritical;
        set => SetField2(ref _isCritical, value);
    }

    public override void Load(ICSObject resource, ObjectResult response)
    {
        var action = (CentralServer.Action)resource;
        // Existing actions of another type are left untouched, while new ones are always loaded.
        if (!resource.IsNew() && action.ActionType != MyActionType)
            return;

        base.Load(resource, response);

        var model = ParameterHelper.DecodeAsAuditLogAction(action);
        LogMessage = model.TextTemplate;
        IsCritical = model.IsCritical;

        // Clears tracking after the decoded values are assigned, so loading does not count as user
        // edits.
        ResetChanges();
        UpdateState();
    }

    public override void Save(ICSObject resource, UpdateRequest request)
    {
        base.Save(resource, request);

        var action = (CentralServer.Action)resource;

        ParameterHelper.Encode(new AuditLogAction
        {
            IsCritical = IsCritical,
            TextTemplate = LogMessage
        }, action);
    }

    protected override string GenerateTitle()
    {
        // With no target, a null title is passed into the format.
        var target = GetTarget()?.Title;
        var action = MyActionType.GetDisplayName();

        return string.Format(Resources.WriteToAuditLogActionDetailViewModel_GenerateTitle_Format, target, action);
    }
}
