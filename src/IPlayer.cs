using System;
using System.Collections.Generic;
using System.Drawing;

namespace MelvoVex.LaMP
{
    /// <summary>
    /// What the main window calls on a player, local file or YouTube clip alike.
    /// </summary>
    public interface IPlayer
    {
        PlayState currentState { get; }
        int currentAudioTrack { get; }

        event OpenMediaEventHandler OpenMedia;
        event ErrorMediaEventHandler ErrorMedia;
        event StateMediaEventHandler StateMedia;

        void Open();
        void Play();
        void Pause();
        void Stop();
        void Close();
        void SetCurrentPosition(int curPos_msec);
        int GetCurrentPosition();
        int GetDuration();
        int IncDecVolume(int plusminus_percent);
        void SetMute(bool setMute);
        void SetFullScreen(bool setFull);
        void ResizeVideoByControl(Size ctrlParentSize);
        void EnableAudioTrack(int id);
        Dictionary<int, string> audioTracks { get; }
        List<KeyValuePair<string, SubStoreType>> GetSubtitlesAllPaths();
        List<SubFrame> GetSubFrames(KeyValuePair<string, SubStoreType> pathSubtitle, TimeSpan offsetTime);
        int GetSubOffset(KeyValuePair<string, SubStoreType> pathSubtitle);
        void SaveSubOffset(KeyValuePair<string, SubStoreType> pathSubtitle, TimeSpan offsetTime);
    }

    /// <summary>
    /// Stream groups of an IAMStreamSelect filter: 1 is audio, 2 and 4 are subtitles.
    /// </summary>
    public enum KindOfStream { Undefined, Audiotrack, Sub_2, Sub_4 };
}
