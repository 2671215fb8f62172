/*
 * Holds one provider entry read from JSON: its id, endpoint, logged-in image and a table of error
 * mappings. ReadFromJsonToken copies three string properties and then, when an
 * "adobePassErrorMappings" object is present, adds each of its properties as a name-to-string
 * entry.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace SeldaRel.Models
{
	public class MvpdData : Services.JsonResponseData
	{
		public const string DefaultAdobePassErrorKey = "Default Error"; 
		public string MvpdId { get; private set; }
		public string AdobePassEndPoint { get; private set; }
		public string LoggedInImage { get; private set; }

	    private Dictionary<string, string> adobePassErrorMappings = new Dictionary<string, string>();
		public Dictionary<string, string> AdobePassErrorMappings {
			get { return adobePassErrorMappings; }
		}

		public override void ReadFromJsonToken(JToken token)
		{
			this.MvpdId = TokenValueAsString(token, "mvpd");
			this.AdobePassEndPoint = TokenValueAsString(token, "adobePassEndPoint");
			this.LoggedInImage = TokenValueAsString(token, "loggedInImage");
		    JToken mappingsToken = TokenValueAsToken(token, "adobePassErrorMappings");
			if (mappingsToken != null)
			{
				// Iterating a JSON object yields its properties, so each errorToken is one name
				// and value pair.
				foreach (JProperty errorToken in mappingsToken)
				{
					adobePassErrorMappings.Add(errorToken.Name, (string)errorToken.Value);
				}
			}
		}
	}
}
