/*
 * Links a camera ID to its server ID and its multi-AI server name.
 */
namespace DraroDex.Plugins.OSS.Models.Class
{
    public class WatchlistCameraItem
    {
        public string CameraId { get; set; }
        public string ServerId { get; set; }
        public string MultiAIServerName { get; set; }

        public WatchlistCameraItem()
        {
        }
    }
}
