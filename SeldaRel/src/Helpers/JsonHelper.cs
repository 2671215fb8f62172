using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;

namespace SeldaRel.Helpers
{
    public static class JsonHelper
    {
        /// <summary>
        /// Each Create method rewinds first, so the stream must be seekable, and then reads it to
        /// the end. The StreamReader is not disposed, so the stream is not closed here.
        /// </summary>
        public static JArray CreateJArray(Stream stream)
        {
            // rewind stream
            stream.Position = 0;

            var sr = new StreamReader(stream);
            string results = sr.ReadToEnd();

            // Throws unless the whole text is a JSON array.
            JArray jsonArray = JArray.Parse(results);

            return jsonArray;
        }

        public static JToken CreateJsonObject(Stream stream)
        {
            // rewind stream
            stream.Position = 0;

            var sr = new StreamReader(stream);
            string results = sr.ReadToEnd();

            // Throws if the top-level JSON is an array or any other non-object.
            JToken jsonObject = JObject.Parse(results);

            return jsonObject;
        }

        public static JsonReader CreateJsonReader(Stream stream)
        {
            // rewind stream
            stream.Position = 0;

            var sr = new StreamReader(stream);
            string results = sr.ReadToEnd();

            // This is the JsonReader class defined below, not the Newtonsoft reader.
            var jsonReader = new JsonReader(JObject.Parse(results));

            return jsonReader;
        }

        /// <summary>
        /// Returns null on an empty body, a missing key or any failure. The response stream is
        /// always closed.
        /// </summary>
        public static string GetJsonResponseValueByKey(WebResponse webResponse, string responseKey)
        {
            string value = null;
            Stream stream = null;

            try
            {
                stream = webResponse.GetResponseStream();

                // The body is copied first, so a stream that cannot seek or report its length is
                // read as well.
                var body = new MemoryStream();
                stream.CopyTo(body);
                if (body.Length > 0)
                {
                    var jsonToken = CreateJsonObject(body);
                    value = jsonToken.Value<string>(responseKey);
                }
            }
            catch
            {
                // Do nothing with the failure to get the key's value
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return value;
        }
    }

    /// <summary>
    /// Wraps a JObject. Each accessor reads a top-level property and gives null when the property
    /// is missing.
    /// </summary>
    public class JsonReader
    {
        private JObject JsonObject;

        public JsonReader(JObject o)
        {
            JsonObject = o;
        }

        // Returns the JSON property specified by name as an int.
        public int ValueAsInt(string name)
        {
            int r;
            string value = ValueAsString(name);
            // Missing or non-numeric values both read as 0, so 0 cannot be told apart from an
            // absent value.
            if (int.TryParse(value, out r))
            {
                return r;
            }

            return 0;
        }

        //Returns the JSON property specified by name as a string. 
        public string ValueAsString(string name)
        {
            return (string)JsonObject[name];
        }

        //Returns the JSON property, as an array, specified by name. 
        public JArray ValueAsJArray(string name)
        {
            // A property that exists but is not an array makes this cast throw.
            return (JArray)JsonObject[name];
        }

        //Returns the JSON property, as an object, specified by name. 
        public JObject ValueAsJObject(string name)
        {
            return (JObject)JsonObject[name];
        }
    }
}
