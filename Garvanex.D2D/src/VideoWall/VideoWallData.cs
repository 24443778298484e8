namespace Garvanex.D2D.VideoWall
{
    /// <summary>
    /// A video wall as a grid of monitors with the selected cell ranges.
    /// </summary>
    public class VideoWallData : GridSceneData
    {
        public VideoWallData()
        {
        }

        protected VideoWallData(VideoWallData other)
            : base(other)
        {
        }

        public override object Clone()
        {
            return new VideoWallData(this);
        }
    }

    public class VideoWallLayer : EnumLayer<VideoWallLayer.VideoWallLayerType, VideoWallLayer>
    {
        public enum VideoWallLayerType
        {
            Grid,
            Selection
        }
    }
}
