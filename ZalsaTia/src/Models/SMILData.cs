using System;
using System.Collections.Generic;
using System.Xml;

namespace ZalsaTia.Models
{
    /// <summary>
    /// Represent the SMIL XML response
    /// </summary>
    public class SMILData : SeldaRel.Services.XmlResponseData
    {
        /// <summary>
        /// Gets the closed captioning URL
        /// </summary>
        public string DFXPClosedCaptioningURL { get; private set; }

        /// <summary>
        /// Gets the closed captioning URL
        /// </summary>
        public string SCCClosedCaptioningURL { get; private set; }

        /// <summary>
        /// Gets if this is an exception
        /// </summary>
        public bool IsException { get; private set; }

        /// <summary>
        /// Gets the exception detail
        /// </summary>
        public string ExceptionDetail { get; private set; }

        /// <summary>
        /// Gets the error message
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Gets the chapter time list
        /// </summary>
        public readonly List<ChapterData> AllChapters = new List<ChapterData>();

        /// <summary>
        /// Gets the chapter time list
        /// </summary>
        public readonly List<ChapterData> AdChapters = new List<ChapterData>();


        #region MIME Types
        private const string MIME_TTAF = "application/ttaf+xml";
        private const string MIME_SCC = "text/scc";
        #endregion

        /// <summary>
        /// Reads the root child elements of the SMIL response.
        /// </summary>
        /// <param name="response">The XML reader.</param>
        protected override void ReadElement(XmlReader response)
        {
            // Only the body element is read. Other root children are ignored.
            var localName = response.LocalName;
            switch (localName)
            {
                case "body":
                    {
                        SeldaRel.Helpers.XmlHelper.ReadFromXml(response, this.ReadBodyElement);
                        break;
                    }
            }
        }

        /// <summary>
        /// Reads the body element.
        /// </summary>
        /// <param name="response">The XML reader.</param>
        private void ReadBodyElement(XmlReader response)
        {
            var localName = response.LocalName;
            switch (localName)
            {
                case "seq":
                    {
                        SeldaRel.Helpers.XmlHelper.ReadFromXml(response, this.ReadSeqElement);
                        break;
                    }
            }
        }

        /// <summary>
        /// Reads the seq element.
        /// </summary>
        /// <param name="response">The XML reader.</param>
        private void ReadSeqElement(XmlReader response)
        {
            var localName = response.LocalName;
            switch (localName)
            {
                // A par element holds caption streams, and a ref element holds the error details.
                case "par":
                    {
                        SeldaRel.Helpers.XmlHelper.ReadFromXml(response, this.ReadParElement);
                        return;
                    }
                case "ref":
                    {
                        if (response.HasAttributes)
                        {
                            // The ref's abstract attribute becomes the error message; it is null
                            // when absent.
                            ErrorMessage = response.GetAttribute("abstract");
                        }
                        SeldaRel.Helpers.XmlHelper.ReadFromXml(response, this.ReadRefElement);
                        return;
                    }
                default:
                    return;
            }
        }

