using System;
using System.Collections.Generic;
using System.Drawing;

namespace CentralServer
{
    /// <summary>
    /// The bookmark part of the server's policy object: the colour each bookmark severity is shown in.
    /// </summary>
    [Serializable]
    public class ServerBookmarkPolicy
    {
        public Dictionary<Severity, Color> SeverityColors { get; set; } = GetDefaultSeverityColors();

        /// <summary>
        /// The colours a new system starts with, and that "reset" on the policy page puts back.
        /// </summary>
        public static Dictionary<Severity, Color> GetDefaultSeverityColors()
        {
            return new Dictionary<Severity, Color>
            {
                { Severity.Information, Color.RoyalBlue },
                { Severity.Warning, Color.Orange },
                { Severity.Critical, Color.Red },
            };
        }
    }

    public static class BookmarkPolicyExtensions
    {
        /// <summary>
        /// A copy of the bookmark policy (so a cached policy object stays unchanged); the default
        /// colours for any severity the policy object does not hold.
        /// </summary>
        public static ServerBookmarkPolicy GetBookmarkPolicy(this Policies policies)
        {
            var colors = ServerBookmarkPolicy.GetDefaultSeverityColors();
            if (policies.BookmarkPolicy?.SeverityColors != null)
            {
                foreach (var pair in policies.BookmarkPolicy.SeverityColors)
                    colors[pair.Key] = pair.Value;
            }

            return new ServerBookmarkPolicy { SeverityColors = colors };
        }

        public static void SetBookmarkPolicy(this Policies policies, ServerBookmarkPolicy bookmarkPolicy)
        {
            policies.BookmarkPolicy = bookmarkPolicy;
        }
    }
}
