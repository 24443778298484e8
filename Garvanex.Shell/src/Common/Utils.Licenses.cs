/*
 * Compares, for each licence kind, the number of active channels with the channel slots the
 * session's licence grants, and reports the kinds that are over the limit.
 * CalculateExceedingLicenses builds a map from each such kind to its excess, and
 * GetExceedingLicensesMessage turns that map into text with one line per kind.
 */
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// Licence kinds whose active channels outnumber the channel slots of the session's
        /// licence, with the number of channels over the limit.
        /// </summary>
        public static Dictionary<ModelLicenses, int> CalculateExceedingLicenses(Session session, Dictionary<ModelLicenses, int> activeChannels)
        {
            var exceeding = new Dictionary<ModelLicenses, int>();
            foreach (var pair in activeChannels)
            {
                // Channels of the None kind never count against a licence, so they are never
                // reported.
                if (pair.Key == ModelLicenses.None)
                {
                    continue;
                }

                // With no licence on the session, every kind gets zero slots, so all of its
                // channels count as excess. For example, 3 active channels with 2 slots give an
                // excess of 1, and 3 channels with no licence give 3.
                var slots = session.License?.GetChannelSlots(pair.Key) ?? 0;
                if (pair.Value > slots)
                {
                    exceeding[pair.Key] = pair.Value - slots;
                }
            }

            return exceeding;
        }

        public static string GetExceedingLicensesMessage(Dictionary<ModelLicenses, int> exceedingLicenses)
        {
            // Lines are sorted by licence kind, so the text keeps the same order whatever order
            // the map was filled in. An empty map gives an empty string.
            return string.Join("\n", exceedingLicenses.OrderBy(x => x.Key)
                .Select(x => string.Format(Resources.Utils_GetExceedingLicensesMessage_Format, x.Key, x.Value)));
        }
    }
}
