/*
 * Holds a shared service configuration and builds an avatar image URL template from the active
 * network endpoint.
 */
using SeldaRel.Services;
using Microsoft.Xbox.Net;

namespace SeldaRel
{
	public class Settings
	{
		public static IServiceConfiguration ServiceConfiguration { get; set; }
		public static string FullAvatarUrlTemplate {
			get{
		    	var url = NetworkSettings.ActiveServiceEndpoint;
				// Every "activeservices" in the endpoint becomes "avatar".
				url = url.Replace("activeservices", "avatar");
				return url + "/avatar/{0}/avatar-body.png";
			}
		}
	}
}
