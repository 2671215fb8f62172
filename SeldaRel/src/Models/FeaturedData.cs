using Newtonsoft.Json.Linq;

namespace SeldaRel.Models
{
    /// <summary>
    /// Class to wrap featured data
    /// </summary>
    public class FeaturedData : BaseVideoData
    {
        /// <summary>
        /// Image URL of the featured video
        /// </summary>
        public string ImageUrl { get; private set; }
        /// <summary>
        /// Image URL of the featured video at a 2x resolution 
        /// </summary>
        public string ImageURL2x { get; private set; }
        /// <summary>
        /// URL of where the featured video leads the navigation to
        /// </summary>
        public string LinkRef { get; private set; }
        /// <summary>
        /// VideoType of the link. ex. Show, Episode, Clip
        /// </summary>
        public VideoType LinkType { get; private set; }
        /// <summary>
        /// Flag used to display if the stacked video is a carousel (contains multiple videos)
        /// </summary>
        public bool IsCarousel { get; private set; }
        /// <summary>
        /// Title of the featured video
        /// </summary>
        public string Title { get; private set; }
        /// <summary>
        /// Subtitle of the featured video
        /// </summary>
        public string Subtitle { get; private set; }
        /// <summary>
        /// Size of the featured video
        /// </summary>
        public FeatureSize Size { get; private set; }
        /// <summary>
        /// Large Tile Image URL of the featured video
        /// </summary>
        public string LargeTileImageUrl { get; private set; }
        /// <summary>
        /// Small Tile Image URL of the featured video
        /// </summary>
        public string SmallTileImageUrl { get; private set; }
        /// <summary>
        /// Long List Image URL of the featured video
        /// </summary>
        public string LongListImageUrl { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public FeaturedData() { }

        /// <summary>
        /// Overridden method used to read a base featured json token
        /// </summary>
        /// <param name="token">The token to read the featured data from </param>
        public override void ReadFromJsonToken(JToken token)
        {
            // Feature fields are nested under a "feature" key rather than sitting on the token
            // passed in.
            var tokenValue = TokenValueAsToken(token, "feature");
            ReadFromFeatureToken(tokenValue);
        }

        private void ReadFromFeatureToken(JToken token)
        {
            ImageUrl = TokenValueAsString(token, "imageURL");
            ImageURL2x = TokenValueAsString(token, "imageURL2x");
            LinkRef = TokenValueAsString(token, "linkRef");
            // The carousel flag is read from "isXboxCarousel", so the key is specific to this
            // console.
            IsCarousel = TokenValueAsBool(token, "isXboxCarousel"); ;
            Title = TokenValueAsString(token, "title");
            Subtitle = TokenValueAsString(token, "subtitle");
            LinkType = GetLinkType(token);
            Size = GetFeatureSize(token);

            LargeTileImageUrl = TokenValueAsString(token, "xbox_large_tile");
            SmallTileImageUrl = TokenValueAsString(token, "xbox_small_tile");
            LongListImageUrl = TokenValueAsString(token, "xbox_long_list");
        }

        /// <summary>
        /// Maps single-letter codes: "s" to Show, "e" to Episode, "c" to Clip, "h" to Hero. A
        /// missing or unknown code gives Undefined.
        /// </summary>
        private VideoType GetLinkType(JToken token)
        {
            var type = TokenValueAsString(token, "linkType");
            
            switch(type)
            {
                case "s":
                    return VideoType.Show;
                case "e" :
                    return VideoType.Episode;
                case "c":
                    return VideoType.Clip;
                case "h" :
                    return VideoType.Hero;
            }
            return VideoType.Undefined;
        }

        /// <summary>
        /// Maps "s" to Small, "l" to Large and "p" to Promotion. Any other code, including a
        /// missing one, gives Undefined.
        /// </summary>
        private FeatureSize GetFeatureSize(JToken token)
        {
            var size = TokenValueAsString(token, "size");

            switch (size)
            {
                case "s":
                    return FeatureSize.Small;
                case "l":
                    return FeatureSize.Large;
                case "p":
                    return FeatureSize.Promotion;
            }

            return FeatureSize.Undefined;
        }
    }
}
