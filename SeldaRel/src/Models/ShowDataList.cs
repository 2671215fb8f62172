/*
 * Parses a response whose root is a JSON array and turns each element into a T added to Shows.
 * Unlike the other list types, it overrides only ReadFromStream.
 */
using System;
using System.Collections.Generic;
using SeldaRel.Helpers;
using SeldaRel.Services;
using Newtonsoft.Json.Linq;
using System.IO;

namespace SeldaRel.Models
{
    public class ShowDataList<T> : JsonResponseData where T : ShowData
    {
        public List<T> Shows = new List<T>();

        public override void ReadFromStream(Stream stream)
        {
            if (null != stream)
            {
                // The stream is rewound and must hold an array at the top level; a JSON object
                // here makes the parse throw.
                JArray jsonArray = JsonHelper.CreateJArray(stream);
                foreach (JToken token in jsonArray)
                {
                    ReadFromJsonToken(token);
                }
            }
        }

        private void ReadFromJsonToken(JToken token)
        {
            T show = (T)Activator.CreateInstance(typeof(T));
            show.ReadFromJsonToken(token);
            Shows.Add(show);
        }
    }
}
