/*
 * Media content model for a bookmark, adding a content id, a last-visited time and episode details
 * such as show name, season, number, dates and duration to the base model's overridden members.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SeldaRel;
using Microsoft.Xbox.Samples.Video.Models;

namespace ZalsaTia.Models.Bookmark
{
    public class AlnebexBookmarkModel : MediaContentModel 
    {
        public string ContentId { get; set; }
        public DateTime LastVisited { get; set; }
        /// <summary>
        /// Members marked XmlIgnore are neither written nor read by XmlSerializer, so a bookmark
        /// restored from XML has them at their defaults: false, 0 or null.
        /// </summary>
        [XmlIgnore]
        public override bool HighDef { get; set; }
        [XmlIgnore]
        public Microsoft.Xbox.Samples.Video.Models.ContentRatingType ContentRatingType { get; set; }
        [XmlIgnore]
        public int ParentalRating { get; set; }
        [XmlIgnore]
        public int ParentalRatingSystem { get; set; }
        [XmlIgnore]
        public override double StarRating { get; set; }
        [XmlIgnore]
        public override Uri Thumbnail { get; set; }
        /// <summary>
        /// Title and the overrides below carry no XmlIgnore, so XmlSerializer includes them; among
        /// the overrides, only HighDef, StarRating and Thumbnail are excluded.
        /// </summary>
        public override string Title { get; set; }
        public string TitleId { get; set; }
        public string Subtitle { get; set; }
        public string NetworkType { get; set; }
        public Uri SmallThumbnail { get; set; }
        public DateTime AvailableDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public int Number { get; set; }
        public int SeasonNumber { get; set; }
        public VideoType MediaType { get; set; }
        public TimeSpan Duration { get; set; }
        public string ShowName { get; set; }
        public override string Id { get; set; }
        public override string Description { get; set; }
        public override bool HasSubtitles { get; set; }
        public override string Language { get; set; }
        public override Uri PosterArt { get; set; }
        public override Uri PublisherLogo { get; set; }
        public override string PublisherName { get; set; }
        public override int ReleaseYear { get; set; }
        public override List<CastAndCrewmemberModel> CastAndCrew { get; set; }
        public override List<CategoryModel> Categories { get; set; }
        public override string MediaAssetId { get; set; }
    }
}
