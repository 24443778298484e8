/*
 * Extension methods that turn objects into XML strings and back, using either XmlSerializer or
 * DataContractSerializer, plus UTF-16 conversion between strings and bytes. Each call builds a new
 * serializer for T and works in memory through string readers and writers. TryDeserializeXml is
 * the non-throwing form of DeserializeXml.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Garvanex.Infrastructure.Serialization
{
    public static class SerializationHelpers
    {
        public static T DeserializeXml<T>(this string xml)
        {
            var ser = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(xml))
            {
                return (T)ser.Deserialize(reader);
            }
        }

        public static bool TryDeserializeXml<T>(this string xml, out T @object)
        {
            try
            {
                var ser = new XmlSerializer(typeof(T));
                using (var reader = new StringReader(xml))
                {
                    @object = (T)ser.Deserialize(reader);
                    return true;
                }
            }
            catch (Exception)
            {
                @object = default(T);
                return false;
            }
        }

        public static string SerializeXml<T>(this T @object)
        {
            var ser = new XmlSerializer(typeof(T));
            using (var writer = new StringWriter())
            {
                ser.Serialize(writer, @object);
                return writer.ToString();
            }
        }

        public static string SerializeDataContract<T>(this T @object)
        {
            var ser = new DataContractSerializer(typeof(T));
            using (var writer = new StringWriter())
            {
                // The XmlTextWriter is disposed before writer.ToString runs, so its buffered
                // output has already been flushed into the StringWriter.
                using (var xmlWriter = new XmlTextWriter(writer))
                {
                    ser.WriteObject(xmlWriter, @object);
                }
                return writer.ToString();
            }
        }

        public static T DeserializeDataContract<T>(this string xml)
        {
            var ser = new DataContractSerializer(typeof(T));
            using (var reader = new StringReader(xml))
            {
                using (var xmlreader = new XmlTextReader(reader))
                {
                    // With no resolver, external DTDs and entities are not fetched while reading.
                    xmlreader.XmlResolver = null;
                    return (T)ser.ReadObject(xmlreader);
                }
            }
        }

        public static byte[] GetBytes(this string str)
        {
            // Encoding.Unicode is UTF-16 little-endian, and GetBytes writes no byte order mark, so
            // "AB" becomes 4 bytes. GetString must read them back with the same encoding.
            return Encoding.Unicode.GetBytes(str);
        }

        public static string GetString(this byte[] bytes)
        {
            return Encoding.Unicode.GetString(bytes);
        }
    }
}
