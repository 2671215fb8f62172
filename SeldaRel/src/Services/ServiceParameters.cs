using System;
using System.Collections.Generic;
using System.Text;

namespace SeldaRel.Services
{
    /// <summary>
    /// Encapsulation of service call parameters.
    /// </summary>
    /// <remarks>
    /// String containing has all the parameters URL encoded.
    /// Use ToString() get the string.
    /// </remarks>
    public class ServiceParameters
    {
        /// <summary>
        /// An ordered list of parameters.
        /// </summary>
        public IList<KeyValuePair<string, string>> Parameters { get; private set; }

        /// <summary>
        /// Construct with a specific list of parameters.
        /// </summary>
        public ServiceParameters(IList<KeyValuePair<string, string>> parameters)
        {
            // The list is kept by reference, so Add writes into the caller's list. A null list
            // makes Add throw.
            Parameters = parameters;
        }

        /// <summary>
        /// Add a parameter
        /// </summary>
        public void Add(KeyValuePair<string, string> param)
        {
            Parameters.Add(param);
        }

        string queryString;

        /// <summary>
        /// The result is built on the first call and then cached. Parameters added after the first
        /// ToString call are not reflected in later calls.
        /// </summary>
        public override string ToString()
        {
            if (queryString == null)
            {
                queryString = BuildParameterQuery();
            }
            return queryString;
        }

        /// <summary>
        /// Gives null when there are no parameters, not an empty string. Pairs keep list order, and
        /// duplicate keys are all emitted.
        /// </summary>
        string BuildParameterQuery()
        {
            string queryString = null;

            if (Parameters != null && Parameters.Count > 0)
            {
                StringBuilder stringBuilder = new StringBuilder();

                //Use URL escaping to create the request string
                foreach (var param in Parameters)
                {
                    if (stringBuilder.Length > 0)
                        stringBuilder.Append('&');

                    // Uri.EscapeDataString throws on a null key.
                    stringBuilder.Append(Uri.EscapeDataString(param.Key));
                    stringBuilder.Append('=');
                    // A null or empty value still emits "key=", so the key is sent with an empty
                    // value. For example, [a="x y", b=null] becomes "a=x%20y&b=".
                    if (!string.IsNullOrEmpty(param.Value))
                    {
                        stringBuilder.Append(Uri.EscapeDataString(param.Value));
                    }
                }

                queryString = stringBuilder.ToString();
            }
            return queryString;
        }
    }

}
