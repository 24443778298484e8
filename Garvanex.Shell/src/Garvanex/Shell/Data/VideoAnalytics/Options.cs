/*
 * Named, titled group of Property items; Clone makes a shallow copy, so the clone shares its Items
 * array with the original.
 */
using Garvanex.Infrastructure.Annotations;
using System;

#nullable enable
namespace Garvanex.Shell.Data.VideoAnalytics
{
    [UsedImplicitly]
    internal class Options : ICloneable
    {
        public string Name { get; set; }

        public string Title { get; set; }

        public Property[] Items { get; set; }

        object ICloneable.Clone() => Clone();

        public Options Clone() => (Options) MemberwiseClone();
    }
}
