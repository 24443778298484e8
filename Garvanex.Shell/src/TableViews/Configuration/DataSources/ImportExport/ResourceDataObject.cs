using CentralServer;

namespace Garvanex.Shell.Views.TableViews.Configuration.DataSources.ImportExport
{
    /// <summary>
    /// JSON form of a resource: the fields all resources carry (title, description); subclasses add
    /// their own in Read and Write.
    /// </summary>
    public abstract class ResourceDataObject<T> : DataObject, IServerDataObject, IResourceDataObject where T : Resource
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public abstract T GetObject();

        public virtual void Read(T resource)
        {
            Title = resource.Title;
            Description = resource.Description;
        }

        public virtual void Write(T resource)
        {
            resource.Title = Title;
            resource.Description = Description;
        }

        ICSObject IServerDataObject.GetObject() => GetObject();

        IResource IResourceDataObject.GetObject() => GetObject();
    }
}
