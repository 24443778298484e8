/*
 * Plain holder of a rectangle's width, height, left and top as doubles.
 */
namespace DraroDex.Plugins.OSS.Models.Class
{
    public class BallValue
    {
        public double Width { get; set; }

        public double Height { get; set; }

        public double Left { get; set; }

        public double Top { get; set; }
    }
}
