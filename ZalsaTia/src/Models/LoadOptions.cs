/*
 * Holds the feed id, the chosen sort and filter items, and extra string parameters for a data
 * load.
 */
using System.Collections.Generic;

namespace ZalsaTia.Models
{
    public class LoadOptions
    {
        public string FeedId { get; set; }
        public LabelValueItem Sort { get; set; }
        public LabelValueItem Filter { get; set; }
        public Dictionary<string, string> OptionalParameters { get; set; }
    }
}
