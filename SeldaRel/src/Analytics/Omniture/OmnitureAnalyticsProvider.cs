/*
 * Analytics provider whose static Track accepts properties and returns immediately, with no
 * effect.
 */
using Microsoft.Xbox.Samples.Video.Services;

namespace SeldaRel.Analytics.Omniture
{
	public class OmnitureAnalyticsProvider : IAnalyticsProvider
	{
		public static void Track(OmnitureProperties properties)
		{
		}
	}
}
