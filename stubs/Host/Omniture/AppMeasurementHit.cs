// Part of the stand-in for Omniture's com.omniture.AppMeasurement: one recorded hit (the tracker's variables and context data when track or trackLink was called), for tests to read.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;

namespace com.omniture
{
    /// <summary>
    /// One hit recorded by <see cref="AppMeasurement"/>.
    /// </summary>
    public sealed class AppMeasurementHit
    {
        private readonly IList<KeyValuePair<string, object>> contextDataInOrder;

        internal AppMeasurementHit(
            string kind,
            string linkUrl,
            string linkType,
            string linkName,
            string account,
            string visitorNamespace,
            string charSet,
            string trackingServer,
            string trackingServerSecure,
            bool ssl,
            string events,
            string pageName,
            string channel,
            IList<KeyValuePair<string, object>> contextData)
        {
            this.Kind = kind;
            this.LinkUrl = linkUrl;
            this.LinkType = linkType;
            this.LinkName = linkName;
            this.Account = account;
            this.VisitorNamespace = visitorNamespace;
            this.CharSet = charSet;
            this.TrackingServer = trackingServer;
            this.TrackingServerSecure = trackingServerSecure;
            this.Ssl = ssl;
            this.Events = events;
            this.PageName = pageName;
            this.Channel = channel;
            this.contextDataInOrder = contextData;

            var byKey = new Dictionary<string, object>();
            foreach (var pair in contextData)
            {
                byKey[pair.Key] = pair.Value;
            }

            this.ContextData = new ReadOnlyDictionary<string, object>(byKey);
        }

        /// <summary>"track" (page view) or "trackLink" (custom link).</summary>
        public string Kind { get; private set; }

        /// <summary>trackLink's url, type and name; null for track.</summary>
        public string LinkUrl { get; private set; }
        public string LinkType { get; private set; }
        public string LinkName { get; private set; }

        public string Account { get; private set; }
        public string VisitorNamespace { get; private set; }
        public string CharSet { get; private set; }
        public string TrackingServer { get; private set; }
        public string TrackingServerSecure { get; private set; }
        public bool Ssl { get; private set; }

        public string Events { get; private set; }
        public string PageName { get; private set; }
        public string Channel { get; private set; }

        /// <summary>The context data at the time of the hit (a copy).</summary>
        public IReadOnlyDictionary<string, object> ContextData { get; private set; }

        /// <summary>
        /// The line written to the host's output, e.g.
        /// <c>analytics: trackLink type=o name=Xbox events=event21 xbox.brand="Example Network"</c>.
        /// Variables that are null are left out; values with spaces are quoted.
        /// </summary>
        public override string ToString()
        {
            var line = new StringBuilder("analytics: ").Append(this.Kind);
            if (this.Kind == "trackLink")
            {
                Append(line, "url", this.LinkUrl, false);
                Append(line, "type", this.LinkType, false);
                Append(line, "name", this.LinkName, false);
            }

            Append(line, "pageName", this.PageName, false);
            Append(line, "channel", this.Channel, false);
            Append(line, "events", this.Events, false);
            foreach (var pair in this.contextDataInOrder)
            {
                Append(line, pair.Key, Convert.ToString(pair.Value, CultureInfo.InvariantCulture) ?? "", true);
            }

            return line.ToString();
        }

        private static void Append(StringBuilder line, string name, string value, bool evenIfEmpty)
        {
            if (value == null || (value.Length == 0 && !evenIfEmpty))
            {
                return;
            }

            line.Append(' ').Append(name).Append('=');
            if (value.Length == 0 || value.IndexOfAny(new[] { ' ', '\t', '"' }) >= 0)
            {
                line.Append('"').Append(value.Replace("\"", "\\\"")).Append('"');
            }
            else
            {
                line.Append(value);
            }
        }
    }
}
