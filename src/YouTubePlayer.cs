using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Drawing;

namespace MelvoVex.LaMP {
	
	
	/// <summary>
	/// Plays a video by its id inside one shared WebBrowser control. Commands go to the loaded page
	/// through Document.InvokeScript, and this object is set as ObjectForScripting, so its public
	/// members can be reached from the page's script through window.external. No C# code here calls
	/// PlayerIsReady, SetYTPlayerState or SetYTPlayerError. Each change of play state is kept in
	/// the inherited currentState and raised as an On*Media event.
	/// </summary>
	[ComVisible(true),
	PermissionSet(SecurityAction.Demand, Name="FullTrust")]
	public class YouTubePlayer : BasePlayer, IPlayer {

		/// <summary>
		/// Stays null when the constructor receives null; of the methods here only
		/// GetSubtitlesAllPaths checks for that.
		/// </summary>
		public YTVideo ytv;
		Timer tm = new Timer();

		FrmMain frmMain;
		/// <summary>
		/// mediaPathOrID is set from the video id only when a video is given; otherwise it keeps
		/// whatever BasePlayer gave it.
		/// </summary>
		public YouTubePlayer(FrmMain frmMain, Control ctrlParentVideo, YTVideo ytv)
			: base(frmMain, ctrlParentVideo) {

			this.frmMain = frmMain;

			if(ytv != null) {
				this.ytv = ytv;
				mediaPathOrID = ytv.id_video;
			}
		}

		/// <summary>
		/// Turns a numeric player error code into a resource message formatted with the video URL
		/// and the code. When no URL can be built from the id, the raw id is shown instead. Codes
		/// 101 and 150 share one message, and any code other than 2, 100, 101 or 150 gets the
		/// generic text; for example, 150 yields the NotAllowPlayback message with 150 as its
		/// second argument.
		/// </summary>
		public void SetYTPlayerError(int errCode) {

			var url = YTUtil.GetUrlVideoById(ytv.id_video);
			if(url.Length == 0)
				url = ytv.id_video;

			var ea = new ErrorMediaEventArgs();
			if(errCode == 2)
				ea.msg = String.Format( Properties.Resources.strYTPlayer_Err2_InvalidParameter, url, errCode );
			else
			if(errCode == 100)
				ea.msg = String.Format( Properties.Resources.strYTPlayer_Err100_VideoNotFound, url, errCode );
			else
			if(errCode == 101 || errCode == 150)
				ea.msg = String.Format( Properties.Resources.strYTPlayer_Err101_NotAllowPlayback, url, errCode );
			else
				ea.msg = String.Format( Properties.Resources.strYTPlayer_Err, url, errCode );

			OnErrorMedia( ea );
		}

		/// <summary>
		/// Passes the integer state through unchanged; no mapping to PlayState happens here.
		/// </summary>
		public void SetYTPlayerState(int playerState) {

			OnPlayerStateMedia(new StateMediaEventArgs( playerState ));
		}

		/// <summary>
		/// An empty id returns without any event, while an id that yields no URL raises an error
		/// event and leaves the current state as it was.
		/// </summary>
		public void Open() {
			string id_video = ytv.id_video;
			if(id_video.Length == 0)
				return;

			var url = YTUtil.GetUrlVideoById(id_video);
			if(url.Length == 0) {
				OnErrorMedia( new ErrorMediaEventArgs( String.Format(Properties.Resources.strYTPlayer_URLIsNotValid, id_video) ) );
				return;
			}

			// Closing first disposes the shared browser, so OpenVideoAndPlaceToWindow below builds
			// a fresh one.
			if(currentState != PlayState.None)
				Close();

			// The state becomes Opened before any page has loaded; Play and Seek still return
			// early until the browser holds a Document.
			currentState = PlayState.Opened;

			ctrlParentVideo.Focus();

			// When isAudioOnly is set, no page is loaded here.
			if(!isAudioOnly) {
				OpenVideoAndPlaceToWindow();
			}
		}

		public void showHello_CallVbFromJs() {
			DialogBox.ShowInfo("Hello world from JS--CallVbFromJs22222222");
		}


		/// <summary>
		/// Static, so every player instance shares this one browser; Close on any instance disposes
		/// it for all of them.
		/// </summary>
		static System.Windows.Forms.WebBrowser webFilmControl = null;

		public void HideCursor(Cursor c) {
		}

