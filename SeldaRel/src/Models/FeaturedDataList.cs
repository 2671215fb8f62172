/*
 * Fills FeaturedItems from the "features" array of a response. Each array element gets a new T,
 * created through its public parameterless constructor, which reads its own fields and is appended
 * in array order.
 */
using System.Collections.Generic;
using SeldaRel.Helpers;
using Newtonsoft.Json.Linq;

namespace SeldaRel.Models
{
	public class FeaturedDataList<T> : Services.JsonResponseData where T : FeaturedData
	{
		public List<T> FeaturedItems = new List<T>();

		public override void ReadFromJson(JsonReader response)
		{
			JArray jsonContentArray = response.ValueAsJArray("features");
			foreach (JToken jsonToken in jsonContentArray)
			{
				ReadFromJsonToken(jsonToken);
			}
		}

		private void ReadFromJsonToken(JToken token)
		{
			T feature = (T)System.Activator.CreateInstance(typeof(T));
			feature.ReadFromJsonToken(token);
			FeaturedItems.Add(feature);
		}

	}
}
