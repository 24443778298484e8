/*
 * One entry of an Options group, with name, title, type name, untyped Min, Max and Default,
 * allowed Values and a description.
 */
using Garvanex.Infrastructure.Annotations;
using System;

#nullable disable
namespace Garvanex.Shell.Data.VideoAnalytics
{
  [UsedImplicitly]
  internal  class Property : ICloneable
  {
    [UsedImplicitly]
    public string Name { get; set; }

    public string Title { get; set; }

    public string Type { get; set; }

    public object Min { get; set; }

    public object Max { get; set; }

    public object Default { get; set; }

    public object[] Values { get; set; }

    public string Description { get; set; }

    object ICloneable.Clone() => (object) this.Clone();

    /// <summary>
    /// MemberwiseClone copies references, so the clone shares the Values array and any
    /// reference-typed Min, Max or Default with the original.
    /// </summary>
    public Property Clone() => (Property) this.MemberwiseClone();
  }
}
