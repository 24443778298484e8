namespace Garvanex.Migration
{
    /// <summary>
    /// Reads the objects of an import source into the migration data of its context.
    /// </summary>
    public interface ISourceDataProvider
    {
        void Fill();
    }
}
