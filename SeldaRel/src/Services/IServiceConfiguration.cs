namespace SeldaRel.Services
{
    /// <summary>
    /// Types of Request Methods 
    /// </summary>
    public enum RequestMethod
    {
        GET,
        POST,
        PUT
    }

    /// <summary>
    /// Supplies the endpoints and optional credentials used to fetch the app config and the MVPD
    /// config.
    /// </summary>
    public interface IServiceConfiguration
    {
        /// <summary>
        /// URL to the configuration file for a service
        /// </summary>
        string ConfigFileUrl { get; }
        
        /// <summary>
        /// When getting the configuration file is authentication required
        /// </summary>
        bool ConfigRequiresAuth { get; }

        /// <summary>
        /// The username used for configuration authentication
        /// </summary>
        string ConfigUsername { get; }
        
        /// <summary>
        /// The password used for configuration authentication
        /// </summary>
        string ConfigPassword { get; }

        /// <summary>
        /// When getting the MVPD configuration file is authentication required
        /// </summary>
        bool MvpdConfigRequiresAuth { get; }

        /// <summary>
        /// Username used for the MVPD configuration authentication
        /// </summary>
        string MvpdConfigUsername { get; }

        /// <summary>
        /// Password used for the MVPD configuration authentication
        /// </summary>
        string MvpdConfigPassword { get; }
    }
}
