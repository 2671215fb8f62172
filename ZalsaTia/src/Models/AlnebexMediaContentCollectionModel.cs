/*
 * Holds a list of media content models along with one current model, both freely settable.
 */
namespace ZalsaTia.Models {
    using System.Collections.Generic;
    using Microsoft.Xbox.Samples.Video.Models;
    public class AlnebexMediaContentCollectionModel : CoreModel {
        public MediaContentModel CurrentMediaContentModel { get; set; }
        public List<MediaContentModel> MediaContentModels { get; set; }
    }
}
