/*
 * Resolves a deep-link id and type to a single media model by asking the media data provider for a
 * show or a video. The call is asynchronous: the provider reports back through a lambda that
 * forwards to HandleResult, carrying the original id and both callbacks. HandleResult accepts a
 * result only when the first model really carries the requested id. Failures found in this class
 * are reported by calling actionOnException with null.
 */
using System;
using ZalsaTia.Models;
using ZalsaTia.Models.Show;
using ZalsaTia.Models.Video;
using ZalsaTia.Services.Interfaces;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;

namespace ZalsaTia.Services
{
    public abstract class AlnebexProgramDataProvider : IProgramDataProvider
    {
        public void GetDeepLinkedProgram(string id, string type, Action<MediaContentModel> callback, Action<Exception> actionOnException)
        {
            // A missing id or type fails at once, before any provider is resolved.
            if(string.IsNullOrEmpty(id) || string.IsNullOrEmpty(type))
            {
                actionOnException(null);
                return;
            }
            IAlnebexMediaDataProvider provider = IoC.Get<IAlnebexMediaDataProvider>();
            if(type == AlnebexDeepLinkLaunchService.TYPE_SHOW)
            {
                provider.GetShowById(id, mediaCollection => HandleResult(id, mediaCollection, callback, actionOnException), actionOnException);
            }
            else if(type == AlnebexDeepLinkLaunchService.TYPE_VIDEO)
            {
                provider.GetVideoByTitleId(id, mediaCollection => HandleResult(id, mediaCollection, callback, actionOnException), actionOnException);
            }
        }

        private void HandleResult(string id, MediaModelCollection mediaCollection, Action<MediaContentModel> callback, Action<Exception> actionOnException)
        {
            // A null or empty collection counts as not found.
            if(mediaCollection == null || mediaCollection.MediaModels.Count == 0)
            {
                actionOnException(null);
                return;
            }
            MediaContentModel firstModel = mediaCollection.MediaModels[0];
            AlnebexVideoModel video = firstModel as AlnebexVideoModel;
            AlnebexShowModel show = firstModel as AlnebexShowModel;
            // Only the first model is checked: a video must match on PlatformId and a show on Id.
            // For example, a request for "123" answered by a show whose Id is "456" is reported as
            // a failure.
            if((video != null && id == video.PlatformId) || (show != null && id == show.Id))
            {
                callback(mediaCollection.MediaModels[0]);
                return;
            }
            actionOnException(null);
        }
    }
}