        /// <summary>
        /// Reads the par element.
        /// </summary>
        /// <param name="response">The XML reader.</param>
        private void ReadParElement(XmlReader response)
        {
            var localName = response.LocalName;

            switch (localName)
            {
                case "switch":
                    {
                        SeldaRel.Helpers.XmlHelper.ReadFromXml(response, this.ReadSwitchElement);
                        break;
                    }
                case "textstream":
                    {
                        if (response.HasAttributes)
                        {
                            // The first textstream of each type wins, and later ones are ignored.
                            // The type is read separately for each check, so one element could
                            // satisfy either.
                            if (string.IsNullOrEmpty(DFXPClosedCaptioningURL))
                            {
                                var type = response.GetAttribute("type");
                                // Equals on the constant is false when the type attribute is
                                // missing, so no caption URL is set from that element.
                                if (MIME_TTAF.Equals(type))
                                {
                                    DFXPClosedCaptioningURL = response.GetAttribute("src") ;
                                }
                            }

                            if (string.IsNullOrEmpty(SCCClosedCaptioningURL))
                            {
                                var type = response.GetAttribute("type");
                                if (MIME_SCC.Equals(type))
                                {
                                    SCCClosedCaptioningURL = response.GetAttribute("src");
                                }
                            }

                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Reads the switch element.
        /// </summary>
        /// <param name="response">The XML reader.</param>
        private void ReadSwitchElement(XmlReader response)
        {
            var localName = response.LocalName;
            switch (localName)
            {
                case "video":
                    {
                        // Only one swtich/video may contain the clipBegin and clipEnd attributes
                        if (response.HasAttributes)
                        {
                            if (response.GetAttribute("title") == "ad")
                            {
                                AddAdChapter(ToTimeSpan(response.GetAttribute("clipBegin")), ToTimeSpan(response.GetAttribute("clipEnd")));
                            }
                            else
                            {
                                AddAllChapter(ToTimeSpan(response.GetAttribute("clipBegin")));
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Reads the ref element and its param children.
        /// </summary>
        /// <param name="response">The XML reader.</param>
        private void ReadRefElement(XmlReader response)
        {
            var localName = response.LocalName;
            switch (localName)
            {
                case "param":
                    {
                        if (response.HasAttributes)
                        {
                            // isException is set only by the exact, case-sensitive value "true".
                            // Any other value leaves it false.
                            if (response.GetAttribute("name") == "isException")
                            {
                                if (response.GetAttribute("value") == "true")
                                {
                                    IsException = true;
                                }
                            }
                            else if (response.GetAttribute("name") == "exception")
                            {
                                ExceptionDetail = response.GetAttribute("value");
                            }
                        }
                        break;
                    }
            }
        }


        /// <summary>
        /// Adds the chapter time (clipEnd/clipBegin).
        /// </summary>
        /// <param name="clipBegin">The clip begin.</param>
        /// <param name="clipEnd">The clip end.</param>
        private void AddAdChapter(TimeSpan clipBegin, TimeSpan clipEnd)
        {
            AddToChapter(AdChapters, clipBegin, clipEnd);
        }

        /// <summary>
        /// Regular chapters have only a start, so their End is always zero.
        /// </summary>
        private void AddAllChapter(TimeSpan clipBegin)
        {
            AddToChapter(AllChapters, clipBegin, TimeSpan.Zero);
        }

        private void AddToChapter(List<ChapterData> chapters, TimeSpan clipBegin, TimeSpan clipEnd)
        {
            // A zero start is never added. That drops a chapter at 00:00:00 as well as any missing
            // time, since those parse to zero.
            if (clipBegin != TimeSpan.Zero)
            {
                chapters.Add(new ChapterData()
                {
                    Start = clipBegin,
                    End = clipEnd
                });
            }
        }
        /// <summary>
        /// Set from ALNEBEXProvider time string to TimeSpan type
        /// </summary>
        /// <param name="time">Time string of format HH:MM:SS</param>
        /// <returns>TimeSpan for the given string</returns>
        private TimeSpan ToTimeSpan(string time)
        {
            // Parts run right to left as seconds, minutes, hours. "01:02:03" gives 1h2m3s, "02:03"
            // gives 2m3s and "45" gives 45s. Four or more parts give zero. "00:90:00" is accepted
            // as 1h30m. A non-numeric part throws FormatException, and one above 32767 throws
            // OverflowException.
            TimeSpan ts = TimeSpan.Zero;
            if (!string.IsNullOrEmpty(time))
            {
                string[] lstTimes = time.Split(new[] { ':' });
                if (lstTimes.Length == 3)
                {
                    ts = new TimeSpan(Convert.ToInt16(lstTimes[0]), Convert.ToInt16(lstTimes[1]), Convert.ToInt16(lstTimes[2]));
                }
                else if (lstTimes.Length == 2)
                {
                    ts = new TimeSpan(0, Convert.ToInt16(lstTimes[0]), Convert.ToInt16(lstTimes[1]));
                }
                else if (lstTimes.Length == 1)
                {
                    ts = new TimeSpan(0, 0, Convert.ToInt16(lstTimes[0]));
                }
            }
            return ts;
        }
    }
}
