/*
 * Checks that a BaseWebService request which gets no answer ends in exactly one error callback and
 * no response callback. A nested subclass sets a one-second RequestTimeout and exposes
 * InvokeRequest as a plain GET. A TcpListener that never accepts or writes plays the server: the
 * operating system still completes the connection into its backlog, so the request waits on a
 * reply that never comes.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SeldaRel.Services;
using Xunit;

namespace Tests
{
    public class BaseWebServiceTests
    {
        /// <summary>
        /// A web service whose requests time out after one second.
        /// </summary>
        class ShortTimeoutService : BaseWebService
        {
            public ShortTimeoutService()
            {
                RequestTimeout = TimeSpan.FromSeconds(1);
            }

            public void Get(string url, Action<Stream> onResponse, Action<Exception> onError)
            {
                InvokeRequest(url, RequestMethod.GET, null, null, null, onResponse, onError);
            }
        }

        [Fact]
        public void TimeoutReachesTheErrorCallbackOnce()
        {
            // A server that takes the connection and never answers.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            // Port 0 lets the system pick a free port, which is then read back from the bound
            // endpoint.
            int port = ((IPEndPoint)silent.LocalEndpoint).Port;
            int errors = 0, answers = 0;

            new ShortTimeoutService().Get("http://127.0.0.1:" + port + "/slow", s => Interlocked.Increment(ref answers), e => Interlocked.Increment(ref errors));

            // Three seconds is three times the timeout, so a late second error or a stray answer
            // would also show in the counts.
            Thread.Sleep(3000);
            silent.Stop();
            Assert.Equal(1, errors);
            Assert.Equal(0, answers);
        }
    }
}
