/*
 * Reads a search response. MaxSearchResults comes from hits.found, the total the response reports,
 * independent of how many entries hits.hit carries. Each of those entries becomes a new T, which
 * reads itself and joins SearchList.
 */
using System.Collections.Generic;
using SeldaRel.Helpers;
using Newtonsoft.Json.Linq;

namespace SeldaRel.Models
{
	public class SearchDataList<T> : Services.JsonResponseData where T : SearchData
	{
		public List<T> SearchList = new List<T>();
		public int MaxSearchResults { get; private set; }

		public override void ReadFromJson(JsonReader response)
		{
			var hits = response.ValueAsJObject("hits");
			MaxSearchResults = TokenValueAsInt(hits, "found");
			var jsonContentArray = TokenValueAsToken(hits, "hit");
			foreach (JToken jsonToken in jsonContentArray)
			{
				ReadFromJsonToken(jsonToken);
			}
		}

		private void ReadFromJsonToken(JToken token)
		{
			var item = (T)System.Activator.CreateInstance(typeof(T));
			item.ReadFromJsonToken(token);
			this.SearchList.Add(item);
		}
	}
}
