// Stand-in for Omniture's com.omniture.AppMeasurement (Adobe Analytics tracker): records each hit with its variables and context data, writes one line per hit to the host's output, and sends nothing.
using System;
using System.Collections.Generic;

namespace com.omniture
{
    /// <summary>
    /// The analytics tracker. Set the variables and <see cref="contextData"/>, then call
    /// <see cref="track"/> (page view) or <see cref="trackLink"/> (custom link). Each hit is
    /// recorded in <see cref="Hits"/> and written as one line to Console.Out.
    /// </summary>
    public class AppMeasurement
    {
        private static readonly object hitsLock = new object();
        private static readonly List<AppMeasurementHit> hits = new List<AppMeasurementHit>();

        public string account;
        public string visitorNamespace;
        public string charSet;
        public string trackingServer;
        public string trackingServerSecure;
        public bool ssl;

        public string events;
        public string pageName;
        public string channel;

        /// <summary>Context data sent with the next hit, by key.</summary>
        public readonly Dictionary<string, object> contextData = new Dictionary<string, object>();

        /// <summary>
        /// The hits recorded so far in this process, oldest first (a copy).
        /// </summary>
        public static IList<AppMeasurementHit> Hits
        {
            get
            {
                lock (hitsLock)
                {
                    return hits.ToArray();
                }
            }
        }

        /// <summary>
        /// Forgets the recorded hits.
        /// </summary>
        public static void ClearHits()
        {
            lock (hitsLock)
            {
                hits.Clear();
            }
        }

        /// <summary>
        /// Sends a page view.
        /// </summary>
        public void track()
        {
            this.Record("track", null, null, null);
        }

        /// <summary>
        /// Sends a custom link hit (<paramref name="type"/> "o" = other, "d" = download, "e" = exit).
        /// </summary>
        public void trackLink(string url, string type, string name)
        {
            this.Record("trackLink", url, type, name);
        }

        private void Record(string kind, string linkUrl, string linkType, string linkName)
        {
            var hit = new AppMeasurementHit(
                kind,
                linkUrl,
                linkType,
                linkName,
                this.account,
                this.visitorNamespace,
                this.charSet,
                this.trackingServer,
                this.trackingServerSecure,
                this.ssl,
                this.events,
                this.pageName,
                this.channel,
                new List<KeyValuePair<string, object>>(this.contextData));

            lock (hitsLock)
            {
                hits.Add(hit);
                Console.Out.WriteLine(hit.ToString());
            }
        }
    }
}
