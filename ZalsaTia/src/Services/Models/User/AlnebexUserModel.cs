/*
 * Holds one user's identity, settings and viewing lists, and converts them to and from JSON with
 * Json.NET. Serialize writes the whole object except members marked JsonIgnore. Deserialize parses
 * the text into a new instance and copies its members onto this one through UpdateFrom, so code
 * holding this object sees the loaded values. Every list field starts as an empty list, but the
 * setters accept any value.
 */
namespace ZalsaTia.Services.Models.User
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using ZalsaTia.Models.Bookmark;

    using Microsoft.Xbox.Samples.Video.Models;

    using Newtonsoft.Json;

    /// <summary>
    /// Per-user settings and viewing state, serialized to and from JSON.
    /// </summary>
    public class AlnebexUserModel : CoreModel
    {
        private List<AlnebexBookmarkModel> programBookmarks = new List<AlnebexBookmarkModel>();

        private List<AlnebexBookmarkModel> historyBookmarks = new List<AlnebexBookmarkModel>();

        private List<ZalsaTia.Models.User.AlnebexProgressModel> progressList = new List<ZalsaTia.Models.User.AlnebexProgressModel>();

        private List<int> completedList = new List<int>();

        private List<string> searchHistoryList = new List<string>();

        public int Id { get; set; }

        public long Xuid { get; set; }

        /// <summary>
        /// XmlIgnore only affects XML serialization; Json.NET still writes GamerTag.
        /// </summary>
        [XmlIgnore]
        public string GamerTag { get; set; }

        public string ClosedCaptionLanguage { get; set; }

        public bool SendUsageData { get; set; }

        public bool PromptedUserForUsageData { get; set; }

        public bool NotifiedPresenceSharing { get; set; }

        /// <summary>
        /// PlayerIndex is neither written to JSON nor copied by UpdateFrom, so Deserialize leaves
        /// its current value unchanged.
        /// </summary>
        [JsonIgnore]
        public int PlayerIndex { get; set; }

        /// <summary>
        /// The getter returns a fresh copy of the program bookmarks; values set here replace the
        /// program bookmarks.
        /// </summary>
        [JsonIgnore]
        public List<AlnebexBookmarkModel> Bookmarks
        {
            get
            {
                // The copy means adding to or removing from the returned list leaves
                // programBookmarks unchanged, though the bookmark objects themselves are shared.
                var bookmarks = new List<AlnebexBookmarkModel>();
                bookmarks.AddRange(this.programBookmarks);
                return bookmarks;
            }

            set
            {
                this.programBookmarks = value;
            }
        }

        /// <summary>
        /// ProgramBookmarks reads and writes the same field as Bookmarks; only this property
        /// reaches the JSON, because Bookmarks is ignored.
        /// </summary>
        public List<AlnebexBookmarkModel> ProgramBookmarks
        {
            get { return this.programBookmarks; }
            set { this.programBookmarks = value; }
        }

        public List<AlnebexBookmarkModel> HistoryBookmarks
        {
            get { return this.historyBookmarks; }
            set { this.historyBookmarks = value; }
        }

        public List<ZalsaTia.Models.User.AlnebexProgressModel> ProgressList
        {
            get { return this.progressList; }
            set { this.progressList = value; }
        }

        public List<int> CompletedList
        {
            get { return this.completedList; }
            set { this.completedList = value; }
        }

        public List<string> SearchHistoryList
        {
            get { return this.searchHistoryList; }
            set { this.searchHistoryList = value; }
        }

        /// <summary>
        /// Copies settings and identity, and takes over the bookmarks, progress, completed and
        /// search history lists.
        /// </summary>
        public virtual void UpdateFrom(AlnebexUserModel userModel)
        {
            this.Id = userModel.Id;
            this.Xuid = userModel.Xuid;
            this.GamerTag = userModel.GamerTag;
            this.ClosedCaptionLanguage = userModel.ClosedCaptionLanguage;
            this.SendUsageData = userModel.SendUsageData;
            this.PromptedUserForUsageData = userModel.PromptedUserForUsageData;
            this.NotifiedPresenceSharing = userModel.NotifiedPresenceSharing;
            // These assignments copy list references, so afterwards both models share the same
            // list objects and a change through either shows in both.
            this.ProgramBookmarks = userModel.ProgramBookmarks;
            this.HistoryBookmarks = userModel.HistoryBookmarks;
            this.ProgressList = userModel.ProgressList;
            this.CompletedList = userModel.CompletedList;
            this.SearchHistoryList = userModel.SearchHistoryList;
        }

        public virtual string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }
 
        /// <summary>
        /// Loading from JSON therefore refreshes the fields and lists copied by UpdateFrom.
        /// </summary>
        public virtual void Deserialize(string content)
        {
            // Json.NET builds a temporary instance, running the field initializers, and fills it
            // from content before its values are copied onto this object.
            var userModel = (AlnebexUserModel)JsonConvert.DeserializeObject(content, typeof(AlnebexUserModel));
            this.UpdateFrom(userModel);
        }
    }
}
