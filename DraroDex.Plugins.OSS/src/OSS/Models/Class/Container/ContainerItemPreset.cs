/*
 * Preset for the container feature that holds a list of container items; the constructor creates
 * that list and the inherited selected directions as empty lists, so neither is null on a new
 * preset.
 */
using System;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Models.Class.Container
{
    public class ContainerItemPreset : FeaturePreset, IDisposable
    {
        public ContainerItemPreset()
        {
            ContainerItems = new List<ContainerItem>();
            SelectedDirections = new List<string>();
        }

        public List<ContainerItem> ContainerItems { get; set; }
    }
}
