namespace Garvanex.Migration
{
    using System;
    using CentralServer;
    using Garvanex.Controls;

    /// <summary>
    /// Migration of a resource of class <typeparamref name="T"/>.
    /// </summary>
    public abstract class ResourceMigration<T> : Migration<T>, IMigrationResource where T : class, IResource
    {
        protected ResourceMigration(T source) : base(source)
        {
        }

        /// <summary>
        /// The icon of the resource's type; the default icon for a type without its own.
        /// </summary>
        public ImageType ImageType
        {
            get
            {
                ImageType imageType;
                return Enum.TryParse(Source.Type.ToString(), out imageType) ? imageType : ImageType.Default;
            }
        }

        IResource IMigrationResource.Source => Source;

        IResource IMigrationResource.Target => Target;

        /// <summary>
        /// The server's resource of the same class with the same title, or null.
        /// </summary>
        protected ICSObject GetMergeTargetByTitle()
        {
            return FindOnServer(x => string.Equals(x.Title, Source.Title, StringComparison.Ordinal));
        }
    }
}
