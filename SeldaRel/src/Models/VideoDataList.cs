/*
 * Fills Videos from the "Items" array of a JSON object. It is reached through the base
 * ReadFromStream, which builds the JsonReader and calls this ReadFromJson override.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using SeldaRel.Helpers;
using SeldaRel.Services;

namespace SeldaRel.Models
{
    public class VideoDataList<T> : JsonResponseData where T : VideoData
    {
        public List<T> Videos = new List<T>();

        public override void ReadFromJson(JsonReader response)
        {
            // The key lookup is case-sensitive, so a top-level "items" key would not match.
            JToken jsonArray = response.ValueAsJArray("Items");
            foreach (JToken token in jsonArray)
            {
                this.ReadFromJsonToken(token);
            }
        }

        private void ReadFromJsonToken(JToken token)
        {
            T video = (T)Activator.CreateInstance(typeof(T));
            video.ReadFromJsonToken(token);
            this.Videos.Add(video);
        }
    }
}
