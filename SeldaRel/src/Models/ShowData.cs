/*
 * Holds the display data for one show, filled either from a JSON token or from a search result.
 * ReadFromJsonToken copies each string property by name and turns showPosition into DisplayIndex;
 * ReadFromSearchData maps the subset of fields a search hit carries.
 */
using Newtonsoft.Json.Linq;

namespace SeldaRel.Models
{
	public class ShowData : Services.JsonResponseData
	{
		/// <summary>
		/// The default display index value to indicate
		/// that a show doesn't have a position.
		/// This value will be greater than any valid
		/// numeric display index.
		/// </summary>
		public const int DefaultDisplayIndex = 1000000;

		public string ClipFeedUrl { get; private set; }
		public string DetailDescription { get; private set; }
		public string DetailImageUrl { get; private set; }
		public string DetailTitle { get; private set; }
		public string EpisodeFeedUrl { get; private set; }
		public string FeedSeasonField { get; private set; }
		public string GridImageUrl { get; private set; }
		public string GridTitle { get; private set; }
		public string LastUpdated { get; private set; }
		public string Network { get; private set; }
		public string SeasonSortType { get; private set; }
		public string ShowID { get; private set; }
		public string TuneInInfo { get; private set; }
		public int DisplayIndex { get; private set; }
		public string BackgroundImageUrl { get; private set; }

		public override void ReadFromJsonToken(JToken token)
		{
			ClipFeedUrl = TokenValueAsString(token, "clipFeedURL");
			DetailDescription = TokenValueAsString(token, "detailDescription");
			DetailImageUrl = TokenValueAsString(token, "detailImageURL");
			DetailTitle = TokenValueAsString(token, "detailTitle");
			EpisodeFeedUrl = TokenValueAsString(token, "episodeFeedURL");
			FeedSeasonField = TokenValueAsString(token, "feedSeasonField");
			GridImageUrl = TokenValueAsString(token, "gridImageURL");
			GridTitle = TokenValueAsString(token, "gridTitle");
			LastUpdated = TokenValueAsString(token, "lastUpdated");
			Network = TokenValueAsString(token, "network");
			SeasonSortType = TokenValueAsString(token, "seasonSortType");
			ShowID = TokenValueAsString(token, "showID");
			TuneInInfo = TokenValueAsString(token, "tuneInInfo");
			// showPosition arrives as a string: "3" gives 3, while a missing, empty or non-integer
			// value gives DefaultDisplayIndex, so such shows sort after every numbered one.
			string displayIndex = TokenValueAsString(token, "showPosition");
			int displayPosition;
			if (!int.TryParse(displayIndex, out displayPosition))
			{
				displayPosition = DefaultDisplayIndex;
			}
			this.DisplayIndex = displayPosition;
			this.BackgroundImageUrl = TokenValueAsString(token, "xboxBackgroundImgURL");
		}

		/// <summary>
		/// Fields not assigned here, such as the feed URLs, LastUpdated and DisplayIndex, keep
		/// their current values; on a fresh instance DisplayIndex is therefore 0, not
		/// DefaultDisplayIndex.
		/// </summary>
		public void ReadFromSearchData(SearchData searchData)
		{
            DetailDescription = searchData.Description;
            // The search result's ThumbnailUrl serves as the detail image, and its Title fills
            // DetailTitle, GridTitle and ShowID alike.
            DetailImageUrl = searchData.ThumbnailUrl;
            DetailTitle = searchData.Title;
            GridImageUrl = searchData.GridImageUrl;
            GridTitle = searchData.Title;
            Network = searchData.Network;
            ShowID = searchData.Title;
            TuneInInfo = searchData.TuneInInfo;
	        BackgroundImageUrl = searchData.BackgroundImageUrl;
		}
	}
}
