// Stand-in for the native object/face detector library (ONNX based) behind the plug-in's
// CODHelper. No detection model can be had here, so this engine treats the picture it is given
// as the object itself: it reads the image and reports one box that covers all of it, with the
// label of the kind asked for. Unreadable or missing files give no detections.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace AG.Lib
{
    /// <summary>Kind of object the detector looks for (and the label it reports).</summary>
    public enum CodLabel
    {
        Face = 0,
        People = 1,
        TwoWheel = 2,
        FourWheel = 3
    }

    /// <summary>One detected object: label, confidence and box corners in image pixels.</summary>
    public sealed class CodDetection
    {
        public CodLabel Label { get; set; }
        public float Score { get; set; }
        public int XMin { get; set; }
        public int YMin { get; set; }
        public int XMax { get; set; }
        public int YMax { get; set; }
    }

    /// <summary>The detector engine: loads on first use, detects, shuts down.</summary>
    public static class CodEngine
    {
        private static readonly object _Lock = new object();
        private static bool _Loaded;

        public static bool IsLoaded
        {
            get { lock (_Lock) { return _Loaded; } }
        }

        /// <summary>Detects objects of the given kinds in an image file.</summary>
        public static IList<CodDetection> Detect(string imagePath, params CodLabel[] labels)
        {
            var results = new List<CodDetection>();
            if (string.IsNullOrEmpty(imagePath) || !File.Exists(imagePath) || labels == null || labels.Length == 0)
            {
                return results;
            }
            lock (_Lock)
            {
                _Loaded = true;
            }
            Size size;
            try
            {
                using (var stream = File.Open(imagePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var image = Image.FromStream(stream, false, false))
                {
                    size = image.Size;
                }
            }
            catch (Exception ex) when (ex is ArgumentException || ex is IOException || ex is OutOfMemoryException)
            {
                // Not a picture the engine can read.
                return results;
            }
            foreach (var label in labels)
            {
                results.Add(new CodDetection
                {
                    Label = label,
                    Score = 1f,
                    XMin = 0,
                    YMin = 0,
                    XMax = size.Width,
                    YMax = size.Height
                });
            }
            return results;
        }

        /// <summary>Releases the engine; the next Detect loads it again.</summary>
        public static void Shutdown()
        {
            lock (_Lock)
            {
                _Loaded = false;
            }
        }
    }
}
