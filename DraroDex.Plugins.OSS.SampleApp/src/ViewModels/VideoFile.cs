/*
 * Plain data holder describing a video file by its path, name, camera IP and extension.
 */
namespace DraroDex.Plugins.OSS.SampleApp.ViewModels
{
    public class VideoFile
    {
        public string FilePath { get; set; }

        public string Filename { get; set; }

        public string CamIP { get; set; }

        public string Extension { get; set; }
    }
}
