/*
 * Exercises FilePlayer against files written into a per-test temporary folder and a created
 * 800x600 panel. It covers opening, playback state, position, volume, fitting the video into the
 * panel, the events raised and errors. It then covers subtitles: finding .srt files beside a clip,
 * storing their offsets, and SubSrt parsing and shifting of cues. xUnit builds a new instance for
 * every test, so the constructor and Dispose create and remove the folder and panel around each
 * one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DirectShowLib;
using MelvoVex.LaMP.Properties;
using Xunit;

namespace MelvoVex.LaMP.Tests
{
    public class LocalPlaybackTests : IDisposable
    {
        /// <summary>
        /// A GUID name gives each test its own folder, so files from other tests cannot collide
        /// with its files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "lp-" + Guid.NewGuid().ToString("N"));
        readonly Panel panel = new Panel { Size = new Size(800, 600) };

        public LocalPlaybackTests()
        {
            Directory.CreateDirectory(dir);
            // Creating the control gives the panel a window handle before any player is attached
            // to it.
            panel.CreateControl();
        }

        public void Dispose()
        {
            panel.Dispose();
            // Deleting recursively removes every file the test wrote.
            Directory.Delete(dir, true);
        }

        string Write(string name, string text)
        {
            string path = Path.Combine(dir, name);
            // UTF8Encoding(false) writes no byte-order mark, so a subtitle file begins with its
            // cue number.
            File.WriteAllText(path, text, new UTF8Encoding(false));
            return path;
        }

        /// <summary>
        /// The first cue ends at 4 s, after the second starts at 3 s. It also carries an italic tag
        /// and an HTML entity for the reader to clear.
        /// </summary>
        const string Srt = "1\n00:00:01,500 --> 00:00:04,000\n<i>Hello</i>\nworld &amp; co\n\n" +
                           "2\n00:00:03,000 --> 00:00:06,000\nSecond\n\n";

        [Fact]
        public void PlaysPausesSeeksAndCloses()
        {
            string movie = Write("movie.avi", "not really a video");
            var player = new FilePlayer(null, panel, movie);
            var events = new List<string>();
            player.OpenMedia += (s, e) => events.Add("open " + e.Name);
            player.PlayMedia += (s, e) => events.Add("play");
            player.PauseMedia += (s, e) => events.Add("pause");
            player.StopMedia += (s, e) => events.Add("stop");
            player.CloseMedia += (s, e) => events.Add("close");

            player.Open();
            Assert.Equal(PlayState.Opened, player.currentState);
            // The size checks below depend on this 120 000 ms duration, full volume of 100 and a
            // 640x360 picture.
            Assert.Equal(120000, player.GetDuration());
            Assert.Equal(100, player.GetVolume());
            // The 640x360 video is fitted into the 800x600 panel and centred.
            Assert.Equal(new Size(800, 450), panel.ClientSize);
            // Fitting scales by the smaller ratio, min(800/640, 600/360) = 1.25, giving 800x450.
            // The 150 spare pixels are split evenly, putting the top at 75.
            Assert.Equal(75, panel.Top);

            player.Play();
            Thread.Sleep(300);
            Assert.Equal(PlayState.Running, player.currentState);
            // After 300 ms of playback the position must have moved on; the upper bound is kept
            // wide.
            Assert.InRange(player.GetCurrentPosition(), 200, 5000);
            player.Pause();
            int paused = player.GetCurrentPosition();
            Thread.Sleep(100);
            // While paused, the position must not advance.
            Assert.Equal(paused, player.GetCurrentPosition());
            player.Seek(30000);
            Assert.Equal(30000, player.GetCurrentPosition());
            player.SetCurrentPosition(45500);
            Assert.Equal(45500, player.GetCurrentPosition());
            player.Stop();
            Assert.Equal(PlayState.Stopped, player.currentState);
            // Stop returns the position to zero.
            Assert.Equal(0, player.GetCurrentPosition());

            // IncDecVolume adds its step to the current volume and returns the result: 100 - 10 =
            // 90.
            Assert.Equal(90, player.IncDecVolume(-10));
            player.SetMute(true);
            // Muting sets the graph's volume to -10000, the DirectShow level for silence. Unmuting
            // restores the 90 kept before.
            Assert.Equal(-10000, ((FilterGraph)player.mediaPosition).Volume);
            player.SetMute(false);
            Assert.Equal(90, player.GetVolume());
            player.SetFullScreen(true);
            Assert.True(((FilterGraph)player.mediaPosition).FullScreen);
            player.SetFullScreen(false);
            Assert.False(((FilterGraph)player.mediaPosition).FullScreen);
            player.ResizeVideoByControl(new Size(400, 400));
            // The same fit in a 400x400 area: min(400/640, 400/360) = 0.625, giving 400x225.
            Assert.Equal(new Size(400, 225), panel.ClientSize);
            // With no audio streams found, audioTracks holds the single entry -1 with the
            // not-defined text.
            Assert.Equal(new Dictionary<int, string> { { -1, Resources.strAudioNotDefined } }, player.audioTracks);

            player.Close();
            Assert.Equal(PlayState.None, player.currentState);
            player.mediaPathOrID = movie;
            player.Open();
            Assert.Equal(PlayState.Opened, player.currentState);
            // Open on an open clip closes it and opens the same file again.
            player.Open();
            Assert.Equal(120000, player.GetDuration());
            // Seeking, volume and full-screen calls raise no events. The second Open on an open
            // clip raises close before open.
            Assert.Equal(new[] { "open " + movie, "play", "pause", "stop", "close", "open " + movie, "close", "open " + movie }, events);
        }

        [Fact]
        public void AudioFileOpensAndPlaysWithoutAVideoWindow()
        {
            var player = new FilePlayer(null, panel, Write("song.mp3", "x"));
            player.Open();
            Assert.Equal(PlayState.Opened, player.currentState);
            player.ResizeVideoByControl(new Size(400, 400));
            Assert.Equal(new Size(800, 600), panel.ClientSize); // no video to fit
            player.Play();
            Assert.Equal(PlayState.Running, player.currentState);
            // Full screen on a clip without video must not throw.
            player.SetFullScreen(true);
            player.Close();
            Assert.Equal(PlayState.None, player.currentState);
        }

        [Fact]
        public void MissingFileRaisesAnError()
        {
            string missing = Path.Combine(dir, "none.avi");
            var player = new FilePlayer(null, panel, missing);
            string msg = null;
            player.ErrorMedia += (s, e) => msg = e.msg;
            player.Open();
            // Open raises ErrorMedia with the resource message formatted with the path, and leaves
            // the player in the Error state rather than throwing.
            Assert.Equal(string.Format(Resources.strFileNotFound, missing), msg);
            Assert.Equal(PlayState.Error, player.currentState);
        }

        [Fact]
        public void SubtitlesBesideTheVideoAreListedReadShiftedAndTheirOffsetKept()
        {
            string movie = Write("movie.avi", "x");
            // Only files named after the clip, movie.*.srt, should be found; other.srt is there to
            // be ignored.
            string en = Write("movie.en.srt", Srt);
            Write("movie.de.srt", Srt);
            Write("other.srt", Srt);
            var player = new FilePlayer(null, panel, movie);
            var key = new KeyValuePair<string, SubStoreType>(en, SubStoreType.Srt);

            Assert.Equal(0, player.GetSubOffset(key));
            player.SaveSubOffset(key, TimeSpan.FromMilliseconds(1500));
            // The offset is kept in a side file named after the subtitle with the offset extension
            // appended, and is read back in milliseconds.
            Assert.True(File.Exists(en + Globals.extSrtSubOffset));
            Assert.Equal(1500, player.GetSubOffset(key));

            var paths = player.GetSubtitlesAllPaths();
            // Sorting ordinally makes the assertion independent of the order in which the folder
            // is listed.
            paths.Sort((a, b) => string.CompareOrdinal(a.Key, b.Key));
            Assert.Equal(new[] { "movie.de.srt", "movie.en.srt" }, paths.ConvertAll(p => Path.GetFileName(p.Key)));
            Assert.All(paths, p => Assert.Equal(SubStoreType.Srt, p.Value));

            // Cues are shifted by the stored 1500 ms after overlaps are cut. The first runs 1.5-3
            // s and becomes 3-4.5 s; the second ends at 6 s and ends at 7.5 s.
            List<SubFrame> frames = player.GetSubFrames(key, TimeSpan.FromMilliseconds(player.GetSubOffset(key)));
            Assert.Equal(2, frames.Count);
            Assert.Equal(TimeSpan.FromSeconds(3), frames[0].startPosition);
            Assert.Equal(TimeSpan.FromSeconds(4.5), frames[0].endPosition);
            Assert.Equal(TimeSpan.FromSeconds(7.5), frames[1].endPosition);
        }

        [Fact]
        public void SrtCuesKeepTimingsAndLinesAndOverlapsAreCut()
        {
            List<SubFrame> frames = SubSrt.ReadSrtFile(Write("a.srt", Srt));
            Assert.Equal(2, frames.Count);
            // Frames are numbered from zero by position, not by the cue numbers 1 and 2 in the
            // file.
            Assert.Equal(new[] { 0, 1 }, frames.ConvertAll(f => f.number));
            Assert.Equal(TimeSpan.FromSeconds(1.5), frames[0].startPosition);
            // The tag is stripped and the entity decoded. Trimming and normalising line breaks
            // keeps the check independent of how the reader joins lines.
            Assert.Equal("Hello\nworld & co", frames[0].text.Trim().Replace("\r\n", "\n"));
            // The first cue ran to 4 s, over the second's start at 3 s: it is cut there.
            Assert.Equal(TimeSpan.FromSeconds(3), frames[0].endPosition);
            Assert.Equal(TimeSpan.FromSeconds(6), frames[1].endPosition);
            Assert.Equal("Second", frames[1].text.Trim());

            // A cue may start at zero.
            frames = SubSrt.ReadSrtFile(Write("z.srt", "1\n00:00:00,000 --> 00:00:01,000\nFirst\n\n"));
            Assert.Equal(TimeSpan.Zero, frames[0].startPosition);
            Assert.Equal("First", frames[0].text.Trim());
        }

        [Fact]
        public void BadTimingLineIsReported()
        {
            // The seconds field of the third cue contains a letter, so its timing cannot be
            // parsed.
            string bad = Write("bad.srt", Srt + "3\n00:00:0x,000 --> 00:00:09,000\nBroken\n\n");
            Exception ex = Assert.ThrowsAny<Exception>(() => SubSrt.ReadSrtFile(bad));
            // The reader throws, and its message names the failing parse.
            Assert.Contains("TimeSpan.Parse error", ex.Message);

            var player = new FilePlayer(null, panel, Write("bad.avi", "x"));
            List<SubFrame> frames = null;
            // GetSubFrames handles the same failure itself: it shows one message mentioning a
            // reading error and returns an empty list.
            var shown = TestUi.WithDialogs(() => frames = player.GetSubFrames(
                new KeyValuePair<string, SubStoreType>(bad, SubStoreType.Srt), TimeSpan.Zero));
            Assert.Empty(frames);
            Assert.Contains("reading error", Assert.Single(shown));
        }
    }
}
