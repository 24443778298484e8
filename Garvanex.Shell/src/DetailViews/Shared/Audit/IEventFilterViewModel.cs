/*
 * Event filter contract: Classes lists EventClass values, Events is read-only, SelectedEvents is a
 * mutable BindingList, and ShowClasses is a flag.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CentralServer.Audit;

namespace Garvanex.Shell.Views.DetailViews.Shared.Audit
{
    public interface IEventFilterViewModel
    {
        IList<EventClass> Classes { get; }
        BindingList<EventType> SelectedEvents { get; }
        IReadOnlyCollection<EventType> Events { get; }
        bool ShowClasses { get; }
    }
}
