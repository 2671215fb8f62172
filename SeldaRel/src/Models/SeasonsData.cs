/*
 * Collects season labels from a JSON stream by appending the JToken.ToString text of each element
 * of the "season" array; for a JSON string this is the bare value without quotes. A null stream
 * leaves SeasonItems unchanged.
 */
using System.Collections.Generic;
using System.IO;
using SeldaRel.Helpers;
using Newtonsoft.Json.Linq;

namespace SeldaRel.Models
{
	public class SeasonsData : Services.JsonResponseData
	{
		public List<string> SeasonItems = new List<string>();

		public override void ReadFromStream(Stream stream)
		{
			if (stream != null)
			{
				JToken seasonResponse = JsonHelper.CreateJsonObject(stream);
				ReadFromJson(seasonResponse);
			}
		}

		public override void ReadFromJson(JToken token)
		{
			JArray seasonsArray = this.TokenValueAsJArray(token, "season");
			foreach (JToken seasonToken in seasonsArray)
			{
				this.SeasonItems.Add(seasonToken.ToString());
			}
		}
	}
}
