using Garvanex.Controls;

namespace Garvanex.D2D
{
    /// <summary>
    /// Icon ids of the shared icon library: an id is the ImageType's name, so scene items can
    /// store and compare icons as text.
    /// </summary>
    public static class ImageHelpers
    {
        public static string GetId(this ImageType type)
        {
            return type.ToString();
        }
    }
}
