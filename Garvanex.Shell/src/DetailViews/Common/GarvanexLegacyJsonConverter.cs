using System;
using Newtonsoft.Json;

namespace Garvanex.Shell.Views.DetailViews.Common
{
    /// <summary>
    /// Writes a marking page's map element as the server map item it stands for (type, links and
    /// UI data), which is the form the element is stored in. Reading goes through the element's
    /// Initialize with its map data, so the converter only writes.
    /// </summary>
    public class GarvanexLegacyJsonConverter : JsonConverter
    {
        public override bool CanRead => false;

        public override bool CanConvert(Type objectType)
        {
            return typeof(IGarvanexMapObject).IsAssignableFrom(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, ((IGarvanexMapObject)value).CSObject);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
