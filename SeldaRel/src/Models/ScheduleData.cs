/*
 * Maps one schedule entry from JSON to typed properties, converting the airing time and the rating
 * on the way.
 */
using System;
using SeldaRel.Helpers;
using Newtonsoft.Json.Linq;

namespace SeldaRel.Models
{
	public class ScheduleData : Services.JsonResponseData
	{
		public DateTime AiringDateTime { get; private set; }
		public string Description { get; private set; }
		public int Duration { get; private set; }
		public string ProgramId { get; private set; }
		public string Rating { get; private set; }
		public string ShowId { get; private set; }
		public string Title { get; private set; }

		public override void ReadFromJsonToken(JToken token)
		{
			// An empty or missing airingDateTime yields default(DateTime); otherwise the
			// offset-bearing text is converted to local time.
			this.AiringDateTime = DataHelper.ConvertToDateTime(TokenValueAsString(token, "airingDateTime"));
			this.Description = TokenValueAsString(token, "description");
			this.Duration = TokenValueAsInt(token, "duration");
			this.ProgramId = TokenValueAsString(token, "programID");
			// Only the rating's first word is kept, e.g. "TV-14 D L" becomes "TV-14"; a null or
			// empty rating stays null.
			this.Rating = DataHelper.GetRating(TokenValueAsString(token, "rating"));
			this.ShowId = TokenValueAsString(token, "showID");
			this.Title = TokenValueAsString(token, "title");
		}
	}
}
