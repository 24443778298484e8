using Newtonsoft.Json;

namespace Garvanex.Infrastructure.Serialization
{
    public static class JsonHelper
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// False, with the default value, when the text is empty or not valid JSON of the type.
        /// </summary>
        public static bool TryDeserialize<T>(string json, out T value)
        {
            value = default(T);
            if (string.IsNullOrWhiteSpace(json))
                return false;

            try
            {
                value = JsonConvert.DeserializeObject<T>(json);
                return true;
            }
            catch (JsonException)
            {
                return false;
            }
        }

        /// <summary>
        /// A deep copy made by writing the object to JSON and reading it back (null stays null).
        /// </summary>
        public static T CloneBySerialization<T>(T value)
        {
            if (value == null)
                return default(T);

            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
        }
    }
}
