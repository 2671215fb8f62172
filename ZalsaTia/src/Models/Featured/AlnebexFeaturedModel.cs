/*
 * Wraps a FeaturedData record as a MediaContentModel so a featured entry can be used where the
 * shared media models are expected. Every value is read from the record on each access: Id comes
 * from LinkRef, Title is read directly, and each image property is turned into a Uri by
 * AlnebexMediaHelper.GetImageUri. The record is set only in the constructor, and every setter
 * shown throws NotImplementedException, so the model is read-only.
 */
using System;
using System.Collections.Generic;
using SeldaRel;
using SeldaRel.Models;
using ZalsaTia.Helpers;
using Microsoft.Xbox.Samples.Video.Models;

namespace ZalsaTia.Models.Featured
{
    public class AlnebexFeaturedModel : MediaContentModel
    {
        /// <summary>
        /// Only stores the record; all reading happens later, in the getters.
        /// </summary>
        public AlnebexFeaturedModel(FeaturedData featuredData)
        {
            _featuredData = featuredData;
        }

        /// <summary>
        /// The record's LinkRef serves as identity, so two featured entries with the same link
        /// share an Id.
        /// </summary>
        public override string Id
        {
            get
            {
                return _featuredData.LinkRef;
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        /// <summary>
        /// StarRating, Description, HasSubtitles, HighDef, Language, PosterArt, PublisherLogo and
        /// PublisherName all throw NotImplementedException when read. Code holding this object as a
        /// MediaContentModel must not touch them.
        /// </summary>
        public override double StarRating
        {
            get
            {
                // not applicable
                throw new NotImplementedException();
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
                // not applicable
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
                // not applicable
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
                // not applicable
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
                // not applicable
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        /// <summary>
        /// Thumbnail reads the standard image URL field and LargeThumbnail reads ImageURL2x. Like
        /// every image property here, both pass true as the second argument of GetImageUri.
        /// </summary>
        public override Uri Thumbnail
        {
            get
            {
                return AlnebexMediaHelper.GetImageUri(_featuredData.ImageUrl, true);
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        /// <summary>
        /// Not an override, so it is reachable only through this type; its setter throws like the
        /// others.
        /// </summary>
        public Uri LargeThumbnail
        {
            get
            {
                return AlnebexMediaHelper.GetImageUri(_featuredData.ImageURL2x, true);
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
                // not applicable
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
                // not applicable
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
                // not applicable
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        /// <summary>
        /// ReleaseYear, CastAndCrew, Categories and MediaAssetId also throw when read, though they
        /// carry no "not applicable" note.
        /// </summary>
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
        public override string Title
        {
            get
            {
                return _featuredData.Title;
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
        public override string MediaAssetId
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
        /// The members from here on exist only on this type and are get-only. They expose the
        /// featured layout data: subtitle, link type, tile size, carousel flag and the extra tile
        /// and list images.
        /// </summary>
        public string Subtitle
        {
            get
            {
                return _featuredData.Subtitle;
            }
        }
        /// <summary>
        /// LinkType is exposed under the name VideoType, alongside Id, which also comes from the
        /// link.
        /// </summary>
        public VideoType VideoType
        {
            get
            {
                return _featuredData.LinkType;
            }
        }
        public FeatureSize Size {
            get
            {
                return _featuredData.Size;
            }
        }
        public bool IsCarousel
        {
            get
            {
                return _featuredData.IsCarousel;
            }
        }
        /// <summary>
        /// Each read calls GetImageUri again; nothing is cached here.
        /// </summary>
        public Uri LargeTileImage {
            get
            {
                return AlnebexMediaHelper.GetImageUri(_featuredData.LargeTileImageUrl, true);
            }
        }
        public Uri SmallTileImage
        {
            get
            {
                return AlnebexMediaHelper.GetImageUri(_featuredData.SmallTileImageUrl, true);
            }
        }
        public Uri LongListImage
        {
            get
            {
                return AlnebexMediaHelper.GetImageUri(_featuredData.LongListImageUrl, true);
            }
        }

        /// <summary>
        /// Set once in the constructor; everything the model exposes is derived from it.
        /// </summary>
        private FeaturedData _featuredData;

    }
}
