// Stand-in for the network's feed servers (config, catalog, search, texts), the video platform's media links (SMIL, HLS
// stream playlists, captions), the ad server and the console's cloud title storage:
// answers computed from data/ over HTTP on 127.0.0.1. Every URL in an answer is built from this server's own base URL.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FeedServer
{
    /// <summary>
    /// The feed server. Usable in-process: <c>new FeedServer(port, dataDir)</c>, <c>Start()</c>, <c>Stop()</c>/<c>Dispose()</c>.
    /// Port 0 picks a free port. The catalog (data/catalog.json) is read once, at construction.
    /// </summary>
    public class FeedServer : IDisposable
    {
        private static readonly string[] TextFiles = { "terms", "privacy", "faq", "about" };

        private readonly string dataDir;
        private readonly JObject config;
        private readonly List<JObject> providers, shows, videos, topics, featured;
        private HttpListener listener;
        private Thread loop;

        public int Port { get; }
        public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }
        /// <summary>Optional: called once per request, before it is answered, with "GET /path?query -> status".</summary>
        public Action<string> Log { get; set; }

        public FeedServer(int port, string dataDir)
        {
            this.dataDir = dataDir;
            Port = port == 0 ? FreePort() : port;
            JObject catalog;
            // DateParseHandling.None keeps date strings exactly as written (JObject.Parse would turn them into DateTime).
            using (var reader = new JsonTextReader(File.OpenText(Path.Combine(dataDir, "catalog.json"))) { DateParseHandling = DateParseHandling.None })
                catalog = JObject.Load(reader);
            config = (JObject)catalog["config"] ?? new JObject();
            providers = Objects(catalog, "providers");
            shows = Objects(catalog, "shows");
            videos = Objects(catalog, "videos");
            topics = Objects(catalog, "topics");
            featured = Objects(catalog, "featured");
            CheckCatalog();
        }

        public void Start()
        {
            if (listener != null) return;
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            var l = listener;
            loop = new Thread(() => Serve(l)) { IsBackground = true, Name = "FeedServer" };
            loop.Start();
        }

        public void Stop()
        {
            var l = listener;
            listener = null;
            if (l == null) return;
            try { l.Close(); } catch (ObjectDisposedException) { }
            loop?.Join(2000);
            loop = null;
        }

        public void Dispose() { Stop(); }

        private void Serve(HttpListener l)
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = l.GetContext(); }
                catch (Exception) { return; } // closed by Stop()
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        // ---------------------------------------------------------------- routing

        private sealed class Reply
        {
            public int Status = 200;
            public string ContentType = "application/json; charset=utf-8";
            public string Body = "";
        }

        private void Handle(HttpListenerContext ctx)
        {
            string raw = ctx.Request.RawUrl ?? "/";
            Reply reply;
            try
            {
                int qm = raw.IndexOf('?');
                string path = qm < 0 ? raw : raw.Substring(0, qm);
                var query = ParseQuery(qm < 0 ? "" : raw.Substring(qm + 1));
                if (path.StartsWith(TitleStoragePrefix, StringComparison.Ordinal))
                {
                    reply = TitleStorage(ctx.Request.HttpMethod, path, ctx.Request);
                }
                else
                {
                    reply = ctx.Request.HttpMethod == "GET" ? Route(path, query) : NotFound();
                }
            }
            catch (Exception e)
            {
                reply = new Reply { Status = 500, ContentType = "text/plain; charset=utf-8", Body = e.ToString() };
            }

            Log?.Invoke(ctx.Request.HttpMethod + " " + raw + " -> " + reply.Status);
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(reply.Body);
                ctx.Response.StatusCode = reply.Status;
                ctx.Response.ContentType = reply.ContentType;
                ctx.Response.ContentLength64 = bytes.Length; // the bookmark check needs Content-Length > 0 on errors
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.OutputStream.Close();
            }
            catch (Exception) { /* client went away */ }
        }

        // ---------------------------------------------------------------- console title storage

        /// <summary>
        /// The console's cloud title storage: a profile's stored objects under
        /// /services/users/xuid(N)/storage/titlestorage/..., kept in memory while the server runs.
        /// </summary>
        private const string TitleStoragePrefix = "/services/users/";
        /// <summary>
        /// Held only in memory while the server runs, so everything stored is gone after a restart,
        /// unlike the console's cloud title storage, which keeps a profile's objects between
        /// sessions. Paths are matched exactly, and a PUT replaces any earlier object.
        /// </summary>
        private readonly Dictionary<string, string> titleStorage = new Dictionary<string, string>();

        private Reply TitleStorage(string method, string path, HttpListenerRequest request)
        {
            lock (titleStorage)
            {
                string stored;
                if (method == "PUT")
                {
                    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                        titleStorage[path] = reader.ReadToEnd();
                    return new Reply { Status = 201 };
                }
                if (method == "GET" && titleStorage.TryGetValue(path, out stored))
                    return new Reply { Body = stored };
            }
            return NotFound();
        }

        private Reply Route(string path, Dictionary<string, string> q)
        {
            switch (path)
            {
                case "/config.json": return Json(Config());
                case "/mvpd.json": return Json(new JObject { ["mvpdWhitelist"] = new JArray(providers.Select(Provider)) });
                case "/featured.json": return Json(new JObject { ["features"] = new JArray(featured.Select(Feature)) });
                case "/shows.json": return Json(new JArray(shows.Select(Show)));
                case "/topics.json": return Json(new JObject { ["items"] = new JArray(topics.Select(Topic)) });
                case "/justadded.json":
                    return Json(VideoList(videos.OrderByDescending(v => Date(v, "availableDate")).ThenBy(v => Str(v, "titleId"), StringComparer.Ordinal)));
                case "/movies.json": return Json(VideoList(videos.Where(v => Kind(v) == "movie")));
                case "/title/episode/ae": return TitleFeed("episode", q);
                case "/title/clip/ae": return TitleFeed("clip", q);
                case "/cs/search": return Search(q);
                case "/ads/": return Ad();
            }
            if (path.StartsWith("/media/", StringComparison.Ordinal)) return Media(path, q);
            if (path.StartsWith("/cc/", StringComparison.Ordinal)) return Captions(path);
            foreach (var name in TextFiles)
            {
                if (path == "/" + name + ".txt")
                {
                    string file = Path.Combine(dataDir, name + ".txt");
                    if (!File.Exists(file)) return NotFound();
                    return new Reply { ContentType = "text/plain; charset=utf-8", Body = File.ReadAllText(file) };
                }
            }
            // The schedule, share, site, image, activation and adobepass/ links that this server
            // hands out in its own answers all end here as 404, whereas the real servers answer
            // them.
            return NotFound();
        }

        private static Reply Json(JToken token, int status = 200)
        {
            return new Reply { Status = status, Body = token.ToString(Formatting.Indented) };
        }

        private static Reply NotFound()
        {
            return new Reply { Status = 404, ContentType = "text/plain; charset=utf-8", Body = "Not found" };
        }

        private static Reply BadRequest(string why)
        {
            return new Reply { Status = 400, ContentType = "text/plain; charset=utf-8", Body = why };
        }

        // ---------------------------------------------------------------- config (§4.3) and providers (§4.4)

        private JObject Config()
        {
            var c = new JObject
            {
                ["lockedContentMode"] = Str(config, "lockedContentMode"),
                ["adobePassEndPoint"] = Url("adobepass/"),
                ["requestorIdentifier"] = Str(config, "requestorIdentifier"),
                ["activationUrl"] = Url("activate"),
                ["networkIdentifier"] = new JArray(((config["networkIdentifier"] as JArray) ?? new JArray())
                    .Select(n => new JObject { ["network"] = (string)n })),
                // Upper-case scheme: the app rewrites "http://" to "https://" (case-sensitive) on these two only.
                ["mvpdConfig"] = "HTTP://127.0.0.1:" + Port + "/mvpd.json",
                ["fwAdProviderNetworkID"] = Str(config, "fwAdProviderNetworkID"),
                ["fwAdProviderASNetworkID"] = Str(config, "fwAdProviderASNetworkID"),
                ["fwAdProviderProfile"] = Str(config, "fwAdProviderProfile"),
                ["fwAdProviderSSID"] = Str(config, "fwAdProviderSSID"),
                ["fwAdProviderServerURL"] = Url("ads/"),
                ["fwAdCSID"] = Str(config, "fwAdCSID"),
                ["fwAdProviderFlag"] = Str(config, "fwAdProviderFlag"),
                ["paginationSize"] = (int?)config["paginationSize"] ?? 20,
                ["acsEndPointURL"] = "HTTP://127.0.0.1:" + Port + "/cs",
                ["featureFeedURL"] = Url("featured.json"),
                ["justAddedFeedURL"] = Url("justadded.json"),
                ["showFeedURL"] = Url("shows.json"),
                ["topicsFeedURL"] = Url("topics.json"),
                ["titleFeedURL"] = Url("title/"),
                ["scheduleFeedURL"] = Url("schedule.json"),
                ["moviesFeedURL"] = Url("movies.json"),
            };
            foreach (var name in TextFiles)
            {
                c[name + "Headline"] = Str(config, name + "Headline");
                c[name] = Url(name + ".txt");
            }
            c["fallbackShareUrl"] = Url("share");
            return c;
        }

        private JObject Provider(JObject p)
        {
            string id = Str(p, "mvpd");
            var o = new JObject
            {
                ["mvpd"] = id,
                ["adobePassEndPoint"] = Url("adobepass/"),
                ["loggedInImage"] = Url("img/mvpd/" + Slug(id) + ".png"),
            };
            if (p["adobePassErrorMappings"] is JObject m) o["adobePassErrorMappings"] = m.DeepClone();
            return o;
        }

        // ---------------------------------------------------------------- featured (§4.5), shows (§4.6), topics (§4.8)

        private JObject Feature(JObject f, int index)
        {
            string img = "img/featured/" + (index + 1);
            return new JObject
            {
                ["feature"] = new JObject
                {
                    ["imageURL"] = Url(img + ".jpg"),
                    ["imageURL2x"] = Url(img + "@2x.jpg"),
                    ["linkRef"] = Str(f, "linkRef"),
                    ["linkType"] = Str(f, "linkType"),
                    ["isXboxCarousel"] = Bool(f, "isXboxCarousel"),
                    ["title"] = Str(f, "title"),
                    ["subtitle"] = Str(f, "subtitle"),
                    ["size"] = Str(f, "size"),
                    ["xbox_large_tile"] = Url(img + "_l.jpg"),
                    ["xbox_small_tile"] = Url(img + "_s.jpg"),
                    ["xbox_long_list"] = Url(img + "_ll.jpg"),
                }
            };
        }

        private JObject Show(JObject s)
        {
            string id = Str(s, "showID");
            string img = "img/show/" + Slug(id);
            var own = videos.Where(v => Str(v, "show") == id).ToList();
            return new JObject
            {
                ["showID"] = id,
                ["gridTitle"] = id,
                ["detailTitle"] = id,
                ["detailDescription"] = Str(s, "description"),
                ["detailImageURL"] = Url(img + "_detail.jpg"),
                ["gridImageURL"] = Url(img + "_grid.jpg"),
                ["episodeFeedURL"] = Url("title/episode/ae?show_name=" + WebUtility.UrlEncode(id) + "&deviceId=xbox"),
                ["clipFeedURL"] = Url("title/clip/ae?show_name=" + WebUtility.UrlEncode(id) + "&deviceId=xbox"),
                ["feedSeasonField"] = "season",
                ["seasonSortType"] = Str(s, "seasonSortType"),
                // Newest air date among the show's videos.
                ["lastUpdated"] = own.Count == 0 ? "" : Str(own.OrderByDescending(v => Date(v, "airDate")).First(), "airDate"),
                ["network"] = Str(s, "network"),
                ["tuneInInfo"] = Str(s, "tuneInInfo"),
                ["showPosition"] = Str(s, "showPosition"),
                ["xboxBackgroundImgURL"] = Url(img + "_bg.jpg"),
            };
        }

        private JObject Topic(JObject t)
        {
            string img = "img/topic/" + Slug(Str(t, "title"));
            var ids = ((t["videos"] as JArray) ?? new JArray()).Select(x => (string)x);
            return new JObject
            {
                ["title"] = Str(t, "title"),
                ["description"] = Str(t, "description"),
                ["detailImageURL"] = Url(img + "_detail.jpg"),
                ["thumbnailImageURL"] = Url(img + "_thumb.jpg"),
                ["videos"] = new JArray(ids.Select(id => TopicVideo(FindVideo(id)))),
            };
        }

        private JObject TopicVideo(JObject v)
        {
            // BaseVideoData keys only; topic videos use "program_id" (not "programID") and carry "title_ID".
            var o = BaseVideo(v);
            o["title_ID"] = Str(v, "titleId");
            return o;
        }

        // ---------------------------------------------------------------- videos (§4.7)

        private JObject BaseVideo(JObject v)
        {
            string pid = Str(v, "platformId");
            return new JObject
            {
                ["title"] = Str(v, "title"),
                ["description"] = Str(v, "description"),
                ["omnitureTag"] = OmnitureTag(v),
                ["originalAirDate"] = Str(v, "airDate"),
                ["program_id"] = Str(v, "programId"),
                ["rating"] = Str(v, "rating"),
                ["siteUrl"] = Url("site/" + pid),
                ["thumbnailImageURL"] = Url("img/" + pid + ".jpg"),
                ["playURL_HLS"] = Url("media/" + pid + ".m3u8?stream=hls"),
                ["totalVideoDuration"] = DurationMs(v),
            };
        }

        private JObject Video(JObject v)
        {
            var o = BaseVideo(v);
            string kind = Kind(v);
            bool longForm = kind != "clip";
            o["adType"] = longForm ? "freewheel" : "none";
            o["airDate"] = Str(v, "airDate");
            o["authenticationEndDate"] = Bool(v, "isBehindWall") == "true" ? Str(v, "expirationDate") : "";
            o["authenticationStartDate"] = Bool(v, "isBehindWall") == "true" ? Str(v, "availableDate") : "";
            o["availableDate"] = Str(v, "availableDate");
            o["cuePoints"] = Str(v, "cuePoints");
            o["episode"] = Num(v, "episode");
            o["expirationDate"] = Str(v, "expirationDate");
            o["isBehindWall"] = Bool(v, "isBehindWall");
            o["isCloseCaption"] = Bool(v, "isCloseCaption");
            o["longForm"] = longForm ? "true" : "false";
            o["mrssLengthType"] = MrssLengthType(kind);
            o["network"] = Network(v);
            o["programID"] = Str(v, "programId");
            o["season"] = Num(v, "season");
            o["seriesName"] = Str(v, "show");
            o["stillImageURL"] = Url("img/" + Str(v, "platformId") + "_still.jpg");
            o["thePlatformId"] = Str(v, "platformId");
            o["tvNtvMix"] = longForm ? "TV" : "NTV";
            o["isFastFollow"] = Bool(v, "isFastFollow");
            o["title_ID"] = Str(v, "titleId"); // not read by VideoData; lets a reader see which title id to ask for
            return o;
        }

        private JObject VideoList(IEnumerable<JObject> list, int? total = null)
        {
            var items = list.ToList();
            return new JObject { ["totalNumber"] = total ?? items.Count, ["Items"] = new JArray(items.Select(Video)) };
        }

        /// <summary>
        /// /title/episode/ae and /title/clip/ae. The app appends, in order: show_name | title_id, deviceId,
        /// filter_by=season&amp;filter_value=N, is_behind_wall=false, then one of range=a-b, get_total, get_season.
        /// </summary>
        private Reply TitleFeed(string kind, Dictionary<string, string> q)
        {
            List<JObject> list;
            string titleId;
            if (q.TryGetValue("title_id", out titleId))
            {
                // Any type. The app sends a featured title id, a topic video's title_ID, or (bookmarks and
                // deep links) a video's platform id, so both ids are accepted.
                var v = videos.FirstOrDefault(x => string.Equals(Str(x, "titleId"), titleId, StringComparison.OrdinalIgnoreCase)
                                                 || string.Equals(Str(x, "platformId"), titleId, StringComparison.OrdinalIgnoreCase));
                if (v == null) return Json(new JObject { ["status"] = "failed" }, 404);
                list = new List<JObject> { v };
            }
            else
            {
                list = videos.Where(v => Kind(v) == kind).ToList();
                string showName;
                if (q.TryGetValue("show_name", out showName))
                    list = list.Where(v => string.Equals(Str(v, "show"), showName, StringComparison.OrdinalIgnoreCase)).ToList();
                string filterBy, filterValue;
                if (q.TryGetValue("filter_by", out filterBy) && filterBy == "season" && q.TryGetValue("filter_value", out filterValue))
                    list = list.Where(v => Num(v, "season") == filterValue.Trim()).ToList();
                string wall;
                if (q.TryGetValue("is_behind_wall", out wall) && (wall.ToLowerInvariant() == "true" || wall.ToLowerInvariant() == "false"))
                    list = list.Where(v => Bool(v, "isBehindWall") == wall.ToLowerInvariant()).ToList();
                list = list.OrderBy(v => (int?)v["season"] ?? 0).ThenBy(v => (int?)v["episode"] ?? 0).ToList(); // stable: clips keep catalog order
            }

            if (q.ContainsKey("get_total"))
                return Json(new JObject { ["totalNumber"] = list.Count });
            if (q.ContainsKey("get_season"))
                return Json(new JObject { ["season"] = new JArray(list.Select(v => (int?)v["season"] ?? 0).Distinct().OrderBy(s => s)
                                                                        .Select(s => s.ToString(CultureInfo.InvariantCulture))) });

            int total = list.Count;
            string range;
            if (q.TryGetValue("range", out range))
            {
                var m = Regex.Match(range, @"^\s*(\d+)\s*-\s*(\d+)\s*$");
                if (!m.Success) return BadRequest("range must be a-b (1-based, inclusive)");
                int a = Math.Max(1, int.Parse(m.Groups[1].Value)), b = int.Parse(m.Groups[2].Value);
                list = b < a ? new List<JObject>() : list.Skip(a - 1).Take(b - a + 1).ToList();
            }
            return Json(VideoList(list, total));
        }

        // ---------------------------------------------------------------- media links (§4.14): SMIL, HLS, captions, ads

        /// <summary>
        /// /media/&lt;platformId&gt;.m3u8 (a video's playURL_HLS). With format=SMIL: the video's SMIL; without: the
        /// stream's HLS playlist, whose segment lengths add up to the video's length. The URL carries a query of its
        /// own (stream=hls), to which the player appends format=, sig= and auth=. A video behind the wall needs a
        /// non-empty auth= (the media token): without one the SMIL is the error form and the stream is refused (403).
        /// Unknown ids: 404.
        /// </summary>
        private Reply Media(string path, Dictionary<string, string> q)
        {
            string name = path.Substring("/media/".Length);
            if (!name.EndsWith(".m3u8", StringComparison.Ordinal)) return NotFound();
            var v = FindByPlatformId(name.Substring(0, name.Length - ".m3u8".Length));
            if (v == null) return NotFound();

            string format, auth;
            bool smil = q.TryGetValue("format", out format) && string.Equals(format, "SMIL", StringComparison.OrdinalIgnoreCase);
            // Any non-empty auth= passes and sig= is never read, so the media token's content is
            // not checked, unlike the video platform, which validates it.
            bool allowed = Bool(v, "isBehindWall") != "true" || (q.TryGetValue("auth", out auth) && auth.Trim().Length > 0);
            if (smil) return Xml(allowed ? Smil(v) : SmilError("This video needs a sign-in with your TV provider.", "InvalidAuthToken"), "application/smil+xml");
            if (!allowed) return new Reply { Status = 403, ContentType = "text/plain; charset=utf-8", Body = "A media token (auth=) is needed for this video." };
            return new Reply { ContentType = "application/vnd.apple.mpegurl", Body = Hls(v) };
        }

        private static readonly XNamespace SmilNs = "http://www.w3.org/2005/SMIL21/Language";

        /// <summary>
        /// par/switch: one video per chapter, the content cut at the cue points (clipBegin/clipEnd as HH:MM:SS);
        /// par/textstream: the DFXP captions when the video has them.
        /// </summary>
        private XElement Smil(JObject v)
        {
            string pid = Str(v, "platformId");
            var cuts = new List<TimeSpan> { TimeSpan.Zero };
            cuts.AddRange(CuePoints(v));
            cuts.Add(Length(v));
            var par = new XElement(SmilNs + "par",
                new XElement(SmilNs + "switch", cuts.Take(cuts.Count - 1).Select((begin, i) => new XElement(SmilNs + "video",
                    new XAttribute("src", Url("media/" + pid + ".m3u8?stream=hls")),
                    new XAttribute("title", "content"),
                    new XAttribute("clipBegin", Clock(begin)),
                    new XAttribute("clipEnd", Clock(cuts[i + 1]))))));
            if (Bool(v, "isCloseCaption") == "true")
                par.Add(new XElement(SmilNs + "textstream", new XAttribute("src", Url("cc/" + pid + ".dfxp")), new XAttribute("type", "application/ttaf+xml")));
            return new XElement(SmilNs + "smil",
                new XElement(SmilNs + "head", new XElement(SmilNs + "meta", new XAttribute("name", "title"), new XAttribute("content", Str(v, "title")))),
                new XElement(SmilNs + "body", new XElement(SmilNs + "seq", par)));
        }

        /// <summary>The SMIL error form: seq/ref with the message in abstract and isException/exception params.</summary>
        private XElement SmilError(string message, string exception)
        {
            return new XElement(SmilNs + "smil", new XElement(SmilNs + "head"),
                new XElement(SmilNs + "body", new XElement(SmilNs + "seq",
                    new XElement(SmilNs + "ref", new XAttribute("src", Url("media/unavailable.m3u8")), new XAttribute("abstract", message),
                        new XElement(SmilNs + "param", new XAttribute("name", "isException"), new XAttribute("value", "true")),
                        new XElement(SmilNs + "param", new XAttribute("name", "exception"), new XAttribute("value", exception))))));
        }

        /// <summary>A VOD HLS media playlist of segments of at most 5 s (segments are not served).</summary>
        private string Hls(JObject v)
        {
            const int target = 5;
            double left = Length(v).TotalSeconds;
            var sb = new StringBuilder("#EXTM3U\n#EXT-X-VERSION:3\n#EXT-X-PLAYLIST-TYPE:VOD\n#EXT-X-TARGETDURATION:" + target + "\n#EXT-X-MEDIA-SEQUENCE:0\n");
            for (int i = 0; left > 0; i++, left -= target)
            {
                sb.Append("#EXTINF:").Append(Math.Min(target, left).ToString("0.000", CultureInfo.InvariantCulture)).Append(",\n");
                sb.Append(Str(v, "platformId")).Append('/').Append(i).Append(".ts\n");
            }
            return sb.Append("#EXT-X-ENDLIST\n").ToString();
        }

        /// <summary>/cc/&lt;platformId&gt;.dfxp: a tiny DFXP document (one caption per chapter) for videos with captions.</summary>
        private Reply Captions(string path)
        {
            string name = path.Substring("/cc/".Length);
            if (!name.EndsWith(".dfxp", StringComparison.Ordinal)) return NotFound();
            var v = FindByPlatformId(name.Substring(0, name.Length - ".dfxp".Length));
            if (v == null || Bool(v, "isCloseCaption") != "true") return NotFound();
            XNamespace tt = "http://www.w3.org/2006/10/ttaf1";
            var cuts = new List<TimeSpan> { TimeSpan.Zero };
            cuts.AddRange(CuePoints(v));
            cuts.Add(Length(v));
            var div = new XElement(tt + "div", cuts.Take(cuts.Count - 1).Select((begin, i) => new XElement(tt + "p",
                new XAttribute("begin", Clock(begin) + ".500"),
                new XAttribute("end", Clock(begin + TimeSpan.FromSeconds(3) < cuts[i + 1] ? begin + TimeSpan.FromSeconds(3) : cuts[i + 1]) + ".000"),
                Str(v, "title") + ", part " + (i + 1) + ".")));
            return Xml(new XElement(tt + "tt", new XAttribute(XNamespace.Xml + "lang", "en"), new XElement(tt + "head"), new XElement(tt + "body", div)), "application/ttaf+xml");
        }

        /// <summary>
        /// The ad server (config fwAdProviderServerURL): whatever the slots asked for, one 3-second linear ad, as VAST 2.0.
        /// </summary>
        private Reply Ad()
        {
            var linear = new XElement("Linear",
                new XElement("Duration", "00:00:03"),
                new XElement("MediaFiles", new XElement("MediaFile",
                    new XAttribute("delivery", "progressive"), new XAttribute("type", "video/mp4"),
                    new XAttribute("width", "1280"), new XAttribute("height", "720"), Url("media/ad.mp4"))));
            var inline = new XElement("InLine",
                new XElement("AdSystem", "FeedServer"),
                new XElement("AdTitle", "Stand-in ad"),
                new XElement("Impression", Url("ads/impression")),
                new XElement("Creatives", new XElement("Creative", linear)));
            var vast = new XElement("VAST", new XAttribute("version", "2.0"), new XElement("Ad", new XAttribute("id", "standin-ad-1"), inline));
            return Xml(vast, "text/xml");
        }

        private static Reply Xml(XElement root, string contentType)
        {
            return new Reply { ContentType = contentType + "; charset=utf-8", Body = root.ToString(SaveOptions.DisableFormatting) };
        }

        private JObject FindByPlatformId(string platformId)
        {
            return videos.FirstOrDefault(x => string.Equals(Str(x, "platformId"), platformId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The video's length: catalog "duration", in seconds.</summary>
        private static TimeSpan Length(JObject v) { return TimeSpan.FromSeconds((int?)v["duration"] ?? 0); }

        /// <summary>Feeds give the length in milliseconds (the app reads totalVideoDuration with TimeSpan.FromMilliseconds).</summary>
        private static string DurationMs(JObject v) { return ((long)Length(v).TotalMilliseconds).ToString(CultureInfo.InvariantCulture); }

        /// <summary>The cue points strictly inside the video, in order.</summary>
        private static List<TimeSpan> CuePoints(JObject v)
        {
            var length = Length(v);
            return Str(v, "cuePoints").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(c => TimeSpan.Parse(c.Trim(), CultureInfo.InvariantCulture))
                .Where(c => c > TimeSpan.Zero && c < length).OrderBy(c => c).ToList();
        }

        private static string Clock(TimeSpan t) { return ((int)t.TotalHours).ToString("00") + t.ToString(@"\:mm\:ss", CultureInfo.InvariantCulture); }

        // ---------------------------------------------------------------- search (§4.12)

        private static readonly Regex Bq = new Regex(
            @"^\(and '((?:[^'\\]|\\.)*)' (asset_type:'SHOW'|facet_is_long_form:'true'|facet_is_long_form:'false')\)$",
            RegexOptions.Singleline);

        private Reply Search(Dictionary<string, string> q)
        {
            string text, bq, filter = "all";
            if (q.TryGetValue("bq", out bq))
            {
                var m = Bq.Match(bq);
                if (!m.Success) return BadRequest("unsupported bq: " + bq);
                text = Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1"); // undo \\ and \'
                filter = m.Groups[2].Value == "asset_type:'SHOW'" ? "shows"
                       : m.Groups[2].Value.EndsWith("'true'") ? "long" : "short";
            }
            else if (!q.TryGetValue("q", out text))
            {
                return BadRequest("search needs q= or bq=");
            }

            int size = IntParam(q, "size", 10), start = IntParam(q, "start", 0);
            var hits = new List<JObject>();
            if (filter == "all" || filter == "shows")
                hits.AddRange(shows.Where(s => Matches(text, Str(s, "showID"), Str(s, "description"))).Select(ShowHit));
            if (filter != "shows")
                hits.AddRange(videos.Where(v => filter == "all" || (filter == "long") == (Kind(v) != "clip"))
                                    .Where(v => Matches(text, Str(v, "title"), Str(v, "show"), Str(v, "description")))
                                    .Select(VideoHit));

            return Json(new JObject
            {
                ["hits"] = new JObject
                {
                    ["found"] = hits.Count,
                    ["start"] = start,
                    ["hit"] = new JArray(hits.Skip(start).Take(size)),
                }
            });
        }

        private static bool Matches(string text, params string[] fields)
        {
            text = (text ?? "").Trim();
            return fields.Any(f => f.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        private JObject ShowHit(JObject s)
        {
            string id = Str(s, "showID");
            string img = "img/show/" + Slug(id);
            return new JObject
            {
                ["id"] = "show_" + Slug(id),
                ["data"] = Arrays(new JObject
                {
                    ["asset_type_ret"] = "SHOW",
                    ["title"] = id,
                    ["description"] = Str(s, "description"),
                    ["network"] = Str(s, "network"),
                    ["grid_image_url"] = Url(img + "_grid.jpg"),
                    ["thumbnail_image_url"] = Url(img + "_thumb.jpg"),
                    ["tune_in_info"] = Str(s, "tuneInInfo"),
                    ["xbox_background_img_url"] = Url(img + "_bg.jpg"),
                })
            };
        }

        private JObject VideoHit(JObject v)
        {
            var f = Video(v);
            string show = Str(v, "show");
            var s = shows.FirstOrDefault(x => Str(x, "showID") == show);
            return new JObject
            {
                ["id"] = Str(v, "platformId"),
                ["data"] = Arrays(new JObject
                {
                    ["ad_type"] = f["adType"],
                    ["air_date"] = f["airDate"],
                    ["asset_type_ret"] = "VIDEO",
                    ["authentication_end_date"] = f["authenticationEndDate"],
                    ["authentication_start_date"] = f["authenticationStartDate"],
                    ["available_date"] = f["availableDate"],
                    ["cue_points"] = f["cuePoints"],
                    ["description"] = f["description"],
                    ["episode"] = f["episode"],
                    ["expiration_date"] = f["expirationDate"],
                    ["grid_image_url"] = Url("img/" + Str(v, "platformId") + "_g.jpg"),
                    ["is_behind_wall"] = f["isBehindWall"],
                    ["is_close_caption"] = f["isCloseCaption"],
                    ["is_long_form"] = f["longForm"],
                    ["mrss_length_type"] = f["mrssLengthType"],
                    ["network"] = f["network"],
                    ["omniture_tag"] = f["omnitureTag"],
                    ["original_air_date"] = f["originalAirDate"],
                    ["platform_id"] = f["thePlatformId"],
                    ["program_id"] = f["programID"],
                    ["rating"] = f["rating"],
                    ["season"] = f["season"],
                    ["series_name"] = show,
                    ["series_title"] = show,
                    ["still_image_url"] = f["stillImageURL"],
                    ["thumbnail_image_url"] = f["thumbnailImageURL"],
                    ["title"] = f["title"],
                    ["total_video_duration"] = f["totalVideoDuration"],
                    ["tune_in_info"] = s == null ? "" : Str(s, "tuneInInfo"),
                    ["video_url_hls"] = f["playURL_HLS"],
                    ["site_url"] = f["siteUrl"],
                    ["xbox_background_img_url"] = s == null ? "" : Url("img/show/" + Slug(show) + "_bg.jpg"),
                })
            };
        }

        /// <summary>Every search data field is a one-element array.</summary>
        private static JObject Arrays(JObject o)
        {
            var r = new JObject();
            foreach (var p in o.Properties()) r[p.Name] = new JArray(p.Value.DeepClone());
            return r;
        }

        // ---------------------------------------------------------------- helpers

        private string Url(string path) { return BaseUrl + path; }

        private static List<JObject> Objects(JObject catalog, string key)
        {
            return ((catalog[key] as JArray) ?? new JArray()).Cast<JObject>().ToList();
        }

        private static string Str(JObject o, string key) { return (string)o[key] ?? ""; }

        /// <summary>Numbers are written as numeric strings, as the real feeds do.</summary>
        private static string Num(JObject o, string key) { return ((int?)o[key] ?? 0).ToString(CultureInfo.InvariantCulture); }

        private static string Bool(JObject o, string key) { return (bool?)o[key] == true ? "true" : "false"; }

        private static string Kind(JObject v) { return Str(v, "kind"); }

        private static DateTimeOffset Date(JObject v, string key)
        {
            DateTimeOffset d;
            return DateTimeOffset.TryParse(Str(v, key), CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : DateTimeOffset.MinValue;
        }

        private static string MrssLengthType(string kind)
        {
            return kind == "episode" ? "Episode" : kind == "clip" ? "Clip" : kind == "movie" ? "Feature_Film" : "";
        }

        private string Network(JObject v)
        {
            var s = shows.FirstOrDefault(x => Str(x, "showID") == Str(v, "show"));
            return s != null ? Str(s, "network") : Str(v, "network");
        }

        private static string OmnitureTag(JObject v)
        {
            string show = Str(v, "show");
            switch (Kind(v))
            {
                case "episode": return Slug(show) + ":s" + Num(v, "season") + ":e" + Num(v, "episode");
                case "clip": return Slug(show) + ":clip:" + Slug(Str(v, "title"));
                default: return "movie:" + Slug(Str(v, "title"));
            }
        }

        private static string Slug(string s)
        {
            return Regex.Replace((s ?? "").ToLowerInvariant(), "[^a-z0-9]+", "-").Trim('-');
        }

        private JObject FindVideo(string titleId)
        {
            return videos.FirstOrDefault(v => Str(v, "titleId") == titleId);
        }

        private static int IntParam(Dictionary<string, string> q, string key, int fallback)
        {
            string s;
            int n;
            return q.TryGetValue(key, out s) && int.TryParse(s, out n) && n >= 0 ? n : fallback;
        }

        /// <summary>Splits the raw query; a key without '=' (get_total, get_season) maps to "". First value wins.</summary>
        private static Dictionary<string, string> ParseQuery(string query)
        {
            var result = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var part in query.Split('&'))
            {
                if (part.Length == 0) continue;
                int eq = part.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? part : part.Substring(0, eq));
                string value = eq < 0 ? "" : WebUtility.UrlDecode(part.Substring(eq + 1));
                if (!result.ContainsKey(key)) result[key] = value;
            }
            return result;
        }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Fails early on a catalog the app could not use (duplicate ids, dangling references).</summary>
        private void CheckCatalog()
        {
            var problems = new List<string>();
            void Unique(IEnumerable<string> ids, string what)
            {
                foreach (var g in ids.GroupBy(x => x, StringComparer.OrdinalIgnoreCase).Where(g => g.Count() > 1))
                    problems.Add("duplicate " + what + " '" + g.Key + "'");
            }
            Unique(shows.Select(s => Str(s, "showID")), "showID");
            Unique(videos.Select(v => Str(v, "titleId")).Concat(videos.Select(v => Str(v, "platformId"))), "titleId/platformId");
            Unique(providers.Select(p => Str(p, "mvpd")), "mvpd");
            foreach (var v in videos)
            {
                if (MrssLengthType(Kind(v)) == "") problems.Add("video " + Str(v, "titleId") + ": unknown kind '" + Kind(v) + "'");
                if (Kind(v) != "movie" && !shows.Any(s => Str(s, "showID") == Str(v, "show")))
                    problems.Add("video " + Str(v, "titleId") + ": unknown show '" + Str(v, "show") + "'");
            }
            foreach (var t in topics)
                foreach (var id in ((t["videos"] as JArray) ?? new JArray()).Select(x => (string)x))
                    if (FindVideo(id) == null) problems.Add("topic " + Str(t, "title") + ": unknown video '" + id + "'");
            foreach (var f in featured)
            {
                string type = Str(f, "linkType"), target = Str(f, "linkRef");
                if (type == "s" && !shows.Any(s => string.Equals(Str(s, "showID"), target, StringComparison.OrdinalIgnoreCase)))
                    problems.Add("featured: unknown show '" + target + "'");
                if ((type == "e" || type == "c") && FindVideo(target) == null)
                    problems.Add("featured: unknown title id '" + target + "'");
            }
            if (problems.Count > 0) throw new InvalidDataException("catalog.json: " + string.Join("; ", problems));
        }
    }

    public static class Program
    {
        public static int Main()
        {
            int port = 8765;
            string env = Environment.GetEnvironmentVariable("FEED_PORT");
            if (!string.IsNullOrEmpty(env) && !int.TryParse(env, out port))
            {
                Console.Error.WriteLine("FEED_PORT is not a number: " + env);
                return 2;
            }

            string dataDir = Path.Combine(AppContext.BaseDirectory, "data");
            using (var server = new FeedServer(port, dataDir))
            {
                server.Start();
                Console.WriteLine("FeedServer listening on " + server.BaseUrl + " (data " + dataDir + "); press Ctrl+C to stop.");

                var done = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
                done.Wait();
            }
            return 0;
        }
    }
}
