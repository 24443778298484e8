using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Common.Utitlity
{
    public static class MessageMng
    {
        /// <summary>
        /// Maps the error codes set in DraroDexFactory.ErrorCode to localized resource text; a
        /// new code needs an entry here, or its dialog gets no message.
        /// </summary>
        public static Dictionary<string, string> MessageDic = new Dictionary<string, string>
		{
            { "ERR0001", Properties.Resources.ERR0001},
            { "ERR0002", Properties.Resources.ERR0002},
            { "ERR0003", Properties.Resources.ERR0003},
            { "ERR0004", Properties.Resources.ERR0004},
            { "ERR0005", Properties.Resources.ERR0005},
		};
    }
}
