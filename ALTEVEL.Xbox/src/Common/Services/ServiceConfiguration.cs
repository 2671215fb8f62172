using System;
using SeldaRel.Services;

namespace AE.Common.Services
{
    /// <summary>
    /// Where the app's configuration and TV-provider list come from, and the credentials they need.
    /// Read from the environment: AE_CONFIG_URL (by default the feed server on this machine),
    /// AE_CONFIG_USERNAME / AE_CONFIG_PASSWORD and AE_MVPD_CONFIG_USERNAME / AE_MVPD_CONFIG_PASSWORD;
    /// a file needs authentication when its user name is set.
    /// </summary>
    public class ServiceConfiguration : IServiceConfiguration
    {
        const string DefaultConfigFileUrl = "http://127.0.0.1:8765/config.json";

        public string ConfigFileUrl
        {
            get { return Environment.GetEnvironmentVariable("AE_CONFIG_URL") ?? DefaultConfigFileUrl; }
        }

        public bool ConfigRequiresAuth
        {
            get { return !string.IsNullOrEmpty(ConfigUsername); }
        }

        public string ConfigUsername
        {
            get { return Environment.GetEnvironmentVariable("AE_CONFIG_USERNAME"); }
        }

        public string ConfigPassword
        {
            get { return Environment.GetEnvironmentVariable("AE_CONFIG_PASSWORD"); }
        }

        public bool MvpdConfigRequiresAuth
        {
            get { return !string.IsNullOrEmpty(MvpdConfigUsername); }
        }

        public string MvpdConfigUsername
        {
            get { return Environment.GetEnvironmentVariable("AE_MVPD_CONFIG_USERNAME"); }
        }

        public string MvpdConfigPassword
        {
            get { return Environment.GetEnvironmentVariable("AE_MVPD_CONFIG_PASSWORD"); }
        }
    }
}
