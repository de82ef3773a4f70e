using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using MelvoVex.LaMP.Properties;
using Xunit;

namespace MelvoVex.LaMP.Tests
{
    /// <summary>
    /// The program's site and YouTube, through the stand-in server with stubs/data: the site holds
    /// Ab3dE5fG7hJ (en) and Wm9-kLp2Qr4 (de); YouTube has kT5vQm2Lw8e (en, de, ru tracks),
    /// Pq7_Zx3nR0a (de, en.CC and a corrupted en_US) and the noembed Nx0-emb4dQz.
    /// </summary>
    public class SiteTests : IClassFixture<SiteServer>
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this resets the updater and rereads the
        /// install record before every test; a blanked id_install or a moved dt_ytv_update left by
        /// one test does not reach the next in memory.
        /// </summary>
        public SiteTests()
        {
            Program.lampUpdater = new LampUpdater();
            Globals.ii = InstallInfoFile.InitInstallInfoFile();
        }

        /// <summary>
        /// Returns "T" plus the first 10 hex digits of a new GUID, which is 11 characters like the
        /// stub ids, so each publish starts with an id the stubs data does not hold.
        /// </summary>
        static string NewId()
        {
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        static List<ResponseYtvUpdater> LoadNewYtvIDs()
        {
            // The assert right after relies on the update having finished when this call returns;
            // if ytvFirstComplete is unset, the test fails here rather than on an empty list.
            new YtvUpdater(Program.lampUpdater).LoadNewYtvIDs();
            Assert.True(Program.lampUpdater.ytvFirstComplete);
            return Program.lampUpdater.ytvResponse;
        }

        /// <summary>
        /// frmYouTubeList.SendClipToLamp (publisher mode) on a list made without its constructor,
        /// which needs the list's designer resources; the method itself uses only lblStatus.
        /// Gives the status text and the messages shown.
        /// </summary>
        static string Publish(YTVideo ytv, out List<string> messages)
        {
            // The instance gets no constructor run and all its fields are null; only lblStatus is
            // filled in, so SendClipToLamp must touch no other field.
            var list = (frmYouTubeList)FormatterServices.GetUninitializedObject(typeof(frmYouTubeList));
            // Keeps the finalizer from running later on a form whose fields were never set up.
            GC.SuppressFinalize(list);
            var status = new ToolStripStatusLabel();
            const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(frmYouTubeList).GetField("lblStatus", any).SetValue(list, status);
            MethodInfo send = typeof(frmYouTubeList).GetMethod("SendClipToLamp", any);
            // Message boxes the send method opens are answered Yes by TestUi, and their texts come
            // back in messages.
            messages = TestUi.WithDialogs(() => send.Invoke(list, new object[] { ytv }));
            return status.Text;
        }

        /// <summary>
        /// Opens the clip list, runs its update timer's tick and answers the offer with OK, if one
        /// is made. Gives the number of offers made.
        /// </summary>
        static int OpenListAndTakeTheOffer()
        {
            int offers = 0;
            // Both forms are disposed when the call ends, so a second call opens a fresh list with
            // its own state.
            using (var main = new FrmMain())
            using (var list = new frmYouTubeList(main))
            {
                list.Show();
                MethodInfo tick = typeof(frmYouTubeList).GetMethod("timerUpd_Tick", BindingFlags.Instance | BindingFlags.NonPublic);
                // Calls the tick handler directly with a null sender instead of waiting for the
                // timer to fire.
                TestUi.WithDialogs(() => tick.Invoke(list, new object[] { null, EventArgs.Empty }), f =>
                {
                    var upd = f as frmUpdateYtv;
                    // Only the update offer is counted here; TestUi still answers any message box
                    // with Yes.
                    if (upd == null) return;
                    offers++;
                    upd.btnOK.PerformClick();
                });
            }
            return offers;
        }

        [Fact]
        public void UpdateOffersSiteClipsDownloadsThemInBulkAndClosesThePeriod()
        {
            // With the date at MinValue, the site offers every clip it holds, so both site clips
            // are expected below.
            Globals.ii.dt_ytv_update = DateTime.MinValue;
            List<ResponseYtvUpdater> offered = LoadNewYtvIDs();
            // An empty err marks an entry the site sent without an error.
            Assert.Contains(offered, r => r.id_video == "Ab3dE5fG7hJ" && r.lang_code == "en" && r.err == "");
            Assert.Contains(offered, r => r.id_video == "Wm9-kLp2Qr4" && r.lang_code == "de");

            List<YTVideo> got = YTVideo.DownloadFromLampBulk(offered.Select(r => r.id_video).ToList());
            // The bulk download must return one clip per requested id, in the same order.
            Assert.Equal(offered.Select(r => r.id_video), got.Select(v => v.id_video));
            YTVideo soup = got.Single(v => v.id_video == "Wm9-kLp2Qr4");
            Assert.Equal("Suppe kochen", soup.title);
            Assert.Equal(new[] { "de", "en" }, soup.GetSubtitlesIDs(YTVideo.SubIncluding.All));

            // These are the files that accepting the offer stores. They are deleted at the end
            // because GetFromRegularString skips clips already stored, and leftovers would hide
            // them from later runs.
            string[] stored = offered.Select(r => Path.Combine(Globals.appData.YTVideoListFolderPath, r.id_video + Globals.extFOK)).ToArray();
            try
            {
                // The list offers them once the update is done; OK stores them published and moves
                // dt_ytv_update, which the next start reads back. Opened again, it offers nothing.
                DateTime before = DateTime.UtcNow;
                // The offer is made exactly once, and clicking OK stores both clips.
                Assert.Equal(1, OpenListAndTakeTheOffer());
                Assert.All(stored, f => Assert.True(YTVideo.DeserializeYTVideoFromFile(f).published));
                Assert.True(Globals.ii.dt_ytv_update >= before);
                Assert.Equal(0, OpenListAndTakeTheOffer());
                // Rereading the record from disk checks that the moved dt_ytv_update was saved,
                // not only held in memory.
                Globals.ii = InstallInfoFile.InitInstallInfoFile();
                var later = new YTVideo { id_video = NewId(), video_lang = "ru" };
                List<string> messages;
                Publish(later, out messages);
                // After the reread date, only the clip published afterwards, in Russian, is new,
                // so it is the single offer.
                ResponseYtvUpdater only = Assert.Single(LoadNewYtvIDs());
                Assert.Equal(later.id_video, only.id_video);
                Assert.Equal("ru", only.lang_code);
            }
            finally
            {
                // Resets and saves the date so the install file on disk does not carry a closed
                // period into other tests.
                Globals.ii.dt_ytv_update = DateTime.MinValue;
                Globals.ii.Save();
                Array.ForEach(stored, File.Delete);
            }
        }

        [Fact]
        public void DownloadFromLampGivesTheStoredClipOrNullForAnUnknownOne()
        {
            YTVideo ytv = YTVideo.DownloadFromLamp("Ab3dE5fG7hJ");
            Assert.Equal("Weather report for learners", ytv.title);
            Assert.Equal(new[] { "en", "ru" }, ytv.GetSubtitlesIDs(YTVideo.SubIncluding.All));
            // An id the site does not hold gives null.
            Assert.Null(YTVideo.DownloadFromLamp("zzzzzzzzzzz"));
        }

        [Fact]
        public void DownloadMetadataAndSubtitlesReadsYouTubeAndDropsBadLanguageCodes()
        {
            YTVideo ytv = YTVideo.DownloadMetadataAndSubtitles("Pq7_Zx3nR0a");
            Assert.Equal("Pq7_Zx3nR0a", ytv.id_video);
            Assert.Equal("Ein Spaziergang durch Berlin", ytv.title);
            Assert.Equal("stadtkanal", ytv.author);
            Assert.Equal("Travel", ytv.category);
            Assert.Equal("Berlin, Reise", ytv.yt_tags);
            Assert.Equal("140", ytv.dur);
            Assert.False(ytv.noembed);
            // The corrupted en_US track from the stub is left out, and only de and en.CC remain.
            Assert.Equal(new[] { "de", "en.CC" }, ytv.GetSubtitlesIDs(YTVideo.SubIncluding.All));

            // Unlike DownloadFromLamp, an unknown id here gives an object with an empty id_video
            // rather than null.
            Assert.Equal("", YTVideo.DownloadMetadataAndSubtitles("zzzzzzzzzzz").id_video);
        }

        [Fact]
        public void YouTubeSubtitlesAreDownloadedOnceAndReadFromTheCache()
        {
            Func<string, string> cacheOf = lang => Path.Combine(Globals.appData.YTSubtitleFolderPath, "kT5vQm2Lw8e." + lang + Globals.extYTSub);
            string cache = cacheOf("ru");
            // Removing the cached file makes the first GetSubFrames download the Russian track
            // from the stub server.
            File.Delete(cache);
            var id_sub = new KeyValuePair<string, SubStoreType>("ru", SubStoreType.YT_CC);
            using (var frmMain = new FrmMain())
            using (var panel = new Panel())
            {
                var player = new YouTubePlayer(frmMain, panel, new YTVideo { id_video = "kT5vQm2Lw8e" });
                try
                {
                    List<SubFrame> frames = player.GetSubFrames(id_sub, TimeSpan.FromSeconds(1));
                    Assert.Equal(new[] { "Сначала смешиваем муку и воду.", "Потом добавляем соль и дрожжи.", "Тесто отдыхает час." },
                        frames.Select(f => f.text));
                    // The first frame starts at 2.2 s, as given in the stub track.
                    Assert.Equal(TimeSpan.FromSeconds(2.2), frames[0].startPosition);
                    Assert.True(File.Exists(cache));

                    // Rewriting the cached text and reading it back as "Cached" proves the second
                    // call reads the cache instead of downloading again.
                    File.WriteAllText(cache, File.ReadAllText(cache).Replace("Сначала", "Cached"));
                    Assert.StartsWith("Cached", player.GetSubFrames(id_sub, TimeSpan.Zero)[0].text);

                    // Each download lets its connection go, so later ones are not held up.
                    for (int i = 0; i < 2; i++)
                        foreach (string lang in new[] { "en", "de", "ru" })
                        {
                            // Deleting the cache before each call forces six downloads in a row,
                            // two rounds over the three languages.
                            File.Delete(cacheOf(lang));
                            Assert.NotEmpty(player.GetSubFrames(new KeyValuePair<string, SubStoreType>(lang, SubStoreType.YT_CC), TimeSpan.Zero));
                        }
                }
                finally
                {
                    foreach (string lang in new[] { "en", "de", "ru" })
                        File.Delete(cacheOf(lang));
                }
            }
        }

        [Fact]
        public void PublishRepliesDoneThenSentAlreadyAndNoembedForAClipThatCannotBeEmbedded()
        {
            List<string> messages;
            var ytv = new YTVideo { id_video = NewId(), video_lang = "en" };
            // The first publish sets the status to strPublishDone, shows no message and marks the
            // clip published.
            Assert.Equal(Resources.strPublishDone, Publish(ytv, out messages));
            Assert.Empty(messages);
            Assert.True(ytv.published);

            // Sending the same id again leaves the status empty and shows strPublishExist.
            Assert.Equal("", Publish(ytv, out messages));
            Assert.Equal(new[] { Resources.strPublishExist }, messages);

            YTVideo noembed = YTVideo.DownloadMetadataAndSubtitles("Nx0-emb4dQz");
            Assert.True(noembed.noembed);
            // The noembed clip comes with no subtitle descriptions.
            Assert.Empty(noembed.descOfSubtitles);
            Publish(noembed, out messages);
            Assert.Equal(new[] { Resources.strNoembed }, messages);
            // The site refuses the clip with strNoembed and does not store it, so reading it back
            // gives null.
            Assert.Null(YTVideo.DownloadFromLamp("Nx0-emb4dQz"));
        }

        [Fact]
        public void ASiteErrorReplyBecomesTheOnlyOfferWithItsError()
        {
            Globals.ii.id_install = ""; // the site refuses a request without an install id
            // The error reply becomes a single entry with an empty id and an err starting with
            // "-".
            ResponseYtvUpdater r = Assert.Single(LoadNewYtvIDs());
            Assert.StartsWith("-", r.err);
            Assert.Equal("", r.id_video);
        }

        [Fact]
        public void RegularStringSkipsStoredClipsAndMalformedEntries()
        {
            string stored = Path.Combine(Globals.appData.YTVideoListFolderPath, "Wm9-kLp2Qr4" + Globals.extFOK);
            // An empty file is enough: only the file's existence marks the clip as stored.
            File.WriteAllText(stored, "");
            try
            {
                // Entries are separated by '#' and each is id;lang. "broken" has no ';' and is
                // dropped, and Wm9-kLp2Qr4 is skipped as already stored.
                List<ResponseYtvUpdater> r = ResponseYtvUpdater.GetFromRegularString("Ab3dE5fG7hJ;en#broken#Wm9-kLp2Qr4;de#");
                // The string pins the fields ToString shows for the one entry kept.
                Assert.Equal("Ab3dE5fG7hJ: en--False", Assert.Single(r).ToString());
            }
            finally
            {
                File.Delete(stored);
            }
        }

        [Fact]
        public void ClipXmlRoundTripsAndItsCloneIsDeep()
        {
            var ytv = new YTVideo { id_video = "kT5vQm2Lw8e", title = "T", dur = "95", video_lang = "en", published = true };
            ytv.descOfSubtitles.Add(new YTVideo.DescOfSubtitle { lang_code = "en", name = "CC", sub_offset_ms = 300 });
            YTVideo back = YTVideo.DeserializeYTVideoFromString(ytv.SerializeYTVideoToString());
            // The clip is compared through its serialized text, so every serialized field must
            // survive the round trip.
            Assert.Equal(ytv.SerializeYTVideoToString(), back.SerializeYTVideoToString());
            // GetSubID joins the language and the name with a dot, so "en" and "CC" give "en.CC".
            Assert.Equal("en.CC", back.descOfSubtitles[0].GetSubID());
            YTVideo clone = ytv.FullClone();
            clone.descOfSubtitles[0].included = false;
            // The original was never set to false, so it stays included while the clone's copy
            // changes, which shows the subtitle list is copied per item.
            Assert.True(ytv.descOfSubtitles[0].included);
            Assert.Equal(300, clone.descOfSubtitles[0].sub_offset_ms);
            // Malformed XML gives null rather than throwing.
            Assert.Null(YTVideo.DeserializeYTVideoFromString("<broken"));
        }

        [Fact]
        public void ResponseXmlRoundTrips()
        {
            // A UTC time is used so that upd_time must come back as the same instant.
            var r = new ResponseYtvUpdater("kT5vQm2Lw8e", "en") { err = "-3:x", selected = true, upd_time = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc) };
            ResponseYtvUpdater back = ResponseYtvUpdater.GetFromXmlString(r.SerToXmlString());
            Assert.Equal(r.ToString(), back.ToString());
            Assert.Equal(r.err, back.err);
            Assert.Equal(r.upd_time, back.upd_time);
            // Malformed XML gives null here too.
            Assert.Null(ResponseYtvUpdater.GetFromXmlString("<broken"));
        }
    }
}
