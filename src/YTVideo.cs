/*
 * Holds one video's metadata plus a list of subtitle descriptors, persisted as XML through a
 * single shared XmlSerializer that serves files, strings and deep clones alike. Instances come
 * from the program's server (DownloadFromLamp and its bulk form), from the public video feed
 * followed by a subtitle track list (DownloadMetadataAndSubtitles calls DownloadMetadata, then
 * YTSubTracks), or from disk. A subtitle is identified by an ID of the form "lang" or "lang.name":
 * GetSubID builds it and GetLangAndNameFromIdSub splits it. The filter helpers select descriptors
 * through SubIncluding. Several methods log failures through Trace and return null, empty or blank
 * results; DownloadFromLampBulk rethrows instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace MelvoVex.LaMP
{
		/// <summary>
		/// Public fields become child elements of the ytvideo root, and descOfSubtitles becomes
		/// repeated sub elements, so field names fix the XML format shared by stored files and
		/// server replies.
		/// </summary>
		[Serializable]
		[XmlRoot("ytvideo")]
		public class YTVideo
		{
				public string id_video = "";
				public string title = "";
				public string category = "";
				public string author = "";
				/// <summary>
				/// When dur is not numeric, GetDuration_string shows it unchanged and
				/// GetDuration_msec returns -1.
				/// </summary>
				public string dur = "";//in sec
				public string desc = "";
				public bool noembed = false;
				public string video_lang = "";
				/// <summary>
				/// XmlElement on a list writes each item as a sibling sub element directly under
				/// ytvideo, with no wrapping element.
				/// </summary>
				[XmlElement("sub")]
				public List<DescOfSubtitle> descOfSubtitles = new List<DescOfSubtitle>();
				public string tags = "";//reserved
				public string special_tags = "";//now - for video processor
				public string yt_tags = "";//tags from YT xml
				public string local_path = "";//local fpath
				public bool published = false;//published in Youtube
				public YTVideo()
				{
				}

				/// <summary>
				/// Every field is an XML attribute of one sub element; included drives the
				/// SubIncluding filters and defaults to true.
				/// </summary>
				[Serializable]
				public class DescOfSubtitle
				{
						[XmlAttribute]
						public string name = "";
						[XmlAttribute]
						public string lang_code = "";

						[XmlAttribute]
						public bool included = true;//included to merging
						[XmlAttribute]
						public string special_tags = "";//now - for video processor

						/// <summary>
						/// sub offset in ms.
						/// if >0 - sub start later than video
						/// </summary>
						[XmlAttribute]
						public int sub_offset_ms = 0;

						public DescOfSubtitle()
						{
						}
						/// <summary>
						/// Example: lang_code "en" with an empty name gives "en"; with name "tv" it
						/// gives "en.tv".
						/// </summary>
						public string GetSubID()
						{
								return lang_code + (name.Length > 0 ? "." + name : "");
						}
				}

				/// <summary>
				/// Created once for the type and reused by every serialize and deserialize method
				/// in the class.
				/// </summary>
				private static XmlSerializer xs = new XmlSerializer(typeof(YTVideo));
				/// <summary>
				/// clone file structure (only metadata)
				/// </summary>
				/// <returns></returns>
				public YTVideo FullClone()
				{
						return SerDeserObject(this);
				}
				/// <summary>
				/// Serializes into memory, rewinds to position 0 so Deserialize reads from the
				/// start, and returns a new object; only serialized members carry over, and the
				/// subtitle list is rebuilt as new descriptors.
				/// </summary>
				private YTVideo SerDeserObject(YTVideo clonedObject)
				{
						YTVideo newObj = null;
						/////// Cloning file structure (only metadata)
						using (var stream = new MemoryStream())
						{
								xs.Serialize(stream, clonedObject);
								stream.Position = 0;
								newObj = (YTVideo)xs.Deserialize(stream);
						}
						return newObj;
				}

				public string GetDuration_string()
				{
						string ret = dur;
						int dur_int = 0;
						// Example: dur "125" becomes a TimeSpan of 2 min 5 s formatted by
						// Utilities.TimeSpanString; an empty or non-numeric dur is returned as is.
						if (Int32.TryParse(dur, out dur_int))
								ret = Utilities.TimeSpanString(TimeSpan.FromSeconds(dur_int));
						return ret;
				}
				public int GetDuration_msec()
				{
						int ret = -1;
						int dur_int = 0;
						// Example: "125" gives 125000. A dur above 2147483 seconds wraps around in
						// the default unchecked context.
						if (Int32.TryParse(dur, out dur_int))
								ret = dur_int * 1000;
						return ret;
				}

				public static YTVideo DownloadFromLamp(string id_video)
				{
						YTVideo ytv = null;
						try
						{
								string ser_video = UpdaterRequest.RequestYtv(id_video);
								// A reply starting with "-" is server error text; throwing sends
								// it to the log below, and the method returns null.
								if (ser_video.StartsWith("-"))
										throw new Exception(ser_video);
								ytv = DeserializeYTVideoFromString(ser_video);
						}
						catch (Exception e)
						{
								Trace.TraceError("DownloadFromLamp error (id_video={0}): {1}", id_video, e.Message);
						}
						return ytv;
				}
				public static List<YTVideo> DownloadFromLampBulk(List<string> id_videos)
				{
						List<YTVideo> YTVList = new List<YTVideo>();
						try
						{
								string ser_videos = UpdaterRequest.RequestYtvBulk_Post(id_videos);
								if (ser_videos.StartsWith("-"))
										throw new Exception(ser_videos);
								// Splits the reply at the delimiter text and drops empty pieces. A
								// piece that fails to parse yields null from
								// DeserializeYTVideoFromString, and that null is still added to
								// the list.
								string[] sers = ser_videos.Split(new string[] { "[#ytv delimiter#]" }, StringSplitOptions.RemoveEmptyEntries);
								foreach (string ser in sers)
								{
										YTVideo ytv = DeserializeYTVideoFromString(ser);
										YTVList.Add(ytv);
								}
						}
						catch (Exception ex)
						{
								Trace.TraceError("DownloadFromLampBulk error (id_video={0}): {1}", string.Join(",",id_videos.ToArray()), ex.Message);
								// Unlike the single-video version, this rethrows after logging, so
								// callers must handle the failure.
								throw;
						}
						return YTVList;
				}
				/// <summary>
				/// returns null if error or YTVideo structure (file contents)
				/// https://developers.google.com/youtube/2.0/developers_guide_protocol_captions
				/// http://code.google.com/intl/ru-RU/apis/youtube/2.0/reference.html
				/// </summary>
				/// <param name="id_video"></param>
				/// <returns></returns>
				public static YTVideo DownloadMetadataAndSubtitles(string id_video)
				{
						// On a request failure or an empty reply DownloadMetadata returns a blank
						// object whose id_video is empty, and that skips the subtitle lookup
						// below.
						YTVideo ytv = DownloadMetadata(id_video);
						// Videos flagged noembed are returned with no subtitle descriptors.
						if (ytv.noembed)
								return ytv;//без встраивания

						YTSubTracks ytsTracks = new YTSubTracks();

						//check subtitles
						if (ytv.id_video.Length > 0)
						{
								//http://www.youtube.com/api/timedtext?type=list&v=wPUvy28n7ro&asrs=1 - list subtitles
								ytsTracks = YTSubTracks.DownloadSubTrackList(id_video);
								ytv.descOfSubtitles = TrackSubList2DescOfSub(ytsTracks.tracks);
								// Walks backwards so that RemoveAt does not shift entries not yet
								// visited. A descriptor is dropped when CultureInfo rejects its
								// trimmed lang_code; the stored code itself is not trimmed.
								for (int ds_i = ytv.descOfSubtitles.Count - 1; ds_i >= 0; ds_i--)
								{//check language codes, because they are corrupted on youtube sometimes
										DescOfSubtitle ds = ytv.descOfSubtitles[ds_i];
										string lang_code = ds.lang_code;
										try
										{
												new CultureInfo(lang_code.Trim());
										}
										catch (Exception e)
										{
												Trace.TraceWarning("GetVideoInfoFromYTAndFillForm(): {0} ({1}): {2}", lang_code, ytv.descOfSubtitles[ds_i].name, e.ToString());
												ytv.descOfSubtitles.RemoveAt(ds_i);
										}
								}
						}

						return ytv;
				}

				public static YTVideo DownloadMetadata(string id_video)
				{
						Trace.TraceInformation("GetYTMetadata(): mediaPathOrID=" + id_video);

						// Request failures and empty replies return this blank object with
						// id_video still empty, and DownloadMetadataAndSubtitles relies on that.
						YTVideo ytv = new YTVideo();

						//Metadata
						Uri uri = new Uri("http://gdata.youtube.com/feeds/api/videos/" + id_video, UriKind.Absolute);
						string xmlResponse = "";
						// A marker is appended after each step succeeds, so the logged error shows
						// how far the request got.
						string tr0 = "tracer v1.0: ";
						HttpWebRequest req = null;
						HttpWebResponse resp = null;
						try
						{
								tr0 = tr0 + "-005: " + uri.ToString();
								req = (HttpWebRequest)WebRequest.Create(uri);
								tr0 += "-010";
								resp = (HttpWebResponse)req.GetResponse();
								tr0 += "-015";
								xmlResponse = new StreamReader(resp.GetResponseStream(), Encoding.UTF8).ReadToEnd();
								tr0 += "-020";
						}
						catch (Exception e)
						{
								if (resp != null)
										resp.Close();
								resp = null;
								req = null;
								Trace.TraceError("GetYTMetadata error." + tr0 + System.Environment.NewLine + e.ToString());
								return ytv;
						}
						finally
						{
								if (resp != null)
										resp.Close();
								resp = null;
								req = null;
						}

						if (xmlResponse == null || xmlResponse.Length == 0)
						{
								Trace.TraceWarning("GetYTMetadata(): xml is empty.");
								return ytv;
						}

						ytv.id_video = id_video;
						XmlDocument xmlDoc = new XmlDocument();
						// A null resolver keeps LoadXml from fetching external resources such as
						// DTDs.
						xmlDoc.XmlResolver = null;
						xmlDoc.LoadXml(xmlResponse);
						// Names are matched as written, prefixes included, and the first match in
						// document order wins, anywhere in the feed.
						XmlNodeList xnl = xmlDoc.GetElementsByTagName("title");
						if (xnl.Count > 0)
								ytv.title = xnl[0].InnerText;

						xnl = xmlDoc.GetElementsByTagName("name");
						if (xnl.Count > 0)
								ytv.author = xnl[0].InnerText;

						xnl = xmlDoc.GetElementsByTagName("media:category");
						if (xnl.Count > 0)
								ytv.category = xnl[0].InnerText;

						xnl = xmlDoc.GetElementsByTagName("media:description");
						if (xnl.Count > 0)
								ytv.desc = xnl[0].InnerText;

						xnl = xmlDoc.GetElementsByTagName("media:keywords");
						if (xnl.Count > 0)
								ytv.yt_tags = xnl[0].InnerText;

						xnl = xmlDoc.GetElementsByTagName("yt:duration");
						if (xnl.Count > 0)
								ytv.dur = xnl[0].Attributes[0].Value;

						xnl = xmlDoc.GetElementsByTagName("yt:noembed");
						// noembed is set only when exactly one such element is present.
						if (xnl.Count == 1)
								ytv.noembed = true;

						return ytv;
				}

				public static YTVideo DeserializeYTVideoFromFile(string fpath)
				{
						YTVideo ytv = null;
						if (!File.Exists(fpath))
								return null;
						FileStream fs = null;
						try
						{
								// FileShare.ReadWrite lets the file open even while other handles
								// are reading or writing it.
								fs = File.Open(fpath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
								using (StreamReader sr = new StreamReader(fs, System.Text.Encoding.UTF8))
								{
										ytv = (YTVideo)xs.Deserialize(sr);
										// Overrides any local_path stored in the file with the
										// path actually read.
										ytv.local_path = fpath;
								}
						}
						catch (Exception e)
						{
								Trace.TraceError("DeserializeYTVideoFromFile(): " + e.ToString());
						}
						finally
						{
								if (fs != null)
										fs.Close();
								fs = null;
						}
						return ytv;
				}

				public static YTVideo DeserializeYTVideoFromString(string xml_video)
				{
						YTVideo ytv = null;
						try
						{
								using (StringReader sr = new StringReader(xml_video))
								{
										// Malformed XML is logged and gives null.
										ytv = (YTVideo)xs.Deserialize(sr);
								}
						}
						catch (Exception e)
						{
								Trace.TraceError("DeserializeYTVideoFromString(): " + e.ToString());
						}
						return ytv;
				}

				public string SerializeYTVideoToFile(string fpath)
				{
						// Returns "" on success, otherwise an error message; errors are not
						// thrown.
						string err_msg = "";
						// The path is recorded before writing and keeps the new value even if the
						// write fails.
						local_path = fpath;
						if (local_path.Length > 0)
						{
								FileStream fs = null;
								try
								{
										// Truncate empties an existing file, so a shorter document
										// leaves none of the old content behind.
										if (File.Exists(fpath))
												fs = File.Open(local_path, FileMode.Truncate, FileAccess.Write, FileShare.ReadWrite);
										else
												fs = File.Open(local_path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);

										using (StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8))
										{
												xs.Serialize(sw, this);
										}
										err_msg = "";
								}
								catch (Exception e)
								{
										Trace.TraceError("SerializeYTVideoToFile(): File: " + local_path + ": " + e.ToString());
										err_msg = "File: " + local_path + ": " + e.Message;
								}
								finally
								{
										if (fs != null)
												fs.Close();
										fs = null;
								}
						}
						else
								err_msg = Properties.Resources.strFileUnknown;
						return err_msg;
				}
				/// <summary>
				/// Returns the serialized XML text, or "" when serialization fails (the error is
				/// logged).
				/// </summary>
				public string SerializeYTVideoToString()
				{
						string res = "";
						MemoryStream ms = null;
						try
						{
								ms = new MemoryStream();
								ms.Position = 0;
								using (StreamWriter sw = new StreamWriter(ms, System.Text.Encoding.UTF8))
								{
										xs.Serialize(sw, this);
										ms.Position = 0;
										using (TextReader tr = new StreamReader(ms))
										{
												res = tr.ReadToEnd();
										}
								}
						}
						catch (Exception e)
						{
								Trace.TraceError("SerializeYTVideoToString(): " + e.ToString());
						}
						finally
						{
								if (ms != null)
										ms.Close();
								ms = null;
						}

						return res;
				}

				public static string GetSubLangs(List<DescOfSubtitle> descOfSubtitles, string delim, LangView langView)
				{
						// Defaults to included subtitles only.
						return GetSubLangs(descOfSubtitles, delim, langView, SubIncluding.OnlyIncluded);
				}
				/// <summary>
				/// Joins the display names of the filtered descriptors, using the raw lang_code
				/// when no name is found, then removes the single trailing delimiter. Example:
				/// codes en and xx, where xx has no known name, with delim ", " give the name for
				/// en followed by ", xx"; an empty list gives "".
				/// </summary>
				public static string GetSubLangs(List<DescOfSubtitle> descOfSubtitles, string delim, LangView langView, SubIncluding including)
				{
						string subs = "";

						foreach (DescOfSubtitle ds in descOfSubtitles)
						{
								if (including == SubIncluding.OnlyIncluded && !ds.included)
										continue;
								if (including == SubIncluding.OnlyExcluded && ds.included)
										continue;

								string ds_str = Utilities.GetLanguageNameByLangCode(ds.lang_code, langView);
								if (ds_str.Length == 0)
										ds_str = ds.lang_code;
								subs += ds_str + delim;
						}
						if (delim.Length > 0 && subs.EndsWith(delim))
								subs = subs.Remove(subs.Length - delim.Length);
						return subs;
				}
				internal static List<DescOfSubtitle> TrackSubList2DescOfSub(YTSubTrack[] tracks)
				{
						// Each track becomes an included descriptor with a zero offset, in the
						// same order as the tracks.
						List<DescOfSubtitle> lds = new List<DescOfSubtitle>();
						foreach (YTSubTrack tr in tracks)
						{
								DescOfSubtitle ds = new DescOfSubtitle();
								ds.lang_code = tr.lang_code;
								ds.name = tr.name;
								ds.included = true;
								lds.Add(ds);
						}
						return lds;
				}

				/// <summary>
				/// Collects the GetSubID value of each descriptor that passes the filter; All keeps
				/// every descriptor.
				/// </summary>
				internal List<string> GetSubtitlesIDs(SubIncluding including)
				{
						List<string> subIDs = new List<string>();
						foreach (DescOfSubtitle ds in descOfSubtitles)
						{
								if (including == SubIncluding.OnlyIncluded && !ds.included)
										continue;
								if (including == SubIncluding.OnlyExcluded && ds.included)
										continue;

								subIDs.Add(ds.GetSubID());
						}
						return subIDs;
				}

				/// <summary>
				/// The filter loops skip descriptors only for the two Only values, so All applies
				/// no filtering.
				/// </summary>
				public enum SubIncluding
				{
						All,
						OnlyIncluded,
						OnlyExcluded
				}

				/// <summary>
				/// Splits at the first dot: "en.tv" gives "en" and "tv", "a.b.c" gives "a" and
				/// "b.c", and "en" gives "en" and an empty name. An empty id returns false and
				/// leaves both ref values untouched.
				/// </summary>
				public static bool GetLangAndNameFromIdSub(string id_sub, ref string lang_code, ref string id_name)
				{
						if (id_sub.Length == 0)
						{
								Trace.TraceInformation("GetLangAndNameFromIdSub: id_sub.Length==0"); 
								return false;//подстраховка
						}
						int dot_index = id_sub.IndexOf('.');
						if (dot_index == -1)
						{
								lang_code = id_sub;
								id_name = "";
								return true;//подстраховка
						}
						lang_code = id_sub.Substring(0, dot_index);
						id_name = id_sub.Substring(dot_index + 1);
						return true;
				}

				/// <summary>
				/// Yields "Unknown" only for an empty id.
				/// </summary>
				public static string GetLangFromIdSub(string id_sub)
				{
						string lang_code = "";
						string id_name = "";
						if (!GetLangAndNameFromIdSub(id_sub, ref lang_code, ref id_name))
								lang_code = "Unknown";
						return lang_code;
				}

				internal bool ContainsSubLang(string subLang_code, SubIncluding including)
				{
						bool found = false;

						foreach (DescOfSubtitle ds in descOfSubtitles)
						{
								if (including == SubIncluding.OnlyIncluded && !ds.included)
										continue;
								if (including == SubIncluding.OnlyExcluded && ds.included)
										continue;

								// Compares only the language part of each ID, after lower-casing
								// both sides, so "EN" matches a descriptor whose ID is "en.tv".
								if (GetLangFromIdSub(ds.GetSubID()).ToLower() == subLang_code.ToLower())
								{
										found = true;
										break;
								}
						}
						return found;
				}

		}
}
