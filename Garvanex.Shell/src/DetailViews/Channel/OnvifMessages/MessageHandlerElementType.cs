/*
 * Element kinds are numbered from 1, so the default value 0 matches no member.
 */
using System;

namespace Garvanex.Shell.Views.DetailViews.Channel.OnvifMessages
{
    public enum MessageHandlerElementType
    {
        Condition = 1,
        Attribute = 2,
        Value = 3
    }
}
