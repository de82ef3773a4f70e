/*
 * Reads subtitle cues from SRT files and from timedtext XML transcripts, which are downloaded over
 * HTTP or read from disk. Each cue's text goes through Subtitle.PrepareText, and transcripts can
 * be written back to XML. A separate updater path sends a "get_ytv_langs" request and replaces the
 * shared lampUpdater.ytvResponse list under a lock. That list is either a single error entry or
 * the parsed "id;lang" pairs whose videos are not already in the video list folder.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.Net;

namespace MelvoVex.LaMP
{
    public class SubSrt
    {
        /// <summary>
        /// Collects errors as dictionary keys, so identical messages collapse into one. After both
        /// streams are closed, all errors are thrown together as one Exception, and the frames
        /// parsed so far never reach the caller.
        /// </summary>
        public static List<SubFrame> ReadSrtFile(string pathSubtitle)
        {
            List<SubFrame> subFrames = new List<SubFrame>();
            FileStream fstream = null;
            StreamReader sr = null;
            Dictionary<string, int> exceptions = new Dictionary<string, int>();
            try
            {
                fstream = new FileStream(pathSubtitle, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                sr = new StreamReader(fstream, Encoding.Default);
                bool initialized = false;
                TimeSpan startTime = TimeSpan.Zero;
                // Stays equal to subFrames.Count - 1, because it is incremented only right before
                // each Add. Text lines can therefore index the current cue directly, and the first
                // cue gets number 0.
                int cap_num = -1; // must number of nowCaption
                string readLine;
                while ((readLine = sr.ReadLine()) != null)
                {
                    if (readLine.Contains("-->"))
                    {//00:01:15,096 --> 00:01:16,476
                        // Set even if parsing below fails, so the text lines that follow still
                        // reach the startTime check.
                        initialized = true;
                        string strLine = readLine;
                        // Reset before parsing. If the line has fewer than two parts or the start
                        // fails to parse, startTime stays MinValue and the following text is not
                        // appended to the previous cue.
                        startTime = TimeSpan.MinValue;
                        if (strLine == null) continue;
                        if (strLine.Length == 0) continue;

                        // "00:01:15,096 --> 00:01:16,476" becomes "00:01:15.096 --> 00:01:16.476".
                        // Splitting on "-", ">" and " " with empty entries removed then yields
                        // "00:01:15.096" and "00:01:16.476", which TimeSpan.Parse reads.
                        strLine = strLine.Replace(",", ".");
                        string[] parts1 = strLine.Split(new string[] { "-", ">", " " }, StringSplitOptions.RemoveEmptyEntries);
                        if (parts1.Length < 2)
                            continue;
                        TimeSpan endTime = TimeSpan.Zero;
                        try
                        {
                            startTime = TimeSpan.Parse(parts1[0]);
                            endTime = TimeSpan.Parse(parts1[1]);
                        }
                        catch (Exception e)
                        {
                            // Parsing continues after a bad timing line, but the recorded key
                            // makes the whole call throw at the end.
                            exceptions["TimeSpan.Parse error:" + e.Message] = 0;
                            Trace.TraceError("ReadSrtFile: TimeSpan.Parse error: " + e.ToString());
                            continue;
                        }
                        cap_num++;
                        SubFrame subFrame = new SubFrame(startTime, endTime, "");
                        subFrame.number = cap_num;
                        // Receives the new frame and the list before the frame is added, with
                        // cap_num as its number.
                        Subtitle.CorrectStartOverEnd(ref subFrame, ref subFrames, cap_num);
                        subFrame.text = Subtitle.PrepareText(subFrame.text);
                        subFrames.Add(subFrame);
                    }
                    else
                    {//текст
                        // Lines before the first timing line, or after a blank line has closed a
                        // cue, are dropped.
                        if (!initialized) continue;
                        if (string.IsNullOrEmpty(readLine))
                        {
                            // A blank line ends the cue, so nothing more is appended until the
                            // next "-->" line.
                            initialized = false; // видимо конец титра, следую  пустая строка
                            continue;
                        }

                        readLine = Subtitle.PrepareText(readLine);

                        // MinValue marks a timing line that gave no cue; its text lines are
                        // skipped. A cue may start at zero.
                        if (startTime != TimeSpan.MinValue)
                        {
                            // Each line is prepared separately and followed by a NewLine. For
                            // example, "Hello" and "World" become "Hello", NewLine, "World",
                            // NewLine.
                            subFrames[cap_num].text += readLine + Environment.NewLine;
                            continue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                exceptions["Srt file '" + pathSubtitle + "' reading error: " + ex.Message] = 0;
                Trace.TraceError("ReadSrtFile: " + ex.ToString());
            }
            // Closing the StreamReader also closes the FileStream it wraps by default.
            if (sr != null) sr.Close();
            sr = null;
            if (fstream != null) fstream.Close();
            fstream = null;
            // Если есть после анализа заполненные ошибки, сообщить их в генерируемом Exception
            if (exceptions.Count > 0)
            {
                // Joins every distinct message with CRLF into the single exception text.
                string str = "";
                foreach (string s in exceptions.Keys)
                {
                    str += s + "\r\n";
                }
                throw new Exception(str);
            }
            return subFrames;
        }

    }

    /// <summary>
    /// XmlSerializer maps the "transcript" root and its "text" elements onto this type. Its array
    /// is null until deserialization fills it.
    /// </summary>
    [Serializable]
    [XmlRoot("transcript")]
    public class YTSubFrames
    {
        YTSubFrame[] _texts;

        [XmlElement("text")]
        public YTSubFrame[] texts
        {
            get { return _texts; }
            set { _texts = value; }
        }

        /// <summary>
        /// Splits id_sub into a language code and a name, then requests that track as XML. An
        /// invalid id_sub or an empty body returns an instance whose texts is null. Errors from
        /// GetResponse are not caught here. A deserialize failure is only traced and returns the
        /// empty instance. A failure in PrepareTexts is also traced and returns the deserialized
        /// one.
        /// </summary>
        public static YTSubFrames DownloadSub(string id_video, string id_sub)
        {
            YTSubFrames yTSubFrames = new YTSubFrames();
            //id_sub: ru_RU#Name,
            string lang_code = "";
            string lang_default_name = "";
            if (!YTVideo.GetLangAndNameFromIdSub(id_sub, ref lang_code, ref lang_default_name))
            {
                Trace.TraceWarning("DownloadSub: id_sub is not valid: '{0}'.", id_sub);
                return yTSubFrames;
            }
            // The language code and name are escaped, while id_video is inserted as given.
            Uri searchUri = new Uri("http://video.google.com/timedtext?v=" + id_video + "&type=track&lang=" + Uri.EscapeDataString(lang_code) + "&name=" + Uri.EscapeDataString(lang_default_name)
                , UriKind.Absolute);
            HttpWebRequest webreq = (HttpWebRequest)WebRequest.Create(searchUri);
            string xmlSub;
            using (HttpWebResponse webres = (HttpWebResponse)webreq.GetResponse())
            using (StreamReader reader = new StreamReader(webres.GetResponseStream(), Encoding.UTF8))
                xmlSub = reader.ReadToEnd();
            if (string.IsNullOrEmpty(xmlSub))
            {
                Trace.TraceWarning("empty xmlSub");
                return yTSubFrames;
            }
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(YTSubFrames));
                yTSubFrames = (YTSubFrames)ser.Deserialize(new StringReader(xmlSub));
                yTSubFrames.PrepareTexts();
            }
            catch (Exception eser)
            {
                Trace.TraceError("DownloadSub error: " + eser.ToString());
                Trace.TraceError("Unresolved xmlSub: " + xmlSub);
            }
            return yTSubFrames;
        }

        /// <summary>
        /// Overwrites each frame's text in place through the array reference. It needs texts to be
        /// non-null.
        /// </summary>
        void PrepareTexts()
        {
            for (int i = 0; i < texts.Length; i++)
            {
                YTSubFrame subframe = texts[i];
                subframe.text = Subtitle.PrepareText(subframe.text);
            }
        }

        /// <summary>
        /// Any read or deserialize failure is traced and returns a fresh empty instance. A second
        /// reader reopens the file only to copy its raw content into the trace message. That open
        /// works alongside fs, because fs was opened read-only with FileShare.ReadWrite.
        /// </summary>
        internal static YTSubFrames ReadSubFile(string path_subXml)
        {
            XmlSerializer ser = new XmlSerializer(typeof(YTSubFrames));
            YTSubFrames stranscript = new YTSubFrames();
            StreamReader sr = null; FileStream fs = null;
            try
            {
                fs = File.Open(path_subXml, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                sr = new StreamReader(fs, Encoding.UTF8);
                stranscript = (YTSubFrames)ser.Deserialize(sr);
                stranscript.PrepareTexts();
            }
            catch (Exception e_des)
            {
                stranscript = new YTSubFrames();
                string strXml = "";
                // The first reader is dropped without closing, and its file handle is released by
                // closing fs below.
                sr = null;
                try
                {
                    sr = new StreamReader(path_subXml);
                    strXml = sr.ReadToEnd();
                }
                catch (Exception e_readfull)
                {
                    Trace.TraceWarning("strXml = sr.ReadToEnd exception: " + e_readfull.Message);
                }
                finally
                {
                    if (sr != null) sr.Close();
                }
                Trace.TraceWarning("Deserialize YTSubFrames from file exception: " + path_subXml + Environment.NewLine + strXml + Environment.NewLine + e_des.ToString());
                if (fs != null) fs.Close();
                fs = null;
            }
            // On success the file is released here, by closing the underlying FileStream.
            if (fs != null) fs.Close();
            fs = null;
            return stranscript;
        }

        /// <summary>
        /// FileMode.Create truncates any existing file. Errors are only traced. Closing sw
        /// afterwards flushes what was serialized and closes the FileStream.
        /// </summary>
        internal static void WriteSubFile(string path_xmlSub, YTSubFrames ytframes)
        {
            StreamWriter sw = null;
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(YTSubFrames));
                FileStream fs = File.Open(path_xmlSub, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                sw = new StreamWriter(fs, Encoding.UTF8);
                ser.Serialize(sw, ytframes);
            }
            catch (Exception e_ser)
            {
                Trace.TraceWarning("Serialize EcrAALResult exception: " + path_xmlSub + Environment.NewLine + e_ser.ToString());
            }
            if (sw != null) sw.Close(); sw = null;
        }

        /// <summary>
        /// ("English", "auto") gives "English (auto)", and an empty id_name gives just "English". A
        /// null id_name throws.
        /// </summary>
        internal static string GetDisplaySubName(string lang_name, string id_name)
        {
            return lang_name + (id_name.Length > 0 ? " (" + id_name + ")" : "");
        }
    }

    [Serializable]
    public class YTSubFrame
    {
        [XmlAttribute]
        public decimal start = 0;
        [XmlAttribute]
        public decimal dur = 0;
        [XmlText]
        public string text = "";

        public override string ToString()
        {
            // start 1.5 and dur 2 give "1.5:3.5: text". The decimals are formatted with the
            // current culture.
            return start.ToString() + ":" + (start + dur).ToString() + ": " + text;
        }
    }

    /// <summary>
    /// Fills the shared updater's ytvResponse from a server query. The lock belongs to this
    /// instance, so it only orders writers that share this YtvUpdater.
    /// </summary>
    public class YtvUpdater
    {
        LampUpdater lampUpdater;
        private object _lock = new object();

        public YtvUpdater(LampUpdater lampUpdater)
        {
            this.lampUpdater = lampUpdater;
        }

        public void LoadNewYtvIDs()
        {
            try
            {
                // запросить id_sub которых нет на компьютере: 
                string response = UpdaterRequest.SendUpdateInfo2LampSite("get_ytv_langs");
                lock (_lock)
                {
                    lampUpdater.ytvResponse.Clear();
                    // A reply starting with "-" is treated as an error message and stored whole in
                    // err.
                    if (response.StartsWith("-"))
                    {
                        ResponseYtvUpdater rr = new ResponseYtvUpdater();
                        rr.err = response;
                        lampUpdater.ytvResponse.Add(rr);
                    }
                    else
                        lampUpdater.ytvResponse = ResponseYtvUpdater.GetFromRegularString(response);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a null response, leaves exactly one entry, which carries
                // the exception message.
                lock (_lock)
                {
                    ResponseYtvUpdater rr = new ResponseYtvUpdater();
                    rr.err = ex.Message;
                    lampUpdater.ytvResponse.Clear();
                    lampUpdater.ytvResponse.Add(rr);
                }
                Trace.TraceError("LoadNewYtvIDs() error: " + ex.ToString());
            }
            // Runs after success and after failure alike, outside the lock. It is set on
            // Program.lampUpdater, not necessarily the instance passed to the constructor.
            Program.lampUpdater.ytvFirstComplete = true;
        }
    }

    /// <summary>
    /// The public fields are what XmlSerializer writes and reads in SerToXmlString and
    /// GetFromXmlString. selected is not set anywhere in this class.
    /// </summary>
    public class ResponseYtvUpdater
    {
        public DateTime upd_time = DateTime.MinValue;
        public string id_video = "";
        public string lang_code = "";
        public string err = "";
        public bool selected = false;

        public ResponseYtvUpdater()
        { }

        public ResponseYtvUpdater(string id_video, string lang_code)
        {
            this.id_video = id_video;
            this.lang_code = lang_code;
        }

        public override string ToString()
        {
            return id_video + ": " + lang_code + "--" + selected.ToString();
        }

        public string SerToXmlString()
        {
            XmlSerializer ser = new XmlSerializer(typeof(ResponseYtvUpdater));
            string res = "";
            using (MemoryStream stream = new MemoryStream())
            {
                try
                {
                    stream.Position = 0;
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(stream, Encoding.UTF8))
                    {
                        ser.Serialize(sw, this);
                        // Rewinds the same MemoryStream to read back what Serialize wrote through
                        // the UTF-8 writer.
                        stream.Position = 0;
                        using (System.IO.TextReader txtreader = new System.IO.StreamReader(stream))
                        {
                            res = txtreader.ReadToEnd();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError("ResponseYtvUpdater:SerToXmlString(): " + ex.ToString());
                    // The error is traced and then rethrown, unlike GetFromXmlString, which
                    // returns null on failure.
                    throw;
                }
            }
            return res;
        }

        public static ResponseYtvUpdater GetFromXmlString(string xml)
        {
            XmlSerializer ser = new XmlSerializer(typeof(ResponseYtvUpdater));
            ResponseYtvUpdater r = null;
            try
            {
                using (System.IO.StringReader reader = new StringReader(xml))
                {
                    r = (ResponseYtvUpdater)ser.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("ResponseYtvUpdater:DeserializeFromString(): " + ex.ToString());
            }
            return r;
        }

        /// <summary>
        /// For example, "abc;ru#def;en#x" yields ("abc","ru") and ("def","en"). "x" lacks a ";" and
        /// is skipped, and fields after the second are ignored. The folder is scanned only when
        /// there is at least one entry. Each kept entry is stamped with the current UTC time.
        /// </summary>
        public static List<ResponseYtvUpdater> GetFromRegularString(string str)
        {
            List<ResponseYtvUpdater> yur = new List<ResponseYtvUpdater>();
            string[] ids_langs = str.Split(new Char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
            List<string> ids_available = new List<string>();
            if (ids_langs.Length > 0) ids_available = GetVideoStore();
            foreach (string id_lang in ids_langs)
            {
                string[] id_video_lang_code = id_lang.Split(new Char[] { ';' }, StringSplitOptions.None);
                if (id_video_lang_code.Length < 2) continue;
                if (VideoExistsInStore(ids_available, id_video_lang_code[0])) continue;
                yur.Add(new ResponseYtvUpdater(id_video_lang_code[0], id_video_lang_code[1]));
                yur[yur.Count - 1].upd_time = DateTime.UtcNow;
            }
            return yur;
        }

        private static List<string> GetVideoStore()
        {
            List<string> video_store = new List<string>();
            // Returns the full paths of the top-level files ending in Globals.extFOK. A missing
            // folder gives an empty list, so every id is kept.
            if (System.IO.Directory.Exists(Globals.appData.YTVideoListFolderPath))
            {
                video_store.AddRange(System.IO.Directory.GetFiles(Globals.appData.YTVideoListFolderPath, "*" + Globals.extFOK,
                    System.IO.SearchOption.TopDirectoryOnly));
            }
            return video_store;
        }

        private static bool VideoExistsInStore(List<string> video_store, string id_video)
        {
            // An empty id never counts as present, so its entry is kept.
            if (string.IsNullOrEmpty(id_video)) return false;
            foreach(string path_video in video_store)
            {
                string file_name = Path.GetFileName(path_video);
                // This is a prefix match on the file name, so id "abc" also matches a file named
                // "abcd" plus the extension.
                if (file_name.StartsWith(id_video)) return true;
            }
            return false;
        }
    }
}
