using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;

namespace MelvoVex.LaMP
{
    /// <summary>
    /// Where a subtitle track comes from: an .srt file beside the video or a YouTube track.
    /// </summary>
    public enum SubStoreType { Srt, YT_CC };

    /// <summary>
    /// One subtitle line. The end is kept as a duration, so moving the start by an offset moves
    /// the whole line.
    /// </summary>
    public class SubFrame
    {
        public TimeSpan startPosition;
        public TimeSpan duration;
        public int number = -1;
        public string text = "";

        public SubFrame(TimeSpan startPosition, TimeSpan endPosition, string text)
        {
            this.startPosition = startPosition;
            this.duration = endPosition - startPosition;
            this.text = text;
        }

        public TimeSpan endPosition
        {
            get { return startPosition + duration; }
            set { duration = value - startPosition; }
        }
    }

    public class Subtitle
    {
        public List<SubFrame> frames = new List<SubFrame>();

        static Regex reFormatTags = new Regex(@"</?\s*(i|b|u|s|font)(\s[^>]*)?>", RegexOptions.IgnoreCase);

        /// <summary>
        /// Drops formatting tags (&lt;i&gt;, &lt;b&gt;, &lt;font ...&gt; and the like), decodes
        /// HTML entities and trims the line.
        /// </summary>
        public static string PrepareText(string text)
        {
            if (string.IsNullOrEmpty(text)) return "";
            string s = reFormatTags.Replace(text, "");
            s = WebUtility.HtmlDecode(s);
            return s.Trim();
        }

        /// <summary>
        /// Called before frame number cap_num is added: where it starts before the previous frame
        /// ends, the previous frame is cut at the new start, so two frames never show at once.
        /// </summary>
        public static void CorrectStartOverEnd(ref SubFrame subFrame, ref List<SubFrame> subFrames, int cap_num)
        {
            if (cap_num < 1 || cap_num > subFrames.Count) return;
            SubFrame prev = subFrames[cap_num - 1];
            if (prev.endPosition > subFrame.startPosition)
                prev.endPosition = (subFrame.startPosition > prev.startPosition) ? subFrame.startPosition : prev.startPosition;
        }

        /// <summary>
        /// YouTube timed text (start and dur in seconds) as numbered frames.
        /// </summary>
        public static Subtitle ConvertYTSubToSubtitle(string id_sub, YTSubFrames ytSubFrames)
        {
            Subtitle sub = new Subtitle();
            if (ytSubFrames == null || ytSubFrames.texts == null) return sub;
            for (int i = 0; i < ytSubFrames.texts.Length; i++)
            {
                YTSubFrame yf = ytSubFrames.texts[i];
                TimeSpan start = TimeSpan.FromMilliseconds((double)(yf.start * 1000));
                SubFrame sf = new SubFrame(start, start + TimeSpan.FromMilliseconds((double)(yf.dur * 1000)), yf.text);
                sf.number = i;
                CorrectStartOverEnd(ref sf, ref sub.frames, i);
                sub.frames.Add(sf);
            }
            return sub;
        }
    }
}
