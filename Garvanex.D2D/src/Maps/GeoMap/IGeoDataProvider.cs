/*
 * Contract for looking up optional geographic data by resource id.
 */
namespace Garvanex.D2D.Maps.GeoMap
{
    public interface IGeoDataProvider 
    {
        GeoData? GetGeoData(int resourceId);
    }
}
