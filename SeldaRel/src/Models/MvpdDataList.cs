/*
 * Builds a list of provider entries from a JSON stream. The stream is parsed and the
 * "mvpdWhitelist" array is read; each element becomes a new T, created through its parameterless
 * constructor, which reads itself and is appended in order. A null stream leaves Mvpds unchanged.
 */
using System.Collections.Generic;
using System.IO;
using SeldaRel.Helpers;
using Newtonsoft.Json.Linq;

namespace SeldaRel.Models
{
	public class MvpdDataList<T> : Services.JsonResponseData where T : MvpdData
	{
		public List<T> Mvpds = new List<T>();

		public override void ReadFromStream(Stream stream)
		{
			if (stream != null)
			{
				JToken mvpdResponse = JsonHelper.CreateJsonObject(stream);
				ReadFromJson(mvpdResponse);
			}
		}

		public override void ReadFromJson(JToken token)
		{
			JArray jsonContentArray = TokenValueAsJArray(token, "mvpdWhitelist");
			foreach (JToken jsonToken in jsonContentArray)
			{
				ReadFromJsonToken(jsonToken);
			}
		}

		private void ReadFromJsonToken(JToken token)
		{
			var mvpdData = (T)System.Activator.CreateInstance(typeof(T));
			mvpdData.ReadFromJsonToken(token);
			this.Mvpds.Add(mvpdData);
		}
	}
}
