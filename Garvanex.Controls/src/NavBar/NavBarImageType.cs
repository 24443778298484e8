namespace Garvanex.Controls.NavBar
{
    /// <summary>
    /// The icons of navigation groups and items by their role.
    /// </summary>
    public static class NavBarImageType
    {
        /// <summary>
        /// A group of pages about one object.
        /// </summary>
        public const ImageType Item = ImageType.Details;

        /// <summary>
        /// The page with the object's identity (name, description).
        /// </summary>
        public const ImageType Identity = ImageType.User;

        /// <summary>
        /// A page listing several related objects.
        /// </summary>
        public const ImageType Multiple = ImageType.Group;

        /// <summary>
        /// A page of profiles.
        /// </summary>
        public const ImageType Profiles = ImageType.Profile_32x32;
    }
}
