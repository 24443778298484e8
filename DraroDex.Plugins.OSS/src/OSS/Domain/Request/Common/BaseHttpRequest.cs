/*
 * Holds the shared state of an HTTP-style request. The constructor captures scheme, server, port,
 * path, credentials and method and sets a timeout of 5000, and subclasses override the read and
 * close hooks.
 */
namespace DraroDex.Plugins.OSS.Domain.Request.Common
{
	public abstract class BaseHttpRequest
	{
		protected string m_schema;
		protected string m_server;
		protected int m_port;
		protected string m_path;
		protected string m_userName;
		protected string m_password;
		protected string m_method;
		protected int m_timeOut;
		protected string m_version;
		protected string accessToken;

		protected BaseHttpRequest(string schema, string server, int port, string path, string userName,
			string password, string method)
		{
			m_schema = schema;
			m_server = server;
			m_port = port;
			m_path = path;
			m_userName = userName;
			m_password = password;
			m_method = method;
			m_timeOut = 5000;
		}

		public int TimeOut
		{
			get => m_timeOut;
			// Values below 5000 are raised to 5000, so setting 3000 yields 5000 while 8000 stays
			// 8000.
			set => m_timeOut = value > 5000 ? value : 5000;
		}

		/// <summary>
		/// The base version reads nothing and returns 0.
		/// </summary>
		public virtual int Read(ref byte[] buffer, int offset, int count)
		{
			return 0;
		}

		public virtual string Read(string strUri, ref string strJsonData)
		{
			return string.Empty;
		}

		public virtual void Close()
		{
		}
	}
}
