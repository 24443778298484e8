/*
 * Editor contract whose Item is typed object, with Cancelled and Saved events, so using
 * item-specific members needs a cast.
 */
using System;

namespace Garvanex.Shell.Views.DetailViews.Channel.OnvifMessages.MessageHandlerElements.Editors
{
    internal interface IItemEditorViewModel
    {
        object Item { get; set; }
        event EventHandler Cancelled;
        event EventHandler Saved;
    }
}
