/*
 * Editor contract over a GridItem from the CustomCommands.Items namespace, raising Cancelled and
 * Saved events.
 */
using System;
using Garvanex.Shell.Views.DetailViews.GsmModem.CustomCommands.Items;

namespace Garvanex.Shell.Views.DetailViews.GsmModem.CustomCommands.Editors
{
    public interface IItemEditorViewModel
    {
        GridItem Item { get; set; }
        event EventHandler Cancelled;
        event EventHandler Saved;
    }
}
