/*
 * Static helpers that resolve a host name or address string through DNS to decide whether it
 * refers to this machine, plus an extension that steps an IPv4 address arithmetically.
 */
#region using

using System;
using System.Linq;
using System.Net;

#endregion

namespace Garvanex.Shell.Helpers
{
	public static class IpHelper
	{
		/// <summary>
		/// Any resolution failure is swallowed and reported as false, the same result as a name
		/// that resolves only to non-loopback addresses.
		/// </summary>
		public static bool GetIsIsLoopbackAddress(string address)
		{
			try
			{
				var ip = Dns.GetHostAddresses(address);

				if (ip.Any(IPAddress.IsLoopback))
					return true;
			}
			catch
			{
			}

			return false;
		}

		public static bool GetIsLocalIpAddress(string address)
		{
			try
			{
				var addresses = Dns.GetHostAddresses(address);
				var txLocalAddresses = Dns.GetHostAddresses(Dns.GetHostName());

				foreach (var ip in addresses)
				{
					if (IPAddress.IsLoopback(ip))
						return true;
					if (txLocalAddresses.Contains(ip))
						return true;
				}
			}
			catch
			{
			}

			return false;
		}

		public static IPAddress Increment(this IPAddress ip, int increment = 1)
		{
			var addr = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(ip.GetAddressBytes(), 0));
			addr += increment;
			var bytes = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(addr));
			return new IPAddress(bytes);
		}
	}
}
