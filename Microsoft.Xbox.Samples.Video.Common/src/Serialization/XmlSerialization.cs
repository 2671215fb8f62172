/*
 * Converts between objects and XML strings with XmlSerializer, building a new serializer for the
 * requested type on each call. The non-generic Deserialize takes the type at run time and returns
 * an object, while the generic one casts the result to T.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Microsoft.Xbox.Samples.Video.Common.Serialization
{
    public static class XmlSerialization
    {
        public static object Deserialize(Type typeToFetch, string xmlString)
        {
            XmlSerializer ser = new XmlSerializer(typeToFetch);
            using (var reader = new StringReader(xmlString))
            {
                // Malformed XML, or XML that does not match the type, surfaces as an
                // InvalidOperationException from XmlSerializer.
                return ser.Deserialize(reader);
            }
        }

        public static T Deserialize<T>(string xmlString) where T : class
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(xmlString))
            {
                return (T)ser.Deserialize(reader);
            }
        }

        public static string Serialize<T>(T item) where T : class
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));
            StringWriter sw = new StringWriter();
            ser.Serialize(sw, item);
            return sw.ToString();
        }
    }
}
