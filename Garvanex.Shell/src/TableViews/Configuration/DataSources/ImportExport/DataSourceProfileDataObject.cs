/*
 * Export form of a data source profile. Read copies the database link, profile type and POS config
 * from a profile after the base fields, Write applies them back in the same order, and GetObject
 * builds a new profile from the stored values through Write.
 */
using CentralServer;

namespace Garvanex.Shell.Views.TableViews.Configuration.DataSources.ImportExport;

public class DataSourceProfileDataObject : ResourceDataObject<DataSourceProfile>
{
    public const string DataSourceProfileGuid = "67602346-D55D-497E-B1DF-CB4F387C00BE";

    public override string DataTypeGuid
        => DataSourceProfileGuid;

    public override DataSourceProfile GetObject()
    {
        var result = new DataSourceProfile();
        Write(result);
        return result;
    }
    
    public int DatabaseId { get; set; }

    public DataSourceProfileTypes ProfileType { get; set; }

    public DataSourceProfilePosConfig Config { get; set; }
    
    public override void Read(DataSourceProfile resource)
    {
        base.Read(resource);
        
        DatabaseId = resource.DatabaseId;
        ProfileType = resource.ProfileType;
        Config = resource.GetConfigAsPos();
    }

    public override void Write(DataSourceProfile resource)
    {
        base.Write(resource);
        
        resource.DatabaseId = DatabaseId;
        resource.ProfileType = ProfileType;
        resource.SetPosConfig(Config);
    }
}
