/*
 * Builds the value lists offered for a channel's stream settings: bitrates, GOV lengths and
 * normalized quality levels. Each method is an independent static generator that clamps its inputs
 * to fixed limits before producing values, with no state shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    public static class ConfigurationOptionsHelper
    {
        private const int MaximumAllowedBitrate = 24 * 1024;
        private const int MaximumAllowedGovLength = 3000;

        /// <summary>
        /// Yields min, then coarser steps as values grow: multiples of 16 below 64, multiples of 64
        /// below 1024, multiples of 1024 above that, and finally max. Each band opens with its
        /// lower edge. For example, min 32 and max 2048 give 32, 48, 64, 128, …, 960, 1024, 2048.
        /// </summary>
        public static IEnumerable<float> EnumerateBitrates(float min, float max)
        {
            if (min < 1) min = 1;
            if (max > MaximumAllowedBitrate) max = MaximumAllowedBitrate;

            if (min < 64)
            {
                yield return min;

                for (float i = min - min % 16 + 16; i < Math.Min(max, 64); i += 16)
                    yield return i;

                min = 64;
            }

            if (min < 1024 && max > 64)
            {
                yield return min;

                for (float i = min - min % 64 + 64; i < Math.Min(max, 1024); i += 64)
                    yield return i;

                min = 1024;
            }

            if (max > 1024)
            {
                yield return min;

                for (float i = min - min % 1024 + 1024; i < max; i += 1024)
                    yield return i;
            }

            yield return max;
        }

        public static IEnumerable<float> EnumerateGovLengths(float min, float max)
        {
            if (min < 1)
                min = 1;
            if (max > MaximumAllowedGovLength)
                max = MaximumAllowedGovLength;

            // Steps by 1 from the clamped min, so this can produce up to 3000 values.
            for (float i = min; i <= max; ++i)
                yield return i;
        }

        public static IEnumerable<float> EnumerateNormalizedQualities()
        {
            return new[] { 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1f };
        }
    }
}
