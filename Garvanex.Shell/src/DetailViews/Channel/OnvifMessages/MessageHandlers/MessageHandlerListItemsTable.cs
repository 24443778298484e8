/*
 * Grid view model for MessageHandlerListItem rows, created without an initial binding list.
 */
using Garvanex.Views.Grids;
using System.ComponentModel;

namespace Garvanex.Shell.Views.DetailViews.Channel.OnvifMessages.MessageHandlers
{
    public class MessageHandlerListItemsTable : BaseGridViewModel<MessageHandlerListItem>
    {
        /// <summary>
        /// Casting null selects the base constructor overload that takes a BindingList.
        /// </summary>
        public MessageHandlerListItemsTable() : base((BindingList<MessageHandlerListItem>)null)
        {
        }
    }
}
