using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace Garvanex.Infrastructure.Validation
{
    /// <summary>
    /// Checks of single input values used by validation rules.
    /// </summary>
    public static class ValidationHelpers
    {
        private static readonly Regex HostLabel = new Regex("^(?!-)[A-Za-z0-9-]{1,63}(?<!-)$", RegexOptions.Compiled);

        private static readonly Regex Email = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$", RegexOptions.Compiled);

        /// <summary>
        /// True when <paramref name="value"/> lies between the bounds, both included.
        /// </summary>
        public static bool IsInRange<T>(this T value, T min, T max) where T : IComparable<T>
        {
            return value.CompareTo(min) >= 0 && value.CompareTo(max) <= 0;
        }

        public static bool IsValidPort(int port)
        {
            return port >= IPEndPoint.MinPort + 1 && port <= IPEndPoint.MaxPort;
        }

        /// <summary>
        /// A DNS host name: dot-separated labels of letters, digits and inner hyphens, at most 253
        /// characters.
        /// </summary>
        public static bool IsValidHostName(string host)
        {
            if (string.IsNullOrWhiteSpace(host) || host.Length > 253)
                return false;

            var name = host.EndsWith(".") ? host.Substring(0, host.Length - 1) : host;
            foreach (var label in name.Split('.'))
            {
                if (!HostLabel.IsMatch(label))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// A literal IPv4 address in dotted form with four parts, or an IPv6 address.
        /// </summary>
        public static bool IsValidIpAddress(string address)
        {
            if (string.IsNullOrWhiteSpace(address) || !IPAddress.TryParse(address, out var ip))
                return false;

            return ip.AddressFamily == AddressFamily.InterNetworkV6 || address.Split('.').Length == 4;
        }

        public static bool IsValidEmail(string email)
        {
            return !string.IsNullOrWhiteSpace(email) && Email.IsMatch(email.Trim());
        }

        /// <summary>
        /// A path without characters that paths cannot hold and that the system can resolve.
        /// </summary>
        public static bool IsValidPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                return false;

            try
            {
                return Path.GetFullPath(path) != null;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (NotSupportedException)
            {
                return false;
            }
            catch (PathTooLongException)
            {
                return false;
            }
        }
    }
}