		/// <summary>
		/// Reuses the shared browser or creates one, docks it to fill the parent, and exposes this
		/// object to script. It then loads the HTML template from the executable folder as
		/// in-memory DocumentText. When the template file is missing, the browser stays attached
		/// but no page is loaded.
		/// </summary>
		void OpenVideoAndPlaceToWindow() {
			if(webFilmControl == null)
				webFilmControl = new System.Windows.Forms.WebBrowser();

			if(webFilmControl == null)
				return;

			webFilmControl.Parent = ctrlParentVideo;
			webFilmControl.Dock = System.Windows.Forms.DockStyle.Fill;
			webFilmControl.ObjectForScripting = this;
			webFilmControl.ScriptErrorsSuppressed = true;
			webFilmControl.ScrollBarsEnabled = false;

			string pathChromeHtml = Globals.exeDir + "\\YTWebChrome.html";
			if(File.Exists(pathChromeHtml)) {
				// The {add_write} placeholder becomes the not-connected message, or "" when a
				// connection is present.
				string inetIsNotConnected = (Internet.IsInternetConnected()) ? "" : Properties.Resources.strInetNotConnected;

				string htmlBody = File.ReadAllText(pathChromeHtml, System.Text.Encoding.UTF8).Replace("{add_write}", inetIsNotConnected);

				htmlBody = htmlBody.Replace("{strHtmlMsgOldFlashPlayer}", Properties.Resources.strHtmlMsgOldFlashPlayer);
				htmlBody = htmlBody.Replace("{strHtmlGetLastFlashPlayer}", Properties.Resources.strHtmlGetLastFlashPlayer);
				webFilmControl.DocumentText = htmlBody;
				webFilmControl.Show();
			}
		}

