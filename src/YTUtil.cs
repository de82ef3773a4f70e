/*
 * Builds a YouTube watch-page address only for ids of exactly 11 letters, digits, '_' or '-', and
 * reads a clip's timed-text track list from YouTube's XML reply. Each track element of that reply
 * becomes a YTSubTrack, whose language code and name come from its attributes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace MelvoVex.LaMP
{
    public enum YTRecordAction { Add, Edit };

    public static class YTUtil
    {
        /// <summary>
        /// The anchors make the whole id match, so a 12-character id or one holding a space gives
        /// "".
        /// </summary>
        static Regex reVideoId = new Regex("^[A-Za-z0-9_-]{11}$");

        /// <summary>
        /// The clip's YouTube watch page, or "" when id_video is not a YouTube video id.
        /// </summary>
        public static string GetUrlVideoById(string id_video)
        {
            if (id_video == null || !reVideoId.IsMatch(id_video))
                return "";
            return "https://www.youtube.com/watch?v=" + id_video;
        }
    }

    /// <summary>
    /// YouTube's list of the timed-text tracks of a clip.
    /// </summary>
    [Serializable]
    [XmlRoot("transcript_list")]
    public class YTSubTracks
    {
        YTSubTrack[] _tracks = new YTSubTrack[0];

        [XmlElement("track")]
        public YTSubTrack[] tracks
        {
            get { return _tracks; }
            // A null value from the caller or the serializer is stored as an empty array, so
            // tracks is never null.
            set { _tracks = value ?? new YTSubTrack[0]; }
        }

        /// <summary>
        /// A failed request or an unreadable reply gives an empty list, which is traced.
        /// </summary>
        public static YTSubTracks DownloadSubTrackList(string id_video)
        {
            // Any failure inside the try leaves this empty list as the result, never null.
            YTSubTracks ytsTracks = new YTSubTracks();
            Uri uri = new Uri("http://www.youtube.com/api/timedtext?type=list&v=" + id_video + "&asrs=1", UriKind.Absolute);
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                using (StreamReader sr = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(YTSubTracks));
                    ytsTracks = (YTSubTracks)ser.Deserialize(sr);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("DownloadSubTrackList(" + id_video + "): " + ex.ToString());
            }
            return ytsTracks;
        }
    }

    [Serializable]
    public class YTSubTrack
    {
        /// <summary>
        /// Both fields map to XML attributes named after the fields, lang_code and name.
        /// </summary>
        [XmlAttribute]
        public string lang_code = "";
        [XmlAttribute]
        public string name = "";
    }
}
