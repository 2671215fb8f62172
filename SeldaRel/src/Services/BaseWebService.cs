using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace SeldaRel.Services
{
    /// <summary>
    /// Starts asynchronous web requests. Each one reports through exactly the delegates stored in
    /// its ServiceRequestState.
    /// </summary>
    public abstract class BaseWebService
    {
        public static string FormatGetUrl(string url, ServiceParameters parameters)
        {
            // Appends "/?" and the string form of the parameters.
            return (null == parameters) ? url : url + "/?" + parameters;
        }

        public static void CallAction(Action actionDelegate)
        {
            if (null != actionDelegate)
            {
                actionDelegate();
            }
        }

        public static void CallAction<T>(Action<T> actionDelegate, T value)
        {
            if (null != actionDelegate)
            {
                actionDelegate(value);
            }
        }

        protected void InvokeRequest(string url, RequestMethod method, ServiceParameters headerParameters, Action<Stream> onResponse, Action<Exception> onError, bool debugRequest = false)
        {
            // Interlocked keeps ids unique when requests start on several threads. The id only
            // labels timeout messages.
            int requestId = Interlocked.Increment(ref requestCount);
            string requestIdDescription = requestId + " " + url;

            var requestState = new ServiceRequestState { RequestId = requestIdDescription, DebugRequest = debugRequest, HandleServiceSuccessDelegate = onResponse, HandleServiceErrorDelegate = onError };

            // Create Web Request with appropriate method and headers
            var webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.Method = method.ToString();
            // Silverlight buffered every response; the readers rewind the stream.
            webRequest.AllowReadStreamBuffering = true;

            // Put in header parameters if we're using headers
            if (null != headerParameters && headerParameters.Parameters.Count > 0)
            {
                foreach (var param in headerParameters.Parameters)
                {
                    // Assigning by key replaces any header already set with the same name.
                    webRequest.Headers[param.Key] = param.Value;
                }
            }

            // Content is never assigned in this overload, so requests here always go straight to
            // BeginGetResponse.
            requestState.Request = webRequest;

            // Gives the request RequestTimeout. OnTimer aborts only if no response has arrived by
            // then. Set before the request starts, so a callback that runs at once stops it.
            requestState.SetTimeout(RequestTimeout);

            // Check if we also have content
            if (null == requestState.Content)
            {
                // Async request
                webRequest.BeginGetResponse(GetResponseCallback, requestState);
            }
            else
            {
                webRequest.ContentType = "application/x-www-form-urlencoded";
                webRequest.BeginGetRequestStream(GetRequestStreamCallback, requestState);
            }
        }

        protected void InvokeRequest(string url, RequestMethod method, string requestContent, string contentType, NetworkCredential credentials, Action<Stream> onResponse, Action<Exception> onError, bool debugRequest = false)
        {
            int requestId = Interlocked.Increment(ref requestCount);
            string requestIdDescription = requestId + " " + url;

            // With GET, requestContent is appended to the query string. Any other method sends it
            // as a UTF-8 body, which selects the request-stream path below.
            var requestState = new ServiceRequestState { RequestId = requestIdDescription, DebugRequest = debugRequest, HandleServiceSuccessDelegate = onResponse, HandleServiceErrorDelegate = onError };

            // check if there is content to send with the request
            if (requestContent != null)
            {
                // check if we're doing a get
                if (method == RequestMethod.GET)
                {
                    // append our parameters to the end of the url
                    url = url + "?" + requestContent;
                }
                else
                {
                    // Convert the content over to a byte stream so it can be appended to the end of our Web Request
                    requestState.Content = Encoding.UTF8.GetBytes(requestContent);
                }
            }

            // Created only after the URL may have gained the query string.
            var webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.Method = method.ToString();
            // Silverlight buffered every response; the readers rewind the stream.
            webRequest.AllowReadStreamBuffering = true;

            // check to see if we have credentials to send to the service
            if (null != credentials)
            {
                // authenication through header
                string credentialString = Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials.UserName + ":" + credentials.Password));
                // Basic auth encodes "user:password" as UTF-8 and then Base64. For example user
                // "a" and password "b" give "Basic YTpi".
                string authenticationInformation = "Basic " + credentialString;
                // Set directly as a header, so it goes out with the first request rather than
                // after a challenge.
                webRequest.Headers[HttpRequestHeader.Authorization] = authenticationInformation;
            }
            requestState.Request = webRequest;

            // Tell state to cancel the request if it times out; set before the request starts, so a
            // callback that runs at once stops it.
            requestState.SetTimeout(RequestTimeout);

            // Check if the request has content to send with it, if not we don't need
            // to go through the additional step of asking for the stream
            if (requestState.Content == null)
            {
                // Async request
                webRequest.BeginGetResponse(GetResponseCallback, requestState);
            }
            else
            {
                // Falls back to form encoding when no content type is given.
                webRequest.ContentType = String.IsNullOrEmpty(contentType) ? "application/x-www-form-urlencoded" : contentType;
                webRequest.BeginGetRequestStream(GetRequestStreamCallback, requestState);
            }
        }

        // Begins the asynchronous stream to write parameters to the post request being sent to the service 
        private void GetRequestStreamCallback(IAsyncResult asynchronousResult)
        {
            // Writes the whole body and then reads the response with the same state, so the timer
            // and delegates carry over.
            var state = (ServiceRequestState)asynchronousResult.AsyncState;
            var webRequest = state.Request;
            var content = state.Content;

            try
            {
                var requestStream = webRequest.EndGetRequestStream(asynchronousResult);
                using (requestStream)
                {
                    // Write the contents to the stream of data being sent
                    requestStream.Write(content, 0, content.Length);
                }

                webRequest.BeginGetResponse(GetResponseCallback, state);
            }
            catch (Exception e)
            {
                // A failed connection or body write ends the request here. A timed-out request was
                // aborted by OnTimer, which reports it.
                state.StopTimeoutTimer();
                if (!state.TimedOut)
                {
                    CallAction(state.HandleServiceErrorDelegate, e);
                }
            }
        }

        // Process the web repsonse.
        private void GetResponseCallback(IAsyncResult asynchronousResult)
        {
            var state = (ServiceRequestState)asynchronousResult.AsyncState;
            // Stopped before anything else, so the timer cannot abort a request whose response is
            // already being handled.
            state.StopTimeoutTimer();
            HttpWebRequest webRequest = state.Request;

            try
            {
                // EndGetResponse throws for HTTP error statuses and aborted requests, and both
                // reach the catch.
                using (var webResponse = webRequest.EndGetResponse(asynchronousResult))
                {
                    using (Stream responseStream = webResponse.GetResponseStream())
                    {
                        if (state.HandleServiceSuccessDelegate != null)
                        {
                            // The stream is disposed as soon as the delegate returns, so the
                            // delegate must read it before returning.
                            state.HandleServiceSuccessDelegate(responseStream);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A timed-out request was aborted by OnTimer, which reports it to the error delegate,
                // when there is one.
                if (state.TimedOut)
                {
                    return;
                }

                // Catch exceptions which occur if the service is not available
                if (null != state.HandleServiceErrorDelegate)
                {
                    // Exceptions thrown by the success delegate also land in this catch and reach
                    // onError.
                    state.HandleServiceErrorDelegate(e);
                }
                else
                {
                    // Without an error delegate, a failure is passed as a null stream to the
                    // success delegate, which must then be non-null.
                    Stream stream = null;
                    state.HandleServiceSuccessDelegate(stream);
                }
            }

        }

        /// <summary>
        /// How long a request may wait for its response: 120 seconds.
        /// </summary>
        protected TimeSpan RequestTimeout = TimeSpan.FromSeconds(120);

        // private data members
        private int requestCount;
    }

    /// <summary>
    /// Per-request data shared by the starting call, the callbacks and the timeout timer.
    /// </summary>
    public class ServiceRequestState
    {
        // public data members

        public string RequestId;
        public HttpWebRequest Request;
        public byte[] Content;
        public bool DebugRequest;
        public bool TimedOut;

        public Action<Stream> HandleServiceSuccessDelegate;
        public Action<Exception> HandleServiceErrorDelegate;

        // private data members

        private Timer timeoutTimer;

        // public methods

        public void SetTimeout(TimeSpan timeSpan)
        {
            // A negative period turns off repeats, so the timer fires once.
            timeoutTimer = new Timer(OnTimer, null, timeSpan, TimeSpan.FromTicks(-1));
        }

        public void StopTimeoutTimer()
        {
            // Exchange ensures only one caller gets the timer. Whichever of the response callback
            // and OnTimer runs first disposes it, and the other sees null.
            Timer theTimer = Interlocked.Exchange(ref timeoutTimer, null);
            if (theTimer != null)
            {
                theTimer.Dispose();
            }
        }

        // private methods

        private void OnTimer(object state)
        {
            StopTimeoutTimer();

            // Abort makes the pending EndGetResponse throw a WebException.
            if (!Request.HaveResponse)
            {
                TimedOut = true;
                Request.Abort();
                if (null != HandleServiceErrorDelegate)
                {
                    HandleServiceErrorDelegate(new Exception("Service: timeout for request " + RequestId));
                }
            }

        }
    }
}
