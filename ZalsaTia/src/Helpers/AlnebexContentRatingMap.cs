using System.Collections.Generic;
using Microsoft.Xbox.Samples.Video.Models;

namespace ZalsaTia.Helpers
{
    /// <summary>
    ///     Maintains a mapping of content rating strings to ratings for the US rating systems
    /// </summary>
    public class AlnebexContentRatingMap
    {
        private Dictionary<string, AlnebexContentRating> mapping;

        /// <summary>
        ///     Passes in the MPAA theater guidance with the appropriate ContentRating.Rating constant mapped
        /// </summary>
        /// <param name="rating">The rating parameter myst match ContentRating.Rating enum constants</param>
        /// <returns>new ContentRating</returns>
        protected AlnebexContentRating CreateMPAARating(int rating)
        {
            // All ratings here use system 0. The int is the level within the rating type, so MPAA
            // and USA levels are separate scales.
            return new AlnebexContentRating(ContentRatingType.MPAA, 0, rating);
        }

        /// <summary>
        ///     Passes in the US Television guidance with the appropriate ContentRating.Rating constant mapped
        /// </summary>
        /// <param name="rating">The rating parameter must match ContentRating.Rating enum constants</param>
        /// <returns>new ContentRating</returns>
        protected AlnebexContentRating CreateUSARating(int rating)
        {
            return new AlnebexContentRating(ContentRatingType.USA, 0, rating);
        }
       
        /// <summary>
        ///     Creates a mapping of guidance string rating and MPAA/USA guidance
        /// </summary>
        /// <returns>a mapping of guidance strings to ContentRating objects</returns>
        protected Dictionary<string, AlnebexContentRating> CreateXboxRatingMapping()
        {
            var map = new Dictionary<string, AlnebexContentRating>();

            // For MPAA ratings, see http://www.mpaa.org/resources/bca84c9a-974f-4e5e-9bdb-cc5632bad200.pdf
            map["R"] = CreateMPAARating(6); // 6 - item: unders '17 require accompaning parent/guardian
            map["NC-17"] = CreateMPAARating(7); // 7 - item: no one under '17
            map["TV-MA"] = CreateUSARating(12); // 12 MA - item: intended for adults, may be unsuitable for children under 17
            map["PG-13"] = CreateMPAARating(4); // 4  - item: parent/guardian emphasized
            map["TV-14"] = CreateUSARating(10); // 10 14 - item: may be inappropriate for children under 14
            map["PG"] = CreateMPAARating(3); // 3  - item: parental guidance suggested
            map["TV-PG"] = CreateUSARating(8); // 8  PG - item: parental guidance suggested
            // The level numbers are not evenly spaced: TV-Y7 is 2 and TV-Y7-FV is 4. A new rating
            // must use the level the ContentRating.Rating constants give.
            map["TV-Y7-FV"] = CreateUSARating(4); // 4  Y7 - item: may be more intense or combative than '-FV'
            map["TV-Y7"] = CreateUSARating(2); // 2  Y7 - item: may be inappropriate for children younger than 7
            map["G"] = CreateMPAARating(1); // 1  - item: all ages admitted
            map["TV-G"] = CreateUSARating(6); // 6  G - item: suitable for all ages
            map["TV-Y"] = CreateUSARating(0); // 0  Y - item: appropriate for all children

            return map;
        }

        /// <summary>
        ///     Retrieves the rating object for the specified guidance string.
        /// </summary>
        /// <param name="guidanceRating">a string index of the ratings guidance</param>
        /// <returns>A ContentRating object</returns>
        public AlnebexContentRating GetRating(string guidanceRating)
        {
            // The map is built once, on first use. Subclasses can override CreateXboxRatingMapping
            // to change it.
            if (this.mapping == null)
            {
                this.mapping = this.CreateXboxRatingMapping();
            }

            // The check comes after the map is built so that null and empty input return null;
            // Dictionary lookups would throw on a null key.
            if (string.IsNullOrEmpty(guidanceRating))
            {
                return null;
            }

            AlnebexContentRating rating = null;
            // Keys match exactly and are case-sensitive; an unknown label returns null.
            this.mapping.TryGetValue(guidanceRating, out rating);
            return rating;
        }
    }
}
