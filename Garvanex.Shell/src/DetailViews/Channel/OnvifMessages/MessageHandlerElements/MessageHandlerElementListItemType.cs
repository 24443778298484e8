/*
 * List item kinds are numbered from 1 to 5, so the default value 0 names no member.
 */
using System;

namespace Garvanex.Shell.Views.DetailViews.Channel.OnvifMessages.MessageHandlerElements
{
    public enum MessageHandlerElementListItemType
    {
        Conditions = 1,
        Attributes = 2,
        Condition = 3,
        Attribute = 4,
        Value = 5
    }
}
