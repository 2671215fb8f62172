// Stand-in for the video framework's AuthorizationResultsStatus (Microsoft.Xbox.Samples.Video.Services.XboxAuthorization): how a TV-provider authorization ended.
namespace Microsoft.Xbox.Samples.Video.Services.XboxAuthorization
{
    /// <summary>
    /// The outcome of an authorization.
    /// </summary>
    public enum AuthorizationResultsStatus
    {
        Success,
        NotAuthorized,
        NetworkError,
        NotAuthenticated,
        ParentalControl,
        Failed
    }
}
