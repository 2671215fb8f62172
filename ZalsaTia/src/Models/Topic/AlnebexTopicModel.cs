/*
 * Adapts a TopicData record to the MediaContentModel shape so a topic can sit in media lists. Only
 * the Title and Thumbnail getters and TopicVideoData read from the wrapped topic. Every other
 * override, and every setter, throws NotImplementedException, so callers may touch only those
 * three members.
 */
using SeldaRel.Models;
using ZalsaTia.Helpers;
using Microsoft.Xbox.Samples.Video.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalsaTia.Models.Topic
{
    public class AlnebexTopicModel : MediaContentModel
    {
        /// <summary>
        /// Stored without a null check, so a null topic surfaces as a NullReferenceException on the
        /// first supported read.
        /// </summary>
        private TopicData _topic;
        public AlnebexTopicModel(TopicData topic)
        {
            _topic = topic;
        }

        #region MediaContentModel variables

        public override string Id { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public override double StarRating { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public override string Description { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public override bool HasSubtitles { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public override bool HighDef { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public override string Language { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public override Uri Thumbnail
        {
            // A null or empty ThumbnailImageURL yields the relative missing-image placeholder
            // rather than null, because the fallback flag defaults to true.
            get { return AlnebexMediaHelper.GetImageUri(_topic.ThumbnailImageURL); }
            set {  throw new NotImplementedException(); }
        }

        public override Uri PosterArt { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public override Uri PublisherLogo { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public override string PublisherName { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public override int ReleaseYear { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public override string Title { get { return _topic.Title; } set { throw new NotImplementedException(); } }

        public override List<Microsoft.Xbox.Samples.Video.Models.CastAndCrewmemberModel> CastAndCrew { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public override List<Microsoft.Xbox.Samples.Video.Models.CategoryModel> Categories { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public override string MediaAssetId { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        #endregion

        public List<TopicVideoData> TopicVideoData
        {
            // ToList builds a new list on each read, so changes to the returned list do not reach
            // the topic's Videos.
            get { return _topic.Videos.ToList<TopicVideoData>(); }
        }
    }
}
