/*
 * Runs the AG.Lib detector (CodEngine) on an image file and turns its boxes into DetectObject
 * items or into a JSON summary. Every item path ends in ToDetectObjects. That method reopens the
 * file, clips each box to the picture and crops it to a PNG. It stores the crop as base64 along
 * with the box's coordinates and score. ShutdownCod releases the detector.
 */
using AG.Lib;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace DraroDex.Plugins.OSS
{
    /// <summary>
    /// The plug-in's front to the local object/face detector (AG.Lib): runs detection on an image
    /// file and turns the boxes into the plug-in's own types.
    /// </summary>
    public static class CODHelper
    {
        /// <summary>
        /// Detects the objects of one kind in a file. type: 0 = people, 1 = face, 2 = vehicle
        /// (two- and four-wheelers).
        /// </summary>
        public static Task<IEnumerable<DetectObject>> GetTrackingFromFile(string fileName, int type)
        {
            // Task.Run moves detection and cropping off the caller's thread; any exception they
            // throw is carried by the returned task.
            return Task.Run(() =>
            {
                CodLabel[] labels;
                switch (type)
                {
                    case 1:
                        labels = new[] { CodLabel.Face };
                        break;
                    case 2:
                        labels = new[] { CodLabel.FourWheel };
                        break;
                    // Any type other than 1 or 2, negative ones included, falls back to people.
                    default:
                        labels = new[] { CodLabel.People };
                        break;
                }
                return (IEnumerable<DetectObject>)ToDetectObjects(fileName, CodEngine.Detect(fileName, labels));
            });
        }

        /// <summary>Detects the faces in a file.</summary>
        public static List<DetectObject> GetFaceTrackingData(string fileName)
        {
            return ToDetectObjects(fileName, CodEngine.Detect(fileName, CodLabel.Face));
        }

        /// <summary>
        /// Detects faces, people and vehicles in a file and returns them as the JSON of an
        /// AnalyticImageResponse ({"AnalyticThumbnails":[{Lable, Score, XMin, YMin, XMax, YMax}]}).
        /// </summary>
        public static string GetDetectData(string fileName)
        {
            // Asks for all four labels in one pass; these boxes are written raw, without the
            // clipping that ToDetectObjects applies.
            var detections = CodEngine.Detect(fileName, CodLabel.Face, CodLabel.People, CodLabel.TwoWheel, CodLabel.FourWheel);
            // Each box becomes an anonymous object whose property names are the JSON keys as
            // spelled (Lable), with the label written as its integer value.
            var thumbnails = detections.Select(d => new
            {
                Lable = (int)d.Label,
                Score = d.Score,
                XMin = d.XMin,
                YMin = d.YMin,
                XMax = d.XMax,
                YMax = d.YMax
            }).ToList();
            return JsonConvert.SerializeObject(new { AnalyticThumbnails = thumbnails });
        }

        /// <summary>Releases the detector.</summary>
        public static void ShutdownCod()
        {
            CodEngine.Shutdown();
        }

        private static List<DetectObject> ToDetectObjects(string fileName, IList<CodDetection> detections)
        {
            var results = new List<DetectObject>();
            // With no detections, the file is never opened and an empty list comes back.
            if (detections == null || detections.Count == 0)
            {
                return results;
            }
            // FileShare.ReadWrite lets the file stay open for writing elsewhere while it is read
            // here.
            using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var source = new Bitmap(stream))
            {
                foreach (var detection in detections)
                {
                    var box = Rectangle.FromLTRB(detection.XMin, detection.YMin, detection.XMax, detection.YMax);
                    // Clips the box to the picture so Clone gets a rectangle inside the bitmap.
                    // Example: LTRB (-10, 5, 50, 40) on a 100×100 picture becomes X 0, Y 5, width
                    // 50, height 35.
                    box.Intersect(new Rectangle(Point.Empty, source.Size));
                    // A box lying wholly outside the picture clips to zero size and is skipped.
                    if (box.Width <= 0 || box.Height <= 0)
                    {
                        continue;
                    }
                    string base64;
                    // Clone keeps the source pixel format; the crop and its stream are both
                    // disposed once the base64 text is taken.
                    using (var crop = source.Clone(box, source.PixelFormat))
                    using (var ms = new MemoryStream())
                    {
                        crop.Save(ms, ImageFormat.Png);
                        base64 = Convert.ToBase64String(ms.ToArray());
                    }
                    // Coordinates are those of the clipped box, as strings. Score uses the
                    // invariant culture, so its decimal separator is always a dot.
                    var item = new DetectObject
                    {
                        ImageId = Guid.NewGuid().ToString(),
                        Base64DetectFaceItem = base64,
                        FaceCoordinateX = box.X.ToString(),
                        FaceCoordinateY = box.Y.ToString(),
                        FaceWidth = box.Width.ToString(),
                        FaceHeight = box.Height.ToString(),
                        Score = detection.Score.ToString(System.Globalization.CultureInfo.InvariantCulture)
                    };
                    // FaceImage is rebuilt from the same base64 text, whatever label the box had.
                    item.FaceImage = BaseViewModel.Base64ToImage(base64);
                    results.Add(item);
                }
            }
            return results;
        }
    }
}
