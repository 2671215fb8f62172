/*
 * Presents one topic video record as an episode model. The constructor keeps the record and parses
 * its rating string once into the inherited parental rating fields. Most getters read the stored
 * record on every access, while the episode-only fields get fixed values. A topic has no series or
 * season, so the parent topic name fills the series slot and the episode and season numbers are 0.
 */
namespace ZalsaTia.Models.Topic
{
	using System;

	using Microsoft.Xbox.Samples.Video.Models;
	using SeldaRel;
	using System.Diagnostics.CodeAnalysis;
	using ZalsaTia.Models.Video;
    using ZalsaTia.Helpers;

	public class AlnebexTopicVideoModel : AlnebexEpisodeModel
	{
        /// <summary>
        /// The wrapped record that nearly every getter reads through. VideoThumbnailData and the
        /// fixed-value members are the only ones that do not use it.
        /// </summary>
        private SeldaRel.Models.TopicVideoData _video;

        public AlnebexTopicVideoModel(SeldaRel.Models.TopicVideoData video)
        {
            _video = video;
            // Parses the rating now, so ParentalRating and ParentalRatingSystem keep the values
            // from construction time. ContentRating reads the record's current string each time. A
            // null record fails here, because the base method reads its Rating.
            this.SetParentalRating(this._video);
        }

		#region AlnebexEpisodeModel implementation

        // MetaVars exposed specifically for Episodes metadata report. 
		public override int Number
		{
			get
			{
				// Topic videos have no episode number, so every instance reports 0.
				return 0;
			}

			set
			{
				throw new NotImplementedException();
			}
		}

        public override string SeriesName
        {
            get
            {
                // The parent topic fills the series slot, so Id, Title and SeriesName all come
                // from the same record.
                return this.ParentTopicName;
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public override int SeasonNumber
        {
            get
            {
                return 0;
            }

            set
            {
                throw new NotImplementedException();
            }
        }

		public override TimeSpan  Duration 
		{ 
			get 
			{
				// The record's duration is read as milliseconds; for example, 90000 becomes a
				// TimeSpan of 1 minute 30 seconds.
				return TimeSpan.FromMilliseconds(this._video.Duration);
			}
			set 
			{
				throw new NotImplementedException();
			}	
		}

		public override Uri Video
		{
			get
			{
				return this._video.VideoUri;
			}

			set
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// The only member with a working setter. Its value lives on this object, not in the
		/// record, and starts as null.
		/// </summary>
		public override ThumbnailData VideoThumbnailData
		{
			get;
			set;
		}

		/// <summary>
		/// The ID is the title id of the video.
		/// </summary>
		public override string Id
		{
			get
			{
				// Id and TitleId always return the same value.
				return this.TitleId;
			}

			set
			{
				throw new NotImplementedException();
			}
		}

		public override string Description
		{
			get
			{
				return this._video.Description;
			}

			set
			{
				throw new NotImplementedException();
			}
		}

		public override Uri Thumbnail
		{
			get
			{
				// The Uri is built anew from the record's thumbnail URL on every read.
				return AlnebexMediaHelper.GetImageUri(_video.ThumbnailUrl, true);
			}

			set
			{
				throw new NotImplementedException();
			}
		}

		public override string Title
		{
			get
			{
				return this._video.Title;
			}

			set
			{
				throw new NotImplementedException();
			}
		}

        public string TitleId
        {
            get
            {
                return this._video.TitleId;
            }
        }

		/// <summary>
		/// Media asset id built from the web site's episode address and the <see cref="Id"/>.
		/// </summary>
		public override string MediaAssetId
		{
			get
			{
                // The invariant culture inserts the title id unchanged after the fixed prefix; for
                // example, an Id of "T42" gives the prefix followed by "T42".
                return String.Format(global::System.Globalization.CultureInfo.InvariantCulture, "http://media.example/en-US/TVEpisodes/{0}", this.Id);
			}
			
			set
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// This a custom property that drives the view you see in Episode
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "VideoType. Follows design.")]
		public SeldaRel.VideoType VideoType { get { return VideoType.TopicVideo; } }

        public string ParentTopicName
        {
            get
            {
                return this._video.ParentTopicName;
            }
        }

        public override DateTime AirDate
        {
            get 
            {
                return this._video.OriginalAirDate;
            }
        }

        public override string ContentRating
        {
            get 
            {
                // This is the raw rating string, the same text the constructor parsed into the
                // numeric parental fields.
                return this._video.Rating; 
            }
        }

        /// <summary>
        /// This flag and the ones below are the same for every topic video: not behind a wall, no
        /// closed captions, no cue points, short form, media type "Topic" and fast-follow type
        /// Shortform.
        /// </summary>
        public override bool IsBehindWall
        {
            get 
            {
                return false;
            }
        }

        public override bool IsCloseCaption
        {
            get 
            {
                return false;
            }
        }

        public override string CuePoints
        {
            get 
            { 
                return null; 
            }
        }

        public override bool IsLongForm
        {
            get 
            {
                return false;
            }
        }

        public override string MediaType
        {
            get 
            {
                return "Topic";
            }
        }

        public override FastFollowType IsFastFollow
        {
            get 
            {
                return FastFollowType.Shortform;
            }
        }

        public override string SiteUrl
        {
            get 
            {
                return this._video.SiteUrl;
            }
        }

        public override string ProgramId
        {
            get 
            {
                return this._video.ProgramId;
            }
        }

		#endregion
    }
}
