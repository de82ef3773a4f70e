// Stand-in for DirectShowLib, the .NET interop library of DirectShow (a Windows renderer that this
// machine lacks). Only the types and members FilePlayer uses. FilterGraph plays no picture or
// sound: it keeps what the player sets and moves its position with the clock while running.
// Every file it renders reports a fixed video size of 640 x 360 and a fixed duration of 120 s,
// except an audio file (.mp3, .wav, .wma): its graph has no video renderer, so the video window
// and video size calls answer E_NOINTERFACE, as DirectShow's do.
// EnumFilters fails (E_NOTIMPL): it hands out no filters, since FilePlayer releases them with
// Marshal.ReleaseComObject, which throws for any object where there is no COM.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace DirectShowLib
{
    public enum OABool { False = 0, True = -1 }

    [Flags]
    public enum WindowStyle { Child = 0x40000000, ClipSiblings = 0x04000000, ClipChildren = 0x02000000 }

    [Flags]
    public enum AMSeekingSeekingFlags { NoPositioning = 0, AbsolutePositioning = 1 }

    [Flags]
    public enum AMStreamSelectInfoFlags { Disabled = 0, Enabled = 1, Exclusive = 2 }

    [Flags]
    public enum AMStreamSelectEnableFlags { DisableAll = 0, Enable = 1, EnableAll = 2 }

    public class DsLong
    {
        private long value;
        public DsLong(long value) { this.value = value; }
        public long ToInt64() { return value; }
    }

    public class AMMediaType { }

    public static class DsUtils
    {
        /// <summary>
        /// Does nothing here, as AMMediaType has no fields; DirectShowLib's frees the media type's
        /// format block and releases its unknown pointer.
        /// </summary>
        public static void FreeAMMediaType(AMMediaType mediaType) { }
    }

    public static class DsError
    {
        public static void ThrowExceptionForHR(int hr)
        {
            if (hr < 0)
                throw new COMException("HRESULT 0x" + hr.ToString("X8"), hr);
        }
    }

    public interface IFilterGraph { }

    public struct FilterInfo
    {
        public string achName;
        public IFilterGraph pGraph;
    }

    public interface IBaseFilter
    {
        int QueryFilterInfo(out FilterInfo pInfo);
        int GetClassID(out Guid pClassID);
    }

    public interface IEnumFilters
    {
        int Next(int cFilters, IBaseFilter[] ppFilter, IntPtr pcFetched);
    }

    public interface IAMStreamSelect
    {
        int Count(out int pcStreams);
        int Info(int lIndex, out AMMediaType ppmt, out AMStreamSelectInfoFlags pdwFlags, out int plcid,
            out int pdwGroup, out string ppszName, out object ppObject, out object ppUnk);
        int Enable(int lIndex, AMStreamSelectEnableFlags dwFlags);
    }

    public interface IGraphBuilder : IFilterGraph
    {
        int RenderFile(string lpcwstrFile, string lpcwstrPlayList);
        int EnumFilters(out IEnumFilters ppEnum);
    }

    public interface IMediaControl
    {
        int Run();
        int Pause();
        int Stop();
        int StopWhenReady();
    }

    public interface IMediaEventEx
    {
        int SetNotifyWindow(IntPtr hwnd, int lMsg, IntPtr lInstanceData);
    }

    public interface IVideoWindow
    {
        int put_Visible(OABool Visible);
        int put_Owner(IntPtr Owner);
        int put_MessageDrain(IntPtr Drain);
        int get_MessageDrain(out IntPtr Drain);
        int put_WindowStyle(WindowStyle WindowStyle);
        int SetWindowPosition(int Left, int Top, int Width, int Height);
        int get_FullScreenMode(out OABool FullScreenMode);
        int put_FullScreenMode(OABool FullScreenMode);
        int SetWindowForeground(OABool Focus);
    }

    public interface IBasicAudio
    {
        int put_Volume(int lVolume);
        int get_Volume(out int plVolume);
    }

    public interface IBasicVideo
    {
        int GetVideoSize(out int pWidth, out int pHeight);
    }

    public interface IMediaSeeking
    {
        int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop, AMSeekingSeekingFlags dwStopFlags);
    }

    public interface IMediaPosition
    {
        int get_Duration(out double plength);
        int get_CurrentPosition(out double pllTime);
        int put_CurrentPosition(double llTime);
    }

    public interface IVideoFrameStep
    {
        int CanStep(int bMultiple, object pStepObject);
    }

    /// <summary>
    /// The filter graph: one object answering every graph interface, as DirectShow's does.
    /// </summary>
    public class FilterGraph : IGraphBuilder, IMediaControl, IMediaEventEx, IVideoWindow, IBasicAudio,
        IBasicVideo, IMediaSeeking, IMediaPosition, IVideoFrameStep
    {
        const int S_OK = 0;
        const int E_NOTIMPL = unchecked((int)0x80004001);
        const int E_NOINTERFACE = unchecked((int)0x80004002);
        const int E_FAIL = unchecked((int)0x80004005);
        const int VFW_E_NOT_FOUND = unchecked((int)0x80040216);

        public const int VideoWidth = 640;
        public const int VideoHeight = 360;
        public const double DurationSeconds = 120.0;

        public enum GraphState { Stopped, Paused, Running }

        public string FileName { get; private set; }
        public bool AudioOnly { get; private set; }
        public GraphState State { get; private set; }
        public int Volume { get; private set; }
        public IntPtr Owner { get; private set; }
        public IntPtr MessageDrain { get; private set; }
        public IntPtr NotifyWindow { get; private set; }
        public bool Visible { get; private set; }
        public WindowStyle Style { get; private set; }
        public bool FullScreen { get; private set; }
        public System.Drawing.Rectangle WindowPosition { get; private set; }

        // Position in seconds when the clock was last read, and the clock that runs while playing.
        private double position = 0;
        private Stopwatch clock = new Stopwatch();

        public FilterGraph()
        {
            State = GraphState.Stopped;
            Visible = true;
        }

        private double CurrentSeconds()
        {
            double pos = position + clock.Elapsed.TotalSeconds;
            return pos > DurationSeconds ? DurationSeconds : pos;
        }

        private void SetSeconds(double sec)
        {
            position = Math.Max(0, Math.Min(sec, DurationSeconds));
            if (clock.IsRunning) clock.Restart(); else clock.Reset();
        }

        public int RenderFile(string lpcwstrFile, string lpcwstrPlayList)
        {
            if (string.IsNullOrEmpty(lpcwstrFile) || !File.Exists(lpcwstrFile))
                return VFW_E_NOT_FOUND;
            FileName = lpcwstrFile;
            AudioOnly = Array.IndexOf(new[] { ".mp3", ".wav", ".wma" }, Path.GetExtension(lpcwstrFile).ToLowerInvariant()) >= 0;
            return S_OK;
        }

        public int EnumFilters(out IEnumFilters ppEnum)
        {
            ppEnum = null;
            return E_NOTIMPL;
        }

        public int Run()
        {
            if (FileName == null) return E_FAIL;
            if (State != GraphState.Running) clock.Start();
            State = GraphState.Running;
            return S_OK;
        }

        public int Pause()
        {
            if (FileName == null) return E_FAIL;
            SetSeconds(CurrentSeconds());
            clock.Reset();
            State = GraphState.Paused;
            return S_OK;
        }

        public int Stop()
        {
            SetSeconds(CurrentSeconds());
            clock.Reset();
            State = GraphState.Stopped;
            return S_OK;
        }

        public int StopWhenReady()
        {
            return Stop();
        }

        /// <summary>
        /// Only stores the window; this stub never posts the event message, not even when the
        /// position reaches the end of the clip, whereas DirectShow posts lMsg to that window
        /// whenever events such as completion are queued.
        /// </summary>
        public int SetNotifyWindow(IntPtr hwnd, int lMsg, IntPtr lInstanceData)
        {
            NotifyWindow = hwnd;
            return S_OK;
        }

        public int put_Visible(OABool visible) { if (AudioOnly) return E_NOINTERFACE; Visible = visible != OABool.False; return S_OK; }
        public int put_Owner(IntPtr owner) { if (AudioOnly) return E_NOINTERFACE; Owner = owner; return S_OK; }
        public int put_MessageDrain(IntPtr drain) { if (AudioOnly) return E_NOINTERFACE; MessageDrain = drain; return S_OK; }
        public int get_MessageDrain(out IntPtr drain) { drain = MessageDrain; return AudioOnly ? E_NOINTERFACE : S_OK; }
        public int put_WindowStyle(WindowStyle style) { if (AudioOnly) return E_NOINTERFACE; Style = style; return S_OK; }

        public int SetWindowPosition(int left, int top, int width, int height)
        {
            if (AudioOnly) return E_NOINTERFACE;
            WindowPosition = new System.Drawing.Rectangle(left, top, width, height);
            return S_OK;
        }

        public int get_FullScreenMode(out OABool fullScreenMode)
        {
            fullScreenMode = FullScreen ? OABool.True : OABool.False;
            return AudioOnly ? E_NOINTERFACE : S_OK;
        }

        public int put_FullScreenMode(OABool fullScreenMode) { if (AudioOnly) return E_NOINTERFACE; FullScreen = fullScreenMode != OABool.False; return S_OK; }
        public int SetWindowForeground(OABool focus) { return AudioOnly ? E_NOINTERFACE : S_OK; }

        /// <summary>
        /// Volume in hundredths of a decibel, -10000 (silence) to 0 (full).
        /// </summary>
        public int put_Volume(int lVolume)
        {
            if (lVolume < -10000 || lVolume > 0) return unchecked((int)0x80070057);
            Volume = lVolume;
            return S_OK;
        }

        public int get_Volume(out int plVolume) { plVolume = Volume; return S_OK; }

        public int GetVideoSize(out int pWidth, out int pHeight)
        {
            pWidth = AudioOnly ? 0 : VideoWidth;
            pHeight = AudioOnly ? 0 : VideoHeight;
            return AudioOnly ? E_NOINTERFACE : S_OK;
        }

        /// <summary>
        /// Positions are in the default time format, 100-nanosecond units.
        /// </summary>
        public int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop, AMSeekingSeekingFlags dwStopFlags)
        {
            // Only absolute positioning of the current position is applied; relative seeks and the
            // stop position are ignored, while DirectShow also honours relative positioning and a
            // stop time.
            if ((dwCurrentFlags & AMSeekingSeekingFlags.AbsolutePositioning) != 0 && pCurrent != null)
                SetSeconds(pCurrent.ToInt64() / 10000000.0);
            return S_OK;
        }

        public int get_Duration(out double plength) { plength = DurationSeconds; return S_OK; }
        public int get_CurrentPosition(out double pllTime) { pllTime = CurrentSeconds(); return S_OK; }
        public int put_CurrentPosition(double llTime) { SetSeconds(llTime); return S_OK; }

        /// <summary>
        /// Answers S_OK for every file, audio ones included, and ignores both arguments;
        /// DirectShow's fails when no filter in the graph can step frames.
        /// </summary>
        public int CanStep(int bMultiple, object pStepObject) { return S_OK; }
    }
}
