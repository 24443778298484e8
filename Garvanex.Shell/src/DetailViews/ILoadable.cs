/*
 * Two one-method contracts, one for loading from an untyped object and one for saving to it.
 */
namespace Garvanex.Shell.Views.DetailViews
{
    public interface ILoadable
    {
        void Load(object @object);
    }

    public interface ISaveable
    {
        void Save(object @object);
    }
}
