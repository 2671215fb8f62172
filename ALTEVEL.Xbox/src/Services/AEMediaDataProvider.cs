/*
 * Builds the request URLs for episode feeds, clip feeds and episode lookups by title id. Each one
 * starts from the TitleFeedUrl of the server settings resolved through IoC and adds a fixed path
 * and query with the URL-encoded argument.
 */
using ZalsaTia.Services;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services;
using System;
using System.Net;

namespace ALTEVEL.Xbox.Services
{
	public class AEMediaDataProvider : AlnebexMediaDataProvider
	{
		public override string GetEpisodeFeedUrl(string showName)
		{
			// Settings are resolved again on every call, not cached. TitleFeedUrl is joined
			// directly to the path with no separator added, so its value has to end with one.
			var serverSettings = IoC.Get<IServerSettings>();
			return string.Format("{0}episode/ae?show_name={1}&deviceId=xbox", serverSettings.TitleFeedUrl, HttpUtility.UrlEncode(showName));
		}

		public override string GetClipFeedUrl(string showName)
		{
			var serverSettings = IoC.Get<IServerSettings>();
			return string.Format("{0}clip/ae?show_name={1}&deviceId=xbox", serverSettings.TitleFeedUrl, HttpUtility.UrlEncode(showName));
		}

		public override string GetEpisodeByTitleIdUrl(string titleId)
		{
			var serverSettings = IoC.Get<IServerSettings>();
			return string.Format("{0}episode/ae?title_id={1}&deviceId=xbox", serverSettings.TitleFeedUrl, HttpUtility.UrlEncode(titleId));
		}

		public override string GetShowTitleFeedUrl(string titleId)
		{
			throw new NotImplementedException();
		}
	}
}
