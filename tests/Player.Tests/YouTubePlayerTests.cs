/*
 * Tests YouTubePlayer inside a 640×480 panel, mostly with no main form. The tests call the page
 * callbacks, SetYTPlayerState and SetYTPlayerError, directly and watch the StateMedia and
 * ErrorMedia events. xUnit builds a new instance for each test, so each test gets its own panel,
 * and Dispose deletes the clip file a test may have written.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelvoVex.LaMP.Properties;
using Xunit;

namespace MelvoVex.LaMP.Tests
{
    public class YouTubePlayerTests : IDisposable
    {
        readonly Panel panel = new Panel { Size = new Size(640, 480) };
        /// <summary>
        /// Clip file for the fixed test id, written only by the subtitle offset test.
        /// </summary>
        readonly string fok = Path.Combine(Globals.appData.YTVideoListFolderPath, "ytpTest0001" + Globals.extFOK);

        /// <summary>
        /// Creates the panel's window handle before any player puts its browser into it.
        /// </summary>
        public YouTubePlayerTests() { panel.CreateControl(); }

        public void Dispose()
        {
            panel.Dispose();
            File.Delete(fok);
        }

        static YTVideo Clip(string id)
        {
            // dur holds seconds, so "125" gives the 125000 ms from GetDuration.
            var ytv = new YTVideo { id_video = id, title = "A clip", dur = "125", video_lang = "en" };
            ytv.descOfSubtitles.Add(new YTVideo.DescOfSubtitle { lang_code = "en" });
            // The German track is not included, so GetSubtitlesAllPaths offers only English.
            ytv.descOfSubtitles.Add(new YTVideo.DescOfSubtitle { lang_code = "de", name = "auto", included = false });
            return ytv;
        }

        [Fact]
        public void OpensThePageAndReportsWhatThePageCalls()
        {
            var player = new YouTubePlayer(null, panel, Clip("ytpTest0001"));
            var errors = new List<string>();
            var states = new List<int>();
            player.ErrorMedia += (s, e) => errors.Add(e.msg);
            player.StateMedia += (s, e) => states.Add(e.state);

            player.Open();
            Assert.Equal(PlayState.Opened, player.currentState);
            Assert.IsType<WebBrowser>(Assert.Single(panel.Controls.Cast<Control>()));
            Assert.Equal(125000, player.GetDuration());
            // The clip's single audio track is its video_lang at index 0.
            Assert.Equal(new Dictionary<int, string> { { 0, "en" } }, player.audioTracks);

            player.SetYTPlayerState(1);
            Assert.Equal(new[] { 1 }, states);
            player.SetYTPlayerError(100);
            // The message carries the watch URL built from the id and the error code.
            Assert.Equal(string.Format(Resources.strYTPlayer_Err100_VideoNotFound, "https://www.youtube.com/watch?v=ytpTest0001", 100), Assert.Single(errors));
            Assert.Equal(PlayState.Error, player.currentState);

            player.Close();
            // Close removes the browser from the panel.
            Assert.Empty(panel.Controls);
        }

        /// <summary>
        /// Code 150 shares the message of 101, and an unknown code such as 5 falls back to the
        /// generic strYTPlayer_Err.
        /// </summary>
        [Theory]
        [InlineData(2, "strYTPlayer_Err2_InvalidParameter")]
        [InlineData(101, "strYTPlayer_Err101_NotAllowPlayback")]
        [InlineData(150, "strYTPlayer_Err101_NotAllowPlayback")]
        [InlineData(5, "strYTPlayer_Err")]
        public void ErrorCodesGiveTheirMessages(int code, string resource)
        {
            var player = new YouTubePlayer(null, panel, Clip("ytpTest0001"));
            string msg = null;
            player.ErrorMedia += (s, e) => msg = e.msg;
            player.SetYTPlayerError(code);
            Assert.Equal(string.Format(Resources.ResourceManager.GetString(resource), "https://www.youtube.com/watch?v=ytpTest0001", code), msg);
        }

        [Fact]
        public void AnIdThatIsNoYouTubeIdIsAnError()
        {
            // An id with spaces is not a YouTube id, so Open reports an error and adds no browser.
            var player = new YouTubePlayer(null, panel, Clip("not an id"));
            string msg = null;
            player.ErrorMedia += (s, e) => msg = e.msg;
            player.Open();
            Assert.Equal(string.Format(Resources.strYTPlayer_URLIsNotValid, "not an id"), msg);
            Assert.Empty(panel.Controls);
        }

        [Fact]
        public void IncludedSubtitlesAreOfferedAndTheirOffsetIsSavedInTheClipFile()
        {
            YTVideo ytv = Clip("ytpTest0001");
            // The file must exist for SaveSubOffset to write the offset into it.
            ytv.SerializeYTVideoToFile(fok);
            var player = new YouTubePlayer(null, panel, ytv);

            var subs = player.GetSubtitlesAllPaths();
            var en = Assert.Single(subs);
            Assert.Equal(new KeyValuePair<string, SubStoreType>("en", SubStoreType.YT_CC), en);

            player.SaveSubOffset(en, TimeSpan.FromMilliseconds(-700));
            Assert.Equal(-700, player.GetSubOffset(en));
            // The -700 ms offset is held by the player and also written to the first subtitle in
            // the file.
            Assert.Equal(-700, YTVideo.DeserializeYTVideoFromFile(fok).descOfSubtitles[0].sub_offset_ms);
            // A subtitle that is not included, named by its GetSubID form "de.auto", reports an
            // offset of 0.
            Assert.Equal(0, player.GetSubOffset(new KeyValuePair<string, SubStoreType>("de.auto", SubStoreType.YT_CC)));
        }
    }
}
