/*
 * Base for JSON-backed models. By default ReadFromStream parses the stream as a JSON object and
 * passes it to ReadFromJson(JsonReader). Subclasses override that method, ReadFromJson(JToken) or
 * ReadFromStream, and because the virtual readers are empty, a path left unoverridden reads
 * nothing. The protected helpers pull typed values out of a token, some returning defaults instead
 * of throwing.
 */
using System.IO;
using SeldaRel.Helpers;
using Newtonsoft.Json.Linq;

namespace SeldaRel.Services
{
    public abstract class JsonResponseData : ResponseData
    {
        #region Virtual Readers

        public virtual void ReadFromJson(JToken token)
        {
        }

        public virtual void ReadFromJson(JsonReader response)
        {
        }

        public virtual void ReadFromJsonToken(JToken token)
        {
        }

        #endregion

        #region ResponseData Overrides

        public override void ReadFromStream(Stream stream)
        {
            if (null != stream)
            {
                var jsonReader = JsonHelper.CreateJsonReader(stream);
                ReadFromJson(jsonReader);
            }
        }

        #endregion

        #region Token Helpers

        protected int TokenValueAsInt(JToken token, string name)
        {
            try
            {
                // Missing keys, JSON null and values that cannot convert to int all land in the
                // catch and give 0.
                return token.Value<int>(name);
            }
            catch
            {
                return 0;
            }
        }

        protected bool TokenValueAsBool(JToken token, string name)
        {
            bool value = false;
            // The value is taken as text and then parsed, so JSON true or "True" give true. An
            // absent key, null, or text such as "1" gives false.
            bool.TryParse(token.Value<string>(name), out value);
            return value;
        }

        protected string TokenValueAsString(JToken token, string name)
        {
            return token.Value<string>(name);
        }

        protected JToken TokenValueAsToken(JToken token, string name)
        {
            // Looks up the exact-case key first and then the all-lower-case key; for example
            // "Items", then "items".
            JToken value = token.Value<JToken>(name);
            if (null == value)
            {
                // fall back to the lower case key
                value = token.Value<JToken>(name.ToLower());
            }
            return value;
        }

        protected JArray TokenValueAsJArray(JToken token, string name)
        {
            return token.Value<JArray>(name);
        }

        #endregion

        #region Array Helpers

        protected string ArrayValueAsString(JToken token, string name)
        {
            string value = string.Empty;
            JArray jsonArray = TokenValueAsJArray(token, name);
            if (null != jsonArray && jsonArray.Count > 0)
            {
                // Only the first element counts, and a missing or empty array gives string.Empty
                // rather than null.
                return jsonArray.First.Value<string>();
            }
            return value;
        }

        protected bool ArrayValueAsBool(JToken token, string name)
        {
            bool value = false;
            JArray jsonArray = TokenValueAsJArray(token, name);
            if (null != jsonArray && jsonArray.Count > 0)
            {
                bool.TryParse(jsonArray.First.Value<string>(), out value);
            }
            return value;
        }

        protected int ArrayValueAsInt(JToken token, string name)
        {
            int value = 0;
            JArray jsonArray = TokenValueAsJArray(token, name);
            if (null != jsonArray && jsonArray.Count > 0)
            {
                // Unlike TokenValueAsInt, a first element that is not an integer throws here
                // instead of giving 0.
                return jsonArray.First.Value<int>();
            }
            return value;
        }

        #endregion
    }
}
