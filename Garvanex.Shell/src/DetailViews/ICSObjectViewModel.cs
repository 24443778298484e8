/*
 * Adds CsObjectType, CsObjectClone and a DatabaseUpdated event to IGarvanexObjectViewModel, which
 * already inherits the other two bases.
 */
using System;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews
{
    public interface ICSObjectViewModel : IGarvanexObjectViewModel, ICsObjectEditor, ICsObjectEditorProvider
    {
        CSObjectTypes CsObjectType { get; }
        ICSObject CsObjectClone { get; }
        event EventHandler<DatabaseUpdatedEventArgs> DatabaseUpdated;
    }
}
