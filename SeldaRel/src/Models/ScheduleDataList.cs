/*
 * Builds a list of schedule items from a JSON object whose "airings" array holds one entry per
 * item. Each entry is parsed by a new T and appended in array order.
 */
using System;
using System.Collections.Generic;
using SeldaRel.Helpers;
using SeldaRel.Services;
using Newtonsoft.Json.Linq;
using System.IO;

namespace SeldaRel.Models
{
    public class ScheduleDataList<T> : JsonResponseData where T : ScheduleData
    {
        public List<T> ScheduleItems = new List<T>();

        #region JsonResponseData Overrides

        public override void ReadFromStream(Stream stream)
        {
            if (null != stream)
            {
                // JsonHelper sets the stream's Position to 0 before reading, so a stream that
                // cannot seek throws here.
                var jsonToken = JsonHelper.CreateJsonObject(stream);
                ReadFromJson(jsonToken);
            }
        }

        public override void ReadFromJson(JToken token)
        {
            JArray jsonArray = TokenValueAsJArray(token, "airings");
            foreach (JToken itemToken in jsonArray)
            {
                this.ReadFromJsonToken(itemToken);
            }
        }

        #endregion

        #region Private Helpers

        private void ReadFromJsonToken(JToken token)
        {
            // Activator needs a public parameterless constructor on T, which the generic
            // constraint does not enforce. A T without one throws at run time.
            T schedule = (T)Activator.CreateInstance(typeof(T));
            schedule.ReadFromJsonToken(token);
            ScheduleItems.Add(schedule);
        }

        #endregion
    }
}
