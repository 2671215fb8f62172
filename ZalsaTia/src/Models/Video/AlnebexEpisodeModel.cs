/*
 * Base class for the app's episode models. It holds the parental rating values, declares the
 * read-only metadata each subclass must supply, and gives fixed defaults for the rest. Subclasses
 * call SetParentalRating, usually from their constructor, to turn a record's rating text into the
 * numeric rating system and rating that the parental rating properties store.
 */
namespace ZalsaTia.Models.Video
{
	using Microsoft.Xbox.Samples.Video.Models;
	using System;
	using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
	using SeldaRel;
	using ZalsaTia.Models.Utils;

	public abstract class AlnebexEpisodeModel : EpisodeModel
	{
		/// <summary>
		/// Plain stored values: both stay 0 until SetParentalRating runs or a caller sets them
		/// directly.
		/// </summary>
		public override int ParentalRating { get; set; }
		public override int ParentalRatingSystem { get; set; }


		public virtual DateTime ExpirationDate
		{
			get
			{
				// Returns year 1, January 1, the same value as DateTime.MinValue, unless a
				// subclass overrides it; the topic model does not override it.
				return new DateTime(1, 1, 1);
			}
		}

		/// <summary>
		/// These read-only members have no setter here, so each concrete subclass decides where the
		/// value comes from, whether from its record or as a constant.
		/// </summary>
		public abstract DateTime AirDate { get; }

		public abstract string ContentRating { get; }

		public abstract bool IsBehindWall { get; }

		public abstract bool IsCloseCaption { get; }

		public abstract string CuePoints { get; }

		public abstract string ProgramId { get; }

		public abstract bool IsLongForm { get; }

		public abstract string MediaType { get; }

		public abstract FastFollowType IsFastFollow { get; }

		public abstract string SiteUrl { get; }

		/// <summary>
		/// Gets or sets the advertising id.
		/// </summary>
		/// <value>The advertising id.</value>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Use of virtual properties in property constructor overridden by children.")]
		public override string AdvertisingId
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public override decimal PurchasePrice
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public override decimal RentalPrice
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public override PurchasingContentType PurchasingContentType
		{
			get
			{
				// property is ignored by the app
                return PurchasingContentType.FullEpisode;
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public override double StarRating
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public override bool HasSubtitles
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public override bool HighDef
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public override string Language
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public override Uri PosterArt
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public override Uri PublisherLogo
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public override string PublisherName
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public override int ReleaseYear
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public override List<CastAndCrewmemberModel> CastAndCrew
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public override List<CategoryModel> Categories
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// The networks property is a network is a metavar embedded in the ID, which we need to report in
		/// GetClientMetaData. There isn't actually Network metadata from the service.
		/// </summary>
		public virtual string Network
		{
			get
			{
				// Returns null unless a subclass overrides it; the topic model does not override
				// it.
				return null;
			}

		}

		/// <summary>
		/// Protected so that only subclasses can call it, and they pass in the record they wrap.
		/// The parental control service in this program treats a rating of -1 as unrated and
		/// returns ContentRating.Unrated for it.
		/// </summary>
		protected void SetParentalRating(SeldaRel.Models.BaseVideoData videoData)
		{
			int parentalRatingSystem = -1;
			int parentalRating = -1;
			// Because the two outputs are out parameters, the parser must assign both before it
			// returns normally. The -1 starting values therefore only satisfy the compiler and
			// never reach the properties. If the parser throws, neither property changes.
			ParentalRatingUtils.ParseParentalRating(videoData.Rating, out parentalRatingSystem, out parentalRating);
			// Both properties are written together from a single parse, so the rating system and
			// the rating always come from the same rating string.
			this.ParentalRatingSystem = parentalRatingSystem;
			this.ParentalRating = parentalRating;
		}
	}
}
