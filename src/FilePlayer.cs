/*
 * Plays a local media file through a DirectShow filter graph hosted in a panel control, and
 * exposes playback, seeking, volume, mute, full-screen, audio-track and subtitle-file operations.
 * Open checks the file, closes any previous graph, builds a new one with RenderFile, attaches its
 * video window to the panel and sizes it. It then walks the graph's filters to record their
 * selectable streams in lstIss and switch off subtitles drawn by known decoders. The interface
 * fields are casts of the one graph object, so they are set when the graph is built and cleared
 * together in CloseInterfaces. currentState gates the calls: Play, Stop and Close do nothing while
 * it is None, and Pause acts only from Running. Subtitle files are handled apart from the graph:
 * .srt files beside the media are listed and read with a per-file time offset kept in a sidecar
 * file.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Security.Permissions;
using System.Collections.Generic;
using DirectShowLib;
using System.Diagnostics;
using MelvoVex.LaMP.Properties;

namespace MelvoVex.LaMP
{
    public class FilePlayer : BasePlayer, IPlayer
    {
        /// <summary>
        /// Window message id the graph posts to the video panel when it queues events; it is
        /// registered with SetNotifyWindow when the graph is built and unregistered in
        /// CloseInterfaces.
        /// </summary>
        const int WMGraphNotify = 0x0400 + 13;

        private FrmMain frmMain;

        #region --- For explore MP ---

        /// <summary>
        /// Results of the last filter enumeration in GetVideoInfo; the array has one slot, reused
        /// for each filter that Next returns, and both fields are released by ClearFilters.
        /// </summary>
        IBaseFilter[] filters;      
        IEnumFilters enumFilters;

        #endregion

        #region IGraphBuilder interfaces

        /// <summary>
        /// Built in OpenVideoAndPlaceToWindow; the interface fields below are casts of this same
        /// object, which is why CloseInterfaces calls ReleaseComObject only on this one and simply
        /// nulls the others.
        /// </summary>
        IGraphBuilder graphBuilder = null;
        IMediaControl mediaControl = null;
        IMediaEventEx mediaEventEx = null;
        IVideoWindow videoWindow = null;
        IBasicAudio basicAudio = null;
        IBasicVideo basicVideo = null;
        IMediaSeeking mediaSeeking = null;
        public IMediaPosition mediaPosition = null;
        IVideoFrameStep frameStep = null;

        #endregion

        // Variable used in SetFullScreen
        IntPtr hDrain = IntPtr.Zero;

        /// <summary>
        /// Vertical offset of the renderer window inside the panel, set by ResizeVideoByControl and
        /// applied each time InitVideoWindow positions the window.
        /// </summary>
        int deltaTop = 0;
        /// <summary>
        /// One entry per stream of every filter that supports IAMStreamSelect, rebuilt by
        /// GetVideoInfo on each Open.
        /// </summary>
        List<AMStreamTrack> lstIss = new List<AMStreamTrack>();
        /// <summary>
        /// The stream-select filter that last reported an enabled audio stream; audioTracks and
        /// EnableAudioTrack consider only entries from this filter, so no entry matches while it is
        /// null.
        /// </summary>
        IAMStreamSelect lastIssAudio = null;

        /// <summary>
        /// Only stores the path; nothing is loaded until Open is called.
        /// </summary>
        public FilePlayer(FrmMain frmMain, Control ctrlParentVideo, string pathMedia) : base(frmMain, ctrlParentVideo)
        {
            this.frmMain = frmMain;
            mediaPathOrID = pathMedia;
        }

        public void Open()
        {
            // An empty path returns without raising any event.
            if ( this.mediaPathOrID.Length == 0 ) return;

            // The existence check comes before Close, so a missing file reports an error and
            // leaves the media already open untouched.
            if (!File.Exists(this.mediaPathOrID))
            {
                this.OnErrorMedia(new ErrorMediaEventArgs(String.Format(Resources.strFileNotFound, this.mediaPathOrID)));
                return;
            }

            // Close empties the path, so it is kept and set again for the new graph.
            string path = this.mediaPathOrID;
            if (this.currentState != PlayState.None)
                this.Close();
            this.mediaPathOrID = path;

            // Set before the graph is built, so a later Close still runs its teardown even when
            // building throws part way.
            this.currentState = PlayState.Opened;

            OpenVideoAndPlaceToWindow();

            // Stream discovery failures are swallowed, so a file whose filters cannot be
            // enumerated still opens and plays, just with no track list.
            try
            {
                this.GetVideoInfo();
            }
            catch (Exception)
            {
            }

            // 100 percent becomes put_Volume(0), the loudest level, since 100 * 40 - 4000 = 0.
            this.SetVolume(100);

            this.OnOpenMedia(new OpenMediaEventArgs(mediaPathOrID));
        }

        public void Stop()
        {
            this.StopClip();
        }

        private void StopClip()
        {
            if (this.currentState == PlayState.None) return;

            int hr = 0;
            DsLong pos = new DsLong(0);

            if ((this.mediaControl == null) || (this.mediaSeeking == null))
                return;

            // Only a playing or paused graph is rewound; in the Opened or Stopped state nothing
            // changes and no event is raised.
            if ((this.currentState == PlayState.Paused) || (this.currentState == PlayState.Running))
            {
                // Rewinds to time 0 first, so the next Play(), which resumes from the current
                // position, starts from the beginning.
                hr = this.mediaSeeking.SetPositions(pos, AMSeekingSeekingFlags.AbsolutePositioning, null, AMSeekingSeekingFlags.NoPositioning);
                DsError.ThrowExceptionForHR(hr);

                hr = this.mediaControl.Pause();
                DsError.ThrowExceptionForHR(hr);
                // Pause followed by StopWhenReady lets the graph cue data at the new position
                // before it stops, instead of stopping straight from running.
                hr = this.mediaControl.StopWhenReady();
                DsError.ThrowExceptionForHR(hr);

                ClearFilters();

                this.currentState = PlayState.Stopped;
                this.OnStopMedia(new StopMediaEventArgs());
            }

        }

        public void Close()
        {
            if (this.currentState != PlayState.None)
            {
                int hr = 0;

                // stop
                if ((this.mediaControl != null) && ((this.currentState == PlayState.Paused) ||
                                                (this.currentState == PlayState.Running)))
                    hr = this.mediaControl.Stop();

                // The path is emptied and the state moved on before the interfaces are released;
                // currentState ends at None, which makes a second Close do nothing.
                this.currentState = PlayState.Stopped;
                this.isFullScreen = false;
                mediaPathOrID = string.Empty;

                this.CloseInterfaces();
                this.isAudioOnly = false;
                ClearFilters();

                this.currentState = PlayState.None;
                // The close event is raised only when something was open.
                this.OnCloseMedia(new CloseMediaEventArgs());
            }
        }

        private void CloseInterfaces()
        {
            int hr = 0;
            try
            {
                // Teardown is serialized on the player instance so two CloseInterfaces calls
                // cannot interleave.
                lock (this)
                {
                    // The renderer window is hidden and detached from the panel before the graph
                    // goes away, and only when the file had video.
                    if (!this.isAudioOnly && this.videoWindow != null)
                    {
                        // put_Owner: https://msdn.microsoft.com/en-us/library/windows/desktop/dd376340(v=vs.85).aspx
                        // ASSERT (If this method is called after the put_Owner method was called)
                        hr = this.videoWindow.put_Visible(OABool.False);
                        DsError.ThrowExceptionForHR(hr);
                        hr = this.videoWindow.put_Owner(IntPtr.Zero);
                        DsError.ThrowExceptionForHR(hr);
                    }

                    if (this.mediaEventEx != null)
                    {
                        // Stops the graph posting WMGraphNotify to the panel once it is released.
                        hr = this.mediaEventEx.SetNotifyWindow(IntPtr.Zero, 0, IntPtr.Zero);
                        DsError.ThrowExceptionForHR(hr);
                    }

                    // These fields refer to the same object as graphBuilder, so they are only
                    // dropped; the ReleaseComObject call on graphBuilder below covers them.
                    if (this.mediaEventEx != null) this.mediaEventEx = null;
                    if (this.mediaSeeking != null) this.mediaSeeking = null;
                    if (this.mediaPosition != null) this.mediaPosition = null;
                    if (this.mediaControl != null) this.mediaControl = null;
                    if (this.basicAudio != null) this.basicAudio = null;
                    if (this.basicVideo != null) this.basicVideo = null;
                    if (this.videoWindow != null) this.videoWindow = null;
                    if (this.frameStep != null) this.frameStep = null;
                    if (this.graphBuilder != null) Marshal.ReleaseComObject(this.graphBuilder);
                    this.graphBuilder = null;

                    GC.Collect();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Releases the COM objects left by the last filter enumeration and clears the fields, so
        /// a second call (Stop then Close, Close then Open) releases nothing twice.
        /// </summary>
        private void ClearFilters()
        {
            if (filters!=null)
            {
                for (int i = 0; i < filters.Length; i++)
                {
                    if (filters[i] != null) Marshal.ReleaseComObject(filters[i]);
                }
            }
            if (enumFilters != null) Marshal.ReleaseComObject(enumFilters);
            filters = null;
            enumFilters = null;
        }

        public void Pause()
        {
            // Pausing is allowed only from Running; Opened, Paused and Stopped return without an
            // event.
            if (this.currentState != PlayState.Running)
                return;

            this.PauseClip();

            this.OnPauseMedia(new PauseMediaEventArgs());
        }

        private void PauseClip()
        {
            if (this.mediaControl == null)
                return;

            // Any non-negative hr, such as S_FALSE while the graph is still changing state, counts
            // as paused.
            if (this.mediaControl.Pause() >= 0)
                this.currentState = PlayState.Paused;
        }

        public int GetDuration()
        {
            // IMediaPosition reports seconds as a double; the result is truncated to whole
            // milliseconds, e.g. 83.4567 s gives 83456, and with no graph it is 0.
            if (this.mediaPosition == null) return 0;
            double l;
            this.mediaPosition.get_Duration(out l);
            return (int)(1000 * l);
        }

        public int GetCurrentPosition()
        {
            if (this.mediaPosition == null) return 0;
            double pos;
            this.mediaPosition.get_CurrentPosition(out pos);
            return (int)(1000 * pos);
        }

        /// <summary>
        /// SetPositions takes the graph's default time format, 100-nanosecond units, e.g. 2500 ms
        /// becomes 25,000,000.
        /// </summary>
        public void Seek(int startPos_msec)
        {
            DsLong pos = new DsLong(startPos_msec * 10000L);
            mediaSeeking.SetPositions(pos, AMSeekingSeekingFlags.AbsolutePositioning, null, AMSeekingSeekingFlags.NoPositioning);
        }

        public void SetCurrentPosition(int curPos_msec)
        {
            if (this.mediaPosition == null) return;
            // Converts to seconds for IMediaPosition, e.g. 2500 ms becomes 2.5.
            double pos = curPos_msec / 1000.0;
            int hr = this.mediaPosition.put_CurrentPosition(pos);
            DsError.ThrowExceptionForHR(hr);
        }

        public void Play()
        {
            // Play() resumes from wherever the graph currently is, which is 0 after Stop has
            // rewound it.
            if (currentState == PlayState.None)
                return;

            Play(this.GetCurrentPosition());
        }

        public void Play(int startPos_msec)
        {
            PlayClip(startPos_msec);
        }

        private void PlayClip(int startPos_msec)
        {
            // mediaPosition and mediaControl are set and cleared together, so this check also
            // covers mediaControl.
            if (this.mediaPosition == null) return;

            // Positioning before Run makes playback start at startPos_msec rather than at the old
            // position.
            SetCurrentPosition(startPos_msec);

            int hr = this.mediaControl.Run();
            DsError.ThrowExceptionForHR(hr);

            this.currentState = PlayState.Running;

            this.OnPlayMedia(new PlayMediaEventArgs(startPos_msec));
        }

        private void OpenVideoAndPlaceToWindow()
        {
            int hr = 0;

            if (mediaPathOrID == String.Empty)
                return;

            // A fresh filter graph manager for each file; RenderFile picks and connects every
            // filter needed to play the path.
            graphBuilder = (IGraphBuilder)new FilterGraph();

            hr = this.graphBuilder.RenderFile(mediaPathOrID, null);
            DsError.ThrowExceptionForHR(hr);

            // The graph object itself implements these control interfaces, so each field is a cast
            // of graphBuilder, not a separate object.
            this.mediaControl = (IMediaControl)this.graphBuilder;
            this.mediaEventEx = (IMediaEventEx)this.graphBuilder;
            this.mediaSeeking = (IMediaSeeking)this.graphBuilder;
            this.mediaPosition = (IMediaPosition)this.graphBuilder;

            this.videoWindow = this.graphBuilder as IVideoWindow;
            this.basicVideo = this.graphBuilder as IBasicVideo;

            // The message drain forwards keyboard and mouse messages from the renderer window to
            // the panel.
            hr = this.videoWindow.put_MessageDrain(ctrlParentVideo.Handle);
            // E_NOINTERFACE: the graph has no video renderer, so the file is audio only.
            if (hr == unchecked((int)0x80004002)) this.isAudioOnly = true;
            else DsError.ThrowExceptionForHR(hr);

            this.basicAudio = this.graphBuilder as IBasicAudio;

            // From here on the graph posts WMGraphNotify to the panel whenever it queues an event.
            hr = this.mediaEventEx.SetNotifyWindow(ctrlParentVideo.Handle, WMGraphNotify, IntPtr.Zero);
            DsError.ThrowExceptionForHR(hr);

            if (!this.isAudioOnly)
            {
                // Owner, then child style, then size: the renderer becomes a child window clipped
                // inside the panel instead of a separate top-level window.
                hr = this.videoWindow.put_Owner(ctrlParentVideo.Handle);
                DsError.ThrowExceptionForHR(hr);

                hr = this.videoWindow.put_WindowStyle(WindowStyle.Child | WindowStyle.ClipSiblings | WindowStyle.ClipChildren);
                DsError.ThrowExceptionForHR(hr);

                hr = this.InitVideoWindow(ctrlParentVideo.ClientSize);
                DsError.ThrowExceptionForHR(hr);
            }

            this.isFullScreen = false;

            ctrlParentVideo.Focus();
        }

        /// <summary>
        /// Fits the video into the panel while keeping its aspect ratio, resizes and centers the
        /// panel, then places the renderer window in it. For a 1280x720 video and an 800x600 panel,
        /// width is capped to 800 and height becomes 450, giving x = 0 and y = 75.
        /// </summary>
        private int InitVideoWindow(System.Drawing.Size ctrlParentSize)
        {
            int wParent = ctrlParentSize.Width; int hParent = ctrlParentSize.Height;
            int hr = 0;
            int wVideo, hVideo;
            // Returns 1, which is not a failure code, so callers that check for errors go on when
            // there is no video interface or no video.
            if (this.basicVideo == null || this.isAudioOnly) return 1;
            hr = this.basicVideo.GetVideoSize(out wVideo, out hVideo);
            // This failure code is handed back unchanged and stops the layout; both callers pass
            // it to ThrowExceptionForHR.
            if (hr == unchecked((int)0x80040215)) return hr;
            // The two shrink steps keep the aspect ratio, first fitting the width and then the
            // height.
            if (wVideo > wParent) { int t = wVideo; wVideo = wParent; hVideo = (int)(hVideo * (wParent / (double)t)); }
            if (hVideo > hParent) { int t = hVideo; hVideo = hParent; wVideo = (int)(wVideo * (hParent / (double)t)); }

            // Only a video smaller than the panel on both axes is scaled up, along the axis
            // already closest to filling: 640x360 in 800x600 gives 0.8 against 0.6, so width
            // becomes 800 and height 450.
            if (wVideo < wParent && hVideo < hParent)
            {
                if ((wVideo / (double)wParent) > (hVideo / (double)hParent))
                {
                    int t = wVideo; wVideo = wParent; hVideo = (int)(hVideo * (wParent / (double)t));
                }
                else
                {
                    int t = hVideo; hVideo = hParent; wVideo = (int)(wVideo * (hParent / (double)t));
                }
            }
            int x = (wParent - wVideo) / 2; int y = (hParent - hVideo) / 2;

            ctrlParentSize = new Size(wVideo, hVideo);
            // The panel itself is resized to the video and centered in its own parent through Left
            // and Top; the renderer then fills the panel from its top-left corner.
            this.ctrlParentVideo.ClientSize = ctrlParentSize;
            this.ctrlParentVideo.Left = x; this.ctrlParentVideo.Top = y;

            System.Threading.Thread.Sleep(60);

            if (this.videoWindow == null) return 0;
            // Coordinates are relative to the panel; deltaTop shifts the picture down by that many
            // pixels.
            hr = this.videoWindow.SetWindowPosition(0, deltaTop, ctrlParentSize.Width, ctrlParentSize.Height);
            DsError.ThrowExceptionForHR(hr);

            // Frame-step support is checked again each time the window is laid out; the bool
            // result is dropped here and only frameStep records it.
            GetFrameStepInterface();

            return hr;
        }

        private bool GetFrameStepInterface()
        {
            int hr = 0;

            IVideoFrameStep frameStepTest = null;

            // Get the frame step interface, if supported
            frameStepTest = (IVideoFrameStep)this.graphBuilder;

            // Check if this decoder can step
            hr = frameStepTest.CanStep(0, null);
            // CanStep returns 0 only when stepping is supported; S_FALSE or an error leaves
            // frameStep null.
            if (hr == 0)
            {
                this.frameStep = frameStepTest;
                return true;
            }
            else
            {
                this.frameStep = null;
                return false;
            }
        }

        public void EnableAudioTrack(int id)
        {
            try
            {
                int hr;
                // Only audio entries from lastIssAudio are touched, and id is matched against the
                // stream index recorded in GetVideoInfo, e.g. id 2 enables stream 2 of that
                // filter.
                for (int i = 0; i < lstIss.Count; i++)
                {
                    if ((lstIss[i].kindOfStream == KindOfStream.Audiotrack) && (lastIssAudio == lstIss[i].iss))
                    {
                        if (lstIss[i].indexTrack == id)
                        {
                            // Enable with this flag switches this stream on and the others in its
                            // group off, so for the rest the loop only updates their recorded
                            // flags.
                            hr = lstIss[i].iss.Enable(id, AMStreamSelectEnableFlags.Enable);
                            DsError.ThrowExceptionForHR(hr);
                            lstIss[i].enabledTrack = true;
                        }
                        else
                        {
                            lstIss[i].enabledTrack = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, leaving the recorded flags as far as the
                // loop got.
                System.Diagnostics.Trace.TraceError("EnableAudioTrack error: " + ex.ToString());
            }
        }

        public Dictionary<int, string> audioTracks
        {
            get
            {
                // A new dictionary on each call, keyed by stream index, so changing it does not
                // touch lstIss.
                Dictionary<int, string> res = new Dictionary<int, string>();
                for (int i = 0; i < lstIss.Count; i++)
                {
                    if ((lstIss[i].kindOfStream == KindOfStream.Audiotrack) && (lastIssAudio == lstIss[i].iss))
                        res[lstIss[i].indexTrack] = lstIss[i].nameTrack;
                }

                // With no audio tracks found the result still has one entry, keyed by
                // currentAudioTrack, which is -1 when GetVideoInfo found no enabled audio stream.
                if (res.Count == 0)
                    res[this.currentAudioTrack] = Resources.strAudioNotDefined;
                return res;
            }
        }

        protected void GetVideoInfo()
        {
            lstIss.Clear();
            this.currentAudioTrack = -1;
            this.audioTracks.Clear();

            // ClearFilters runs after the null check, releasing the previous enumeration before
            // EnumFilters overwrites enumFilters.
            if (this.graphBuilder == null) throw new ArgumentNullException("graphBuilder");
            ClearFilters();

            int hr = this.graphBuilder.EnumFilters(out enumFilters);
            DirectShowLib.DsError.ThrowExceptionForHR(hr);

            if (hr == 0)
            {
                // Each Next call fetches one filter into slot 0 and returns 0 while it got one, so
                // the loop visits the graph's filters one by one.
                filters = new IBaseFilter[1];
                while (enumFilters.Next(filters.Length, filters, IntPtr.Zero) == 0)
                {
                    FilterInfo FI;
                    hr = filters[0].QueryFilterInfo(out FI);
                    DirectShowLib.DsError.ThrowExceptionForHR(hr);
                    Guid GU;
                    filters[0].GetClassID(out GU);
                    string filterName = FI.achName.ToLowerInvariant();
                    // Subtitle filters recognised by name get their own subtitle drawing turned
                    // off; lowercasing the name makes the match case-insensitive.
                    if (filterName.Contains("directvobsub"))
                    {
                        try
                        {
                            IDirectVobSub ivobsub = filters[0] as IDirectVobSub;
                            if (ivobsub != null)
                                ivobsub.put_HideSubtitles(true);
                        }
                        catch(Exception ex)
                        {
                            System.Diagnostics.Trace.TraceInformation("GetVideoInfo DirectVobSub ex:" + ex.ToString());
                        }
                    }

                    // need from dll ffdshow.tlb class FFDShowAPI : https://forum.videohelp.com/threads/367364-Disable-huge-subtitle-text-caused-by-decoder-upscaling-(ffdshow-set-to-UI-opaque-subs)

                    if ((filterName == "ffdshow video decoder") || (filterName == "ffdshow raw video filter"))
                    {
                        try
                        {
                            // The API object wraps the filter, and subtitles are switched off only
                            // when it reports the filter active; failures are only traced.
                            FFDShow.FFDShowAPI apiFfd = new FFDShow.FFDShowAPI(filters[0]);
                            bool checkFFD = apiFfd.checkFFDShowActive();
                            if (checkFFD) apiFfd.SubtitlesEnabled = false;
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.TraceInformation("GetVideoInfo ffdshowAPI ex:" + ex.ToString());
                        }
                    }

                    // hr still holds the QueryFilterInfo result; ThrowExceptionForHR lets positive
                    // success codes through, and only 0 goes on to stream inspection.
                    if (hr == 0)
                    {
                        // QueryFilterInfo returns the graph in pGraph with a reference added,
                        // which is released here.
                        if (FI.pGraph != null) Marshal.ReleaseComObject(FI.pGraph);

                        IAMStreamSelect iss = filters[0] as IAMStreamSelect;
                        if (iss != null)
                        {
                            int cStreams;

                            hr = iss.Count(out cStreams);
                            DirectShowLib.DsError.ThrowExceptionForHR(hr);

                            bool disableSubIt = false;
                            // disableSubIt is declared per filter, so "No subtitles" on one filter
                            // does not block the streams of the next.
                            for (int iStream = 0; iStream < cStreams; iStream++)
                            {
                                // Every stream gets an entry, even one in a group not handled
                                // below, whose kind then stays Undefined.
                                AMStreamTrack isst = new AMStreamTrack(iss);
                                this.lstIss.Add(isst);

                                AMMediaType sType;
                                AMStreamSelectInfoFlags sFlag;
                                int sPwdGroup;
                                int lcid; string strName; object ppObject;
                                object ppUnk;
                                hr = iss.Info(iStream, out sType, out sFlag, out lcid, out sPwdGroup, out strName, out ppObject, out ppUnk);
                                DsError.ThrowExceptionForHR(hr);
                                // Info hands out a media type and two objects; freeing them here
                                // keeps each stream query from leaving references behind.
                                if (ppObject != null)
                                    Marshal.ReleaseComObject(ppObject);

                                if (sType != null)
                                {
                                    DsUtils.FreeAMMediaType(sType);
                                }

                                if (ppUnk != null)
                                    Marshal.ReleaseComObject(ppUnk);

                                // The group number decides the kind: 1 is recorded as Audiotrack,
                                // 2 as Sub_2, 4 as Sub_4, and any other group is only traced.
                                if (sPwdGroup == 1)
                                {
                                    isst.kindOfStream = KindOfStream.Audiotrack;
                                    // An enabled audio stream becomes the current track and makes
                                    // this filter lastIssAudio; when several filters have one, the
                                    // last one enumerated wins.
                                    if ((AMStreamSelectInfoFlags.Enabled & sFlag) == AMStreamSelectInfoFlags.Enabled)
                                    {
                                        isst.enabledTrack = true;
                                        this.currentAudioTrack = iStream;
                                        lastIssAudio = iss;
                                    }
                                    isst.indexTrack = iStream;
                                    isst.nameTrack = strName;
                                }
                                else if (sPwdGroup == 2)
                                {
                                    // Group 2 subtitle streams are turned on unless their name
                                    // starts with "s:" or appears in the video path. "No
                                    // subtitles" is always turned on, and after it no later
                                    // stream of this filter is.
                                    isst.kindOfStream = KindOfStream.Sub_2;
                                    isst.indexTrack = iStream;
                                    isst.nameTrack = strName;
                                    string strNameLow = strName.ToLowerInvariant();
                                    // For the video path film.english.mkv and streams "English",
                                    // "No subtitles", "French": English is skipped because the
                                    // path contains it, No subtitles is enabled and sets
                                    // disableSubIt, and French is then skipped.
                                    if (!disableSubIt && strName.Length > 0 && !strNameLow.StartsWith("s:"))
                                    {
                                        if (strNameLow == "no subtitles")
                                        {
                                            iss.Enable(iStream, AMStreamSelectEnableFlags.Enable);
                                            disableSubIt = true; isst.enabledTrack = true;
                                        }
                                        else if (!mediaPathOrID.ToLowerInvariant().Contains(strNameLow))
                                        {
                                            iss.Enable(iStream, AMStreamSelectEnableFlags.Enable);
                                            isst.enabledTrack = true;
                                        }
                                    }
                                }
                                else if (sPwdGroup == 4)
                                {
                                    isst.kindOfStream = KindOfStream.Sub_4;
                                    // Sub_4 streams are only recorded, keeping whatever enabled
                                    // state the filter reports.
                                    if ((AMStreamSelectInfoFlags.Enabled & sFlag) == AMStreamSelectInfoFlags.Enabled)
                                    {
                                        isst.enabledTrack = true;
                                    }
                                    isst.indexTrack = iStream;
                                    isst.nameTrack = strName;
                                }
                                else
                                {
                                    System.Diagnostics.Trace.TraceInformation("Not defined streams: pwdGrp=" + sPwdGroup + "; pzname=" + strName + "; flags=" + sFlag.ToString());
                                }
                            }
                        }
                    }
                }
            }

        }

        public int GetSubOffset(KeyValuePair<string, SubStoreType> pathSubtitle)
        {
            // An empty path means no subtitle, so no offset.
            if (pathSubtitle.Key.Length == 0)
                return 0;

            // Non-Srt entries and a missing offset file both return the value of this default
            // instance.
            SrtInfoFile srtFile = new SrtInfoFile();
            if (pathSubtitle.Value == SubStoreType.Srt)
            {
                // The offset lives in a sidecar file named after the subtitle file plus
                // Globals.extSrtSubOffset.
                string pathFileOffset = pathSubtitle.Key + Globals.extSrtSubOffset;
                try
                {
                    if (File.Exists(pathFileOffset))
                        srtFile = SrtInfoFile.ReadFromXmlFile(pathFileOffset);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError("GetSubOffset ex: " + ex.ToString());
                    // A read failure is logged and treated as a zero offset.
                    return 0;
                }
            }
            return srtFile.sub_offset_ms;
        }

        public void SaveSubOffset(KeyValuePair<string, SubStoreType> pathSubtitle, TimeSpan offsetTime)
        {
            if (pathSubtitle.Key.Length == 0)
                return;

            if (pathSubtitle.Value == SubStoreType.Srt)
            {
                string pathFileOffset = pathSubtitle.Key + Globals.extSrtSubOffset;
                // Fractions of a millisecond are dropped, e.g. 1.5009 s is saved as 1500.
                int total_ms = (int)offsetTime.TotalMilliseconds;
                try
                {
                    SrtInfoFile srtFile;
                    // An existing file is loaded first and only sub_offset_ms is changed before it
                    // is written back.
                    if (File.Exists(pathFileOffset))
                        srtFile = SrtInfoFile.ReadFromXmlFile(pathFileOffset);
                    else srtFile = new SrtInfoFile();
                    srtFile.sub_offset_ms = total_ms;

                    srtFile.Save(pathFileOffset);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError("SaveSubOffset ex: " + ex.ToString());
                    // Unlike GetSubOffset, a failed save reaches the caller after logging.
                    throw;
                }
            }
        }

        public List<SubFrame> GetSubFrames(KeyValuePair<string, SubStoreType> pathSubtitle, TimeSpan offsetTime)
        {
            List<SubFrame> lstSub = new List<SubFrame>();

            if (pathSubtitle.Key.Length > 0)
            {
                try
                {
                    if (pathSubtitle.Value == SubStoreType.Srt)
                        lstSub = SubSrt.ReadSrtFile(pathSubtitle.Key);
                }
                catch (Exception ex)
                {
                    // On a read error the user sees a message and the empty list is returned,
                    // since lstSub keeps its initial value.
                    DialogBox.ShowError("Srt file '" + pathSubtitle.Key + "' reading error: " + ex.Message);
                }

                // Only start times are shifted, e.g. a 2 s offset moves 00:01:00 to 00:01:02, and
                // a negative offset moves subtitles earlier.
                foreach (SubFrame sf in lstSub)
                    sf.startPosition = sf.startPosition.Add(offsetTime);
            }
            return lstSub;
        }

        public List<KeyValuePair<string, SubStoreType>> GetSubtitlesAllPaths()
        {
            List<KeyValuePair<string, SubStoreType>> lstPathSubtitles = new List<KeyValuePair<string, SubStoreType>>();
            if (mediaPathOrID.Length > 0)
            {
                // Lists .srt files in the media's folder whose names start with its base name,
                // e.g. film.mkv gives film*.srt, matching film.srt and film.en.srt.
                string match = Path.GetFileNameWithoutExtension(mediaPathOrID) + "*.srt";
                string[] filesSrt = Directory.GetFiles(Path.GetDirectoryName(mediaPathOrID), match);
                foreach (string itSrt in filesSrt)
                {
                    lstPathSubtitles.Add(new KeyValuePair<string, SubStoreType>(itSrt, SubStoreType.Srt));
                }
            }
            return lstPathSubtitles;
        }

        public int GetVolume()
        {
            int hr = 0;

            // Returns 1 rather than a percentage when there is no graph or audio interface.
            if ((this.graphBuilder == null) || (this.basicAudio == null))
                return 1;

            int cur_v;
            hr = this.basicAudio.get_Volume(out cur_v);
            if (hr == -1)
            {
                return -1;
            }

            return ConvertFilePlayerVolumeToPercent(cur_v);
        }

        public void SetVolume(int volume_percent)
        {
            int hr = 0;

            if ((this.graphBuilder == null) || (this.basicAudio == null))
                return;

            hr = this.basicAudio.put_Volume(ConvertPercentVolumeToFilePlayer(volume_percent));

        }

        public int IncDecVolume(int plusminus_percent)
        {
            int volume = GetVolume();
            // The base class computes the new level from the current one; the graph is updated
            // only when it differs.
            int res = base.GetIncDecVolume(plusminus_percent, volume);
            if (res != volume)
                this.SetVolume(res);
            return res;
        }

        private int ConvertFilePlayerVolumeToPercent(int volume_player)
        {
            // Maps the audio interface's level to percent: 0 gives 100, -2000 gives 50, -4000
            // gives 0, and lower levels such as the -10000 used for mute give negative values
            // (-150).
            return (volume_player + 4000) / 40;
        }

        private int ConvertPercentVolumeToFilePlayer(int volume_percent)
        {
            // Inverse mapping: 100 gives 0, 50 gives -2000, 0 gives -4000, so 0 percent is quiet
            // but not the -10000 used for mute.
            return (volume_percent * 40) - 4000;
        }

        /// <summary>
        /// Level restored by unmuting; it starts at 0, so unmuting before any mute sets the loudest
        /// level.
        /// </summary>
        int savedVolume = 0;

        public void SetMute(bool setMute)
        {
            int hr = 0;

            if ((this.graphBuilder == null) || (this.basicAudio == null))
                return;

            if (setMute)
            {
                int cur_v;
                hr = this.basicAudio.get_Volume(out cur_v);
                if (hr == -1)
                {
                    return;
                }
                if (hr < 0)
                {
                    return;
                }
                // A second mute reads the silent level; the volume saved by the first is kept.
                if (cur_v > -10000) savedVolume = cur_v;
                // -10000 is the lowest level IBasicAudio accepts, which is silence.
                hr = this.basicAudio.put_Volume(-10000);
            }
            else
            {
                hr = this.basicAudio.put_Volume(savedVolume);
            }
        }

        public void SetFullScreen(bool setFull)
        {
            int hr = 0;
            OABool lMode;

            if ((isAudioOnly) || (this.videoWindow == null))
                return;

            // The current mode is read from the renderer, so a request that matches it does
            // nothing.
            hr = this.videoWindow.get_FullScreenMode(out lMode);
            DsError.ThrowExceptionForHR(hr);

            if ((lMode == OABool.False) && setFull)
            {
                // The existing drain is saved in hDrain before being pointed at the panel, and it
                // is put back when leaving full screen.
                hr = this.videoWindow.get_MessageDrain(out hDrain);
                DsError.ThrowExceptionForHR(hr);
                hr = this.videoWindow.put_MessageDrain(ctrlParentVideo.Handle);
                DsError.ThrowExceptionForHR(hr);

                lMode = OABool.True;
                hr = this.videoWindow.put_FullScreenMode(lMode);
                DsError.ThrowExceptionForHR(hr);

                isFullScreen = true;
            }
            else
            {
                if ((lMode == OABool.True) && (!setFull))
                {
                    lMode = OABool.False;
                    hr = this.videoWindow.put_FullScreenMode(lMode);
                    DsError.ThrowExceptionForHR(hr);

                    hr = this.videoWindow.put_MessageDrain(hDrain);
                    DsError.ThrowExceptionForHR(hr);

                    hr = this.videoWindow.SetWindowForeground(OABool.True);
                    DsError.ThrowExceptionForHR(hr);

                    isFullScreen = false;
                }
            }
        }

        public void ResizeVideoByControl(System.Drawing.Size ctrlParentSize)
        {
            // Resets the stored offset so later layouts place the video at the top of the panel.
            deltaTop = 0;
            ResizeVideoByControl(ctrlParentSize, 0);
        }

        public void ResizeVideoByControl(System.Drawing.Size ctrlParentSize, int deltaTop)
        {
            // Stored so every later InitVideoWindow call uses this offset, not just this one.
            this.deltaTop = deltaTop;
            // InitVideoWindow returns 1 when there is no video, which ThrowExceptionForHR lets
            // through, so audio-only files resize without error.
            int hr = this.InitVideoWindow(ctrlParentSize);
            DsError.ThrowExceptionForHR(hr);
        }

    }

    /// <summary>
    /// One stream reported by an IAMStreamSelect filter, keeping the filter so the stream can be
    /// enabled later; indexTrack is the stream's index in that filter.
    /// </summary>
    public class AMStreamTrack
    {
        public IAMStreamSelect iss;
        public KindOfStream kindOfStream = KindOfStream.Undefined;
        public int indexTrack = -1;
        public bool enabledTrack = false;
        public string nameTrack = "";
        public AMStreamTrack(IAMStreamSelect iss)
        {
            this.iss = iss;
        }

        public override string ToString()
        {
            // An enabled audio stream 1 named English gives "(True)1:Audiotrack: English".
            return "(" + enabledTrack + ")" + indexTrack.ToString() + ":" + kindOfStream.ToString() + ": " + nameTrack;
        }
    }
}
