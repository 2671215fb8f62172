namespace Microsoft.Xbox.Samples.Video.Common.Exceptions
{
    public enum ErrorOptions
    {
        /// <summary>
        /// Retry pairs with ErrorData.ActionOnRetry.
        /// </summary>
        RetryOrExitApplication,
        ExitApplication,
        ApplicationHomeOrExitApplication,
        BackOrExitApplication,
        /// <summary>
        /// No button set is chosen; the error view shows its default buttons.
        /// </summary>
        None
    }
}
