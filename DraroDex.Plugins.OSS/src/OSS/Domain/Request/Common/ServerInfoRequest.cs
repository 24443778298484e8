namespace DraroDex.Plugins.OSS.Domain.Request.Common
{
    /// <summary>
    /// Query of servers/info; Status, when set, is sent as ?status=.
    /// </summary>
    public class ServerInfoRequest
    {
        public string Status { get; set; }
    }
}
