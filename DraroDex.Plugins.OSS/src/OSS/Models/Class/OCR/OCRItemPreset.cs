/*
 * Preset for the OCR feature that holds OCR items, an OCR code and a color-image-only flag; the
 * constructor creates the item list and the inherited selected directions as empty lists.
 */
using System;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Models.Class.OCR
{
    public class OCRItemPreset : FeaturePreset, IDisposable
    {
        public OCRItemPreset()
        {
            OCRItems = new List<OCRItem>();
            SelectedDirections = new List<string>();
        }

        public List<OCRItem> OCRItems { get; set; }
        public string OCRCode { get; set; }
        public bool IsColorImageOnly { get; set; }
    }
}
