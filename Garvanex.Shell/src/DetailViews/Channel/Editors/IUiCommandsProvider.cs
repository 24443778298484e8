/*
 * Exposes a BindingList of UiCommand, so bound lists receive ListChanged on additions and
 * removals.
 */
using System.ComponentModel;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors
{
    public interface IUiCommandsProvider
    {
        BindingList<UiCommand> UiCommands { get; }
    }
}
