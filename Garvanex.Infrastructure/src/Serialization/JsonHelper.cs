using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Newtonsoft.Json;

namespace Garvanex.Infrastructure.Serialization
{
    public static class JsonHelper
    {
        public static string Serialize(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// False, with the default value, when the text is empty or not valid JSON of the type.
        /// </summary>
        public static bool TryDeserialize<T>(this string json, out T value)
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

        public static T Deserialize<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// The text of a compressed answer: Base64 of the GZip-compressed UTF-8 text.
        /// </summary>
        public static string Decompress(this string text)
        {
            using (var input = new MemoryStream(Convert.FromBase64String(text)))
            using (var gzip = new GZipStream(input, CompressionMode.Decompress))
            using (var reader = new StreamReader(gzip, Encoding.UTF8))
            {
                return reader.ReadToEnd();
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
