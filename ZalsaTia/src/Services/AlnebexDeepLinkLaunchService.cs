/*
 * Turns a launch string into a deep-link target. A valid string is {AppPrefix}://show/{id} or
 * {AppPrefix}://feature/select/tpid/{tpid}, where a subclass supplies AppPrefix.
 * SetDeepLinkTargetParameters is the entry point: it marks the launch as deep-linked and calls
 * ProcessParameters, which sets ProgramType and TargetId or reports the string as invalid. When
 * OnGetContentCompleted receives the loaded content, it uses ProgramType to pick the target page,
 * stores the content in DeepLinkProgram and sends the app to that page. If no content arrives, it
 * shows the deep-link error screen instead.
 */
using System;

using Microsoft.Xbox.Samples.Video.Services.DeepLinking;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Messages;

namespace ZalsaTia.Services
{
	/// <summary>
	/// deep link services for Alnebex's App
    /// Alnebex's App format for deeplink: {AppPrefix}://show/{id} or {AppPrefix}://feature/select/tpid/{tpid}
	/// </summary>
    public abstract class AlnebexDeepLinkLaunchService : DeepLinkLaunchService
	{
        /// <summary>
        /// ProgramType is compared against these values; a show opens the series pivot and a video
        /// opens the program pivot.
        /// </summary>
        public static string TYPE_SHOW = "Show";
        public static string TYPE_VIDEO = "Video";        

        /// <summary>
        /// Stays null until OnGetContentCompleted sees a recognised ProgramType, and TargetPage
        /// returns it as is.
        /// </summary>
        private Uri targetPage;

        /// <summary>
        /// The scheme a launch URI must carry. Uri reports its scheme in lower case and the
        /// comparison is case-sensitive, so only a lower-case prefix can match.
        /// </summary>
        protected abstract string AppPrefix
        {
            get;
        }

        protected override Uri TargetPage
        {
            get { return this.targetPage; }
        }

        protected virtual Boolean ProcessParameters(string inputParameters)
        {
            Boolean isValidDeepLink = false;

            try
            {
                // A malformed string makes the Uri constructor throw; the catch below turns that
                // into false.
                Uri input = new Uri(inputParameters);

                if (input.Scheme == AppPrefix)
                {
                    string host = input.Host;

                    if (host == "show")
                    {
                        // {AppPrefix}://show/{id will be here}
                        this.ProgramType = TYPE_SHOW;
                        // For example, "{AppPrefix}://show/123" has LocalPath "/123", which gives
                        // ["123"], so TargetId is "123". "{AppPrefix}://show/123/" gives ["123",
                        // ""], which has two segments and is rejected.
                        string[] queries = this.GetQueryStrings(input.LocalPath);
                        if (queries.Length == 1)
                        {
                            this.TargetId = queries[0];
                            isValidDeepLink = true;
                        }
                    }
                    else if (host == "feature")
                    {
                        // {AppPrefix}://feature/select/tpid/{tpid will be here}
                        this.ProgramType = TYPE_VIDEO;
                        string[] queries = this.GetQueryStrings(input.LocalPath);
                        // For example, "{AppPrefix}://feature/select/tpid/abc" has LocalPath
                        // "/select/tpid/abc", which gives ["select", "tpid", "abc"], so TargetId
                        // is "abc".
                        if (queries.Length == 3 && queries[0] == "select" && queries[1] == "tpid")
                        {
                            this.TargetId = queries[2];
                            isValidDeepLink = true;
                        }
                    }
                }
            }
            catch
            {
                return false;
            }

            return isValidDeepLink;
        }

        /// <summary>
        /// Returns null for null or empty input. Otherwise it strips all leading slashes and splits
        /// on '/', keeping empty segments, so a trailing slash adds an empty last element.
        /// </summary>
        protected string[] GetQueryStrings(string fromString)
        {
            string[] queryStrings = null;
            if (!string.IsNullOrEmpty(fromString))
            {
                string searchString = fromString.TrimStart(new char[] { '/' });
                queryStrings = searchString.Split(new char[] { '/' });
            }

            return queryStrings;
        }

        public override void SetDeepLinkTargetParameters(string inputParameters)
		{
            // Cleared on every call so that a flag left over from an earlier launch string does
            // not carry over.
            this.IsDeepLinkInputParameterInvalid = false;

            try
            {
                // A null or empty string leaves IsApplicationLaunchedDeepLinked untouched, so the
                // launch is treated as an ordinary start.
                if (!string.IsNullOrEmpty(inputParameters))
                {
                    // We want to set this value even if we receive invalid input parameters that do not
                    // map to a valid deep link state, because we do not want the application to start 
                    // showing an application user interface view but instead want it to to receive focus
                    // and then switch to showing the deep link view
                    this.IsApplicationLaunchedDeepLinked = true;

                    if (!this.ProcessParameters(inputParameters))
                    {
                        this.IsDeepLinkInputParameterInvalid = true;
                    }
                }
            }
            catch
            {
                this.IsDeepLinkInputParameterInvalid = true;
            }
        }

        protected override void OnGetContentCompleted(MediaContentModel result)
        {
            if (result != null)
            {
                // Any other ProgramType leaves targetPage as it was.
                if (this.ProgramType == TYPE_SHOW)
                {
                    this.targetPage = Pages.SeriesPivotPage;
                }
                else if (this.ProgramType == TYPE_VIDEO)
                {
                    this.targetPage = Pages.ProgramPivotPage;
                }

                // DeepLinkProgram is assigned before SendToPage, so it is already set when the
                // page is sent.
                this.DeepLinkProgram = result;
                this.SendToPage();
            }
            else
            {
                this.NavigateToDeepLinkErrorScreen();
            }
        }
	}
}
