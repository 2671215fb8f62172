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
        None,
        /// <summary>
        /// The names callers use for the sets above.
        /// </summary>
        ExitAppOnly = ExitApplication,
        ExitAndGoHome = ApplicationHomeOrExitApplication,
        RetryAndExit = RetryOrExitApplication,
        ActionOnRetry = RetryOrExitApplication,
        RetrySkip = RetryOrExitApplication
    }
}
