namespace DraroDex.Plugins.OSS.Domain.Request.Common
{
    /// <summary>
    ///     Deafule ClientAPI
    /// </summary>
    public class DefaultClientApi : BaseClientApi
    {
        /// <summary>
        /// con
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="ipServer"></param>
        /// <param name="port"></param>
        /// <param name="path"></param>
        /// <param name="user"></param>
        /// <param name="pass"></param>
        /// <param name="version"></param>
        public DefaultClientApi(string schema, string ipServer, int port, string path, string user, string pass,  string version)
           : base(schema, ipServer, port, path, user, pass, version)
        {
        }
    }
}
