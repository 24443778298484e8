/*
 * Editor contract exposing a settable Item plus Cancelled and Saved events.
 */
using System;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItems.Editors
{
    internal interface IItemEditorViewModel
    {
        Item Item { get; set; }
        event EventHandler Cancelled;
        event EventHandler Saved;
    }
}
