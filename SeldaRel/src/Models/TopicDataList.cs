/*
 * Reads topics from a JSON object's "items" array. TopicDataList creates each TopicData by
 * reflection. Each TopicData fills its text fields and then builds a TopicVideoData for every
 * entry of its "videos" array, tagging each video with the topic's title.
 */
using System.Collections.Generic;
using SeldaRel.Helpers;
using SeldaRel.Services;
using Newtonsoft.Json.Linq;
using System.IO;

namespace SeldaRel.Models
{
    public class TopicDataList<T> : JsonResponseData where T : TopicData
    {
        public List<T> Topics = new List<T>();

        #region JsonResponseData Overrides

        public override void ReadFromStream(Stream stream)
        {
            if (null != stream)
            {
                var jsonToken = JsonHelper.CreateJsonObject(stream);
                ReadFromJson(jsonToken);
            }
        }

        public override void ReadFromJson(JToken token)
        {
            // get the items
            var jsonArray = TokenValueAsJArray(token, "items");
            foreach (JToken itemToken in jsonArray)
            {
                ReadFromJsonToken(itemToken);
            }
        }

        #endregion

        #region Private Helpers

        private void ReadFromJsonToken(JToken token)
        {
            // T needs a public parameterless constructor, or this call throws at run time.
            T topic = (T)System.Activator.CreateInstance(typeof(T));
            topic.ReadFromJsonToken(token);
            Topics.Add(topic);
        }

        #endregion
    }

    public class TopicData : JsonResponseData
    {
        #region Properties

        public string Description { get; private set; }
        public string DetailImageURL { get; private set; }
        public string ThumbnailImageURL { get; private set; }
        public string Title { get; private set; }
        /// <summary>
        /// The getter returns the backing list itself, so the lack of a setter does not stop
        /// callers from adding to it.
        /// </summary>
        public IList<TopicVideoData> Videos { get { return videos; } }

        #endregion

        #region Overrides

        public override void ReadFromJsonToken(JToken token)
        {
            Description = TokenValueAsString(token, "description");
            DetailImageURL = TokenValueAsString(token, "detailImageURL");
            ThumbnailImageURL = TokenValueAsString(token, "thumbnailImageURL");
            // Title must be set before the videos are read, because each video copies the current
            // Title as its parent name.
            Title = TokenValueAsString(token, "title");
            GetTopicVideos(token);
        }

        #endregion

        #region Private Helpers

        // Methods

        private void GetTopicVideos(JToken token)
        {
            // get the list of episodes
            JArray jsonArray = TokenValueAsJArray(token, "videos");

            // build the episode entries
            TopicVideoData episode;
            // Videos are appended to the existing list, so reading the same topic twice doubles
            // its entries.
            foreach (JToken episodeToken in jsonArray)
            {
                episode = new TopicVideoData(Title);
                episode.ReadFromJsonToken(episodeToken);
                videos.Add(episode);
            }
        }

        // private data members

        private IList<TopicVideoData> videos = new List<TopicVideoData>();

        #endregion
    }
}
