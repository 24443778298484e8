/*
 * Editor contract with a get-set Item and two events, Cancelled and Saved.
 */
using System;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions.Editors
{
    internal interface IItemEditorViewModel
    {
        Item Item { get; set; }
        event EventHandler Cancelled;
        event EventHandler Saved;
    }
}