		private void webFilmControl_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e) {
			if(webFilmControl == null)
				return;

			while(webFilmControl.ReadyState != WebBrowserReadyState.Complete) {
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Fits the page to the parent's client size, passes the id, 0, 400 and 300 to the page's
		/// loadVideoByUrl, then pauses at once so playback waits for Play. It sets volume to 100
		/// and raises OpenMedia with the title; currentState stays Opened.
		/// </summary>
		public void PlayerIsReady() {
			if(webFilmControl == null)
				return;

			if(webFilmControl.Document == null)
				return;

			InitVideoWindow(ctrlParentVideo.ClientSize);

			webFilmControl.Document.InvokeScript("loadVideoByUrl", new object[] { ytv.id_video, 0, 400, 300 });

			webFilmControl.Document.InvokeScript("pause");

			SetVolume(100);
			OnOpenMedia(new OpenMediaEventArgs(ytv.title));
		}

		/// <summary>
		/// Linear search by subtitle id that returns the first match's stored offset; an empty key
		/// or no match gives 0.
		/// </summary>
		public int GetSubOffset(KeyValuePair<string, SubStoreType> idSubtitle) {
			if (idSubtitle.Key.Length == 0)
				return 0;

			string key = idSubtitle.Key;
			for(int i = 0; i < ytv.descOfSubtitles.Count; i++){
				if (ytv.descOfSubtitles[i].GetSubID() == key) {
					return ytv.descOfSubtitles[i].sub_offset_ms;
				}
			}

			return 0;
		}

		/// <summary>
		/// Stores the offset truncated to whole milliseconds (1.2345 s becomes 1234) and saves the
		/// whole video description to local_path. A non-empty error string from saving becomes an
		/// exception. An unknown id changes nothing.
		/// </summary>
		public void SaveSubOffset(KeyValuePair<string, SubStoreType> idSubtitle, TimeSpan offsetTime) {

			if(idSubtitle.Key.Length == 0)
				return;

			string key = idSubtitle.Key;
			for(int i = 0; i < ytv.descOfSubtitles.Count; i++) {
				if(ytv.descOfSubtitles[i].GetSubID() == key) {
					ytv.descOfSubtitles[i].sub_offset_ms = (int)offsetTime.TotalMilliseconds;
					string strErr = ytv.SerializeYTVideoToFile(ytv.local_path);
					if(strErr.Length > 0)
						throw new Exception(strErr);

					return;
				}
			}
		}

		/// <summary>
		/// The cache file is named id_video + "." + id_sub + extYTSub inside the subtitle folder. A
		/// cached file with texts is used as is; a missing or empty one triggers a download. A
		/// download is written back only when it has texts.
		/// </summary>
		public List<SubFrame> GetSubFrames( KeyValuePair<string, SubStoreType> idSubtitle, TimeSpan offsetTime ) {

			string id_sub = idSubtitle.Key;

			List<SubFrame> subFrames = new List<SubFrame>();

			string full_name_sub_file = ytv.id_video + "." + id_sub + Globals.extYTSub;
			string full_path_sub_store = Globals.appData.YTSubtitleFolderPath;
			string full_path_sub_file = Path.Combine(full_path_sub_store, full_name_sub_file);

			YTSubFrames subs;

			if(File.Exists(full_path_sub_file)) {
				subs = YTSubFrames.ReadSubFile(full_path_sub_file);
				if(subs.texts == null || subs.texts.Length == 0) {
					subs = YTSubFrames.DownloadSub( ytv.id_video, id_sub );
					if ( subs.texts != null && subs.texts.Length > 0 )
						YTSubFrames.WriteSubFile(full_path_sub_file, subs);
				}

			}
			else {
				subs = YTSubFrames.DownloadSub( ytv.id_video, id_sub );
				if(subs.texts != null && subs.texts.Length > 0 )
					YTSubFrames.WriteSubFile(full_path_sub_file, subs);
			}
			Subtitle sub = Subtitle.ConvertYTSubToSubtitle(id_sub, subs);
			subFrames = sub.frames;

			// Only start times are shifted, in place; for example, a frame at 00:00:05 with an
			// offset of 1.5 s moves to 00:00:06.5.
			foreach(SubFrame sf in subFrames) {
				sf.startPosition = sf.startPosition.Add(offsetTime);
			}

			return subFrames;
		}

		/// <summary>
		/// Lists only the subtitles marked as included, each tagged YT_CC; returns an empty list
		/// when there is no video.
		/// </summary>
		public List<KeyValuePair<string, SubStoreType>> GetSubtitlesAllPaths() {
			List<KeyValuePair<string, SubStoreType>> pathSubs = new List<KeyValuePair<string, SubStoreType>>();

			if(ytv != null) {
				var subsIds = ytv.GetSubtitlesIDs(YTVideo.SubIncluding.OnlyIncluded);
				foreach(string s in subsIds) {
					pathSubs.Add(new KeyValuePair<string, SubStoreType>(s, SubStoreType.YT_CC));
				}
			}

			return pathSubs;
		}

		/// <summary>
		/// Acts only from Running; calls in any other state change nothing and raise no event.
		/// </summary>
		public void Pause() {
			if(webFilmControl == null)
				return;

			if(webFilmControl.Document == null)
				return;

			if(currentState != PlayState.Running)
				return;

			webFilmControl.Document.InvokeScript("pause");

			currentState = PlayState.Paused;
			OnPauseMedia(new PauseMediaEventArgs());
		}
		
		/// <summary>
		/// The position is read before play is sent, and that value is reported in PlayMedia. Any
		/// state except None is accepted, including Opened and Stopped.
		/// </summary>
		public void Play() {
			if(webFilmControl == null)
				return;

			if(webFilmControl.Document == null)
				return;

			if(currentState == PlayState.None)
				return;

			int curPos_msec = GetCurrentPosition();
			webFilmControl.Document.InvokeScript("play");
			currentState = PlayState.Running;

			OnPlayMedia(new PlayMediaEventArgs(curPos_msec));
		}

		public void Play( int startPos_msec ) {
			if(webFilmControl == null)
				return;

			if(webFilmControl.Document == null)
				return;

			if(currentState == PlayState.None)
				return;

			// Milliseconds become decimal seconds for the page's seek, so 1500 becomes 1.5.
			decimal secPos = (decimal)startPos_msec / 1000;
			webFilmControl.Document.InvokeScript("seek", new object[] { secPos });
			webFilmControl.Document.InvokeScript("play");
			currentState = PlayState.Running;

			OnPlayMedia(new PlayMediaEventArgs(startPos_msec));
		}

		/// <summary>
		/// Only Paused or Running leads to Stopped. The page is paused and rewound to 0 when it
		/// exists, but the state and StopMedia event change even without a Document.
		/// </summary>
		public void Stop() {
			if(currentState == PlayState.None)
				return;

			if(currentState == PlayState.Paused || currentState == PlayState.Running) {
				if(webFilmControl != null && webFilmControl.Document != null) {
					webFilmControl.Document.InvokeScript("pause");
					webFilmControl.Document.InvokeScript("seek", new object[] { 0 });
				}

				currentState = PlayState.Stopped;
				OnStopMedia(new StopMediaEventArgs());
			}
		}

		/// <summary>
		/// Sends destroy to the page, then detaches, disposes and clears the shared browser;
		/// currentState is not changed here.
		/// </summary>
		public void	Close() {
			if(webFilmControl != null) {
				if(webFilmControl.Document != null)
					webFilmControl.Document.InvokeScript("destroy");

				webFilmControl.Parent = null;
				webFilmControl.Dispose();
				webFilmControl = null;
			}
		}

		public void EnableAudioTrack( int id ) {
		}
		
		/// <summary>
		/// Duration comes from the video metadata rather than the page, and -1 is returned while
		/// there is no browser.
		/// </summary>
		public int GetDuration() {
			if(webFilmControl == null)
				return -1;

			return ytv.GetDuration_msec();
		}

		public void SetCurrentPosition( int curPos_msec ) {
			Seek( curPos_msec );
		}

		public void Seek( int startPos_msec ) {
			if(webFilmControl == null)
				return;

			if(webFilmControl.Document == null)
				return;

			decimal secPos = (decimal)startPos_msec / 1000;
			webFilmControl.Document.InvokeScript("seek", new object[] { secPos });
		}

		/// <summary>
		/// Script errors are forced off during the call and the previous setting is restored
		/// afterwards. A failed call or parse is traced and yields 0. Seconds become truncated
		/// milliseconds, so 12.3456 becomes 12345.
		/// </summary>
		public int GetCurrentPosition() {
			if (webFilmControl == null) 
				return 0;

			if(webFilmControl.Document == null)
				return 0;

			double sec = 0;
			bool checkErrors = webFilmControl.ScriptErrorsSuppressed;
			try {
				webFilmControl.ScriptErrorsSuppressed = true;
				object objSec = webFilmControl.Document.InvokeScript("getCurrentTime");
				if(objSec != null)
					sec = double.Parse(objSec.ToString());
			}
			catch(Exception err) {
				Trace.TraceError("YT: GetDuration error. " + err.ToString());
			}
			webFilmControl.ScriptErrorsSuppressed = checkErrors;

			return(int)(sec * 1000);
		}

		public void SetFullScreen( bool setFull ) {
		}

		public void SetMute( bool setMute ) {
			if(webFilmControl == null)
				return;

			if(webFilmControl.Document == null)
				return;

			if(setMute)
				webFilmControl.Document.InvokeScript("mute");
			else
				webFilmControl.Document.InvokeScript("unMute");
		}

		public void SetVolume( int volume ) {
			if(webFilmControl == null)
				return;

			if(webFilmControl.Document == null)
				return;

			webFilmControl.Document.InvokeScript("setVolume", new object[] { volume });

		}

		/// <summary>
		/// Computes the new level from the current one through GetIncDecVolume, calls the page only
		/// when the level changes, and returns the new level.
		/// </summary>
		public int IncDecVolume( int plusminus_percent ) {

			int volume = GetVolume();
			int newVolume = GetIncDecVolume(plusminus_percent, volume);
			if(newVolume != volume)
				SetVolume(newVolume);

			return newVolume;
		}

		public int GetVolume() {
			if(webFilmControl == null)
				return 0;

			if(webFilmControl.Document == null)
				return 0;

			// The script's return value is cast straight to int.
			return (int)webFilmControl.Document.InvokeScript("getVolume");
		}

		public void ResizeVideoByControl( Size ctrlParentSize, int deltaTop ) {
			InitVideoWindow(ctrlParentSize);
		}

		public void ResizeVideoByControl( Size ctrlParentSize ) {
			InitVideoWindow( ctrlParentSize );
		}

		/// <summary>
		/// Moves the parent control to 0,0 and sets its client size even before a page exists; the
		/// page's setSize is called only once a Document is present.
		/// </summary>
		void InitVideoWindow( Size ctrlParentSize ) {
			if(webFilmControl == null)
				return;

			int h = ctrlParentSize.Height, w = ctrlParentSize.Width;
			ctrlParentVideo.Left = 0;
			ctrlParentVideo.Top = 0;
			ctrlParentVideo.ClientSize = new Size(w, h);

			if(webFilmControl.Document == null)
				return;

			webFilmControl.Document.InvokeScript("setSize", new object[] { w, h });
		}

		/// <summary>
		/// Builds a new one-entry dictionary on each read, with key 0 mapped to the video's
		/// language.
		/// </summary>
		public Dictionary<int, string> audioTracks {
			get {
				Dictionary<int, string> tracks = new Dictionary<int, string>();
				tracks.Add( 0, ytv.video_lang);
				return tracks;
			}
		}
	}
	/// <summary>
	/// Thin wrappers over MessageBox that share a fixed application caption; only ShowYesNo returns
	/// the user's choice.
	/// </summary>
	public static class DialogBox
	{
		public static void ShowInfo(string text)
		{
			MessageBox.Show(text, "Lingual Media Player", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		public static void ShowWarning(string text)
		{
			MessageBox.Show(text, "Lingual Media Player", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		public static void ShowError(string text)
		{
			MessageBox.Show(text, "Lingual Media Player", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		public static DialogResult ShowYesNo(string text)
		{
			return MessageBox.Show(text, "Lingual Media Player", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}
	}
}
