namespace ZalsaTia.Models
{
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Settings and text splitting for a page that shows long text in segments.
    /// </summary>
    public class LargeInformationPageData
    {
        public string PageTitle { get; set; }
        public LoadLargeInformationProvider LoadLargeInformationProvider { get; set; }
        private int charactersPerLine = 60;
        private int linesPerSegment = 200;

        public int CharactersPerLine
        {
            get
            {
                return this.charactersPerLine;
            }

            set
            {
                this.charactersPerLine = value;
            }
        }

        public int LinesPerSegment
        {
            get
            {
                return this.linesPerSegment;
            }

            set
            {
                this.linesPerSegment = value;
            }
        }

        /// <summary>
        /// Splits text at newlines into segments of at most LinesPerSegment estimated screen lines;
        /// a null string gives an empty list.
        /// </summary>
        public List<string> BreakDownLargeString(string s)
        {
            List<string> runs = new List<string>();
            if (s == null)
            {
                return runs;
            }

            int start = 0;
            int end;
            int strlen = s.Length;
            do
            {
                StringBuilder sb = new StringBuilder();
                int line = 0;
                while (true)
                {
                    // Nothing left of the text ends the split.
                    if (start >= strlen)
                    {
                        end = -1;
                        break;
                    }

                    // End of the current line of text
                    end = s.IndexOf('\n', start + 1);
                    if (end < start)
                    {
                        // No further new line: take the rest of the string
                        end = strlen - 1;
                    }

                    int thisLength = end - start + 1;
                    // Estimate the number of screen lines this run takes, rounding up
                    int thisStringLines = (int)((thisLength * 1.0 / CharactersPerLine) + 0.999);
                    // A segment always takes at least one run, even when that run alone exceeds
                    // the limit.
                    if ((line + thisStringLines > LinesPerSegment) && (line > 0))
                    {
                        // The segment is full, continue in the next one
                        break;
                    }

                    line += thisStringLines;
                    sb.Append(s.Substring(start, thisLength));

                    // Start after the last '\n'
                    start = end + 1;
                }

                runs.Add(sb.ToString());
            }
            while (end >= start);

            return runs;
        }
    }
}
