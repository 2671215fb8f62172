/*
 * Data object describing an error to display: its texts, an optional retry callback and the
 * ErrorOptions button set.
 */
using System;

namespace Microsoft.Xbox.Samples.Video.Common.Exceptions
{
    public class ErrorData
    {
        public string Header { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public Action ActionOnRetry { get; set; }
        public ErrorOptions ErrorOptionsProvided { get; set; }

        public ErrorData()
        {
        }
    }
}
