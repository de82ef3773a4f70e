/*
 * Provides the shared base for media players: it holds the state a player exposes (host control,
 * window factor, media path or ID, play state, audio track) and a helper that steps a 0–100 volume
 * percentage. It also declares seven events (open, play, pause, stop, close, error, state).
 * Subscriptions use lock-free add and remove accessors over private delegate fields. Derived
 * players call the protected On… methods to raise them. Only OnErrorMedia changes shared state
 * before notifying, setting currentState to Error so handlers already see it.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices; //dll import

namespace MelvoVex.LaMP
{
    /// <summary>
    /// ComVisible exposes the class to COM clients, and the PermissionSet attribute demands full
    /// trust from callers under code access security.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]    
    public class BasePlayer
    {
        /// <summary>
        /// Host control for video output, stored at construction for derived players; nothing in
        /// this class reads it.
        /// </summary>
        protected Control ctrlParentVideo;
        /// <summary>
        /// Starts at 1.0 in the constructor; no code in this class reads or changes it afterwards.
        /// </summary>
        public double koef_window { get; set; }
        public string mediaPathOrID { get; set; }
        /// <summary>
        /// Starts at PlayState.None; within this class only OnErrorMedia changes it, to
        /// PlayState.Error.
        /// </summary>
        public PlayState currentState { get; set; }
        /// <summary>
        /// -1 is the marker for no audio track chosen yet.
        /// </summary>
        public int currentAudioTrack { get; set; }

        /// <summary>
        /// Both flags start false and are never changed in this class; they are left for derived
        /// players.
        /// </summary>
        protected bool isAudioOnly = false;
        protected bool isFullScreen = false;

        public BasePlayer(FrmMain frmMain, Control ctrlParentVideo)
        {
            this.ctrlParentVideo = ctrlParentVideo;

            koef_window = 1.0d;
            currentAudioTrack = -1; // not set
            mediaPathOrID = "";
            currentState = PlayState.None;
        }

        /// <summary>
        /// Returns the volume moved by a signed step and clamped at 0 and 100. For example, a step
        /// of +10 takes 50 to 60 and 95 to 100, and a step of -10 takes 30 to 20 and 5 to 0. The
        /// input is returned as is when it is already past the limit it moves toward: +10 leaves
        /// 120 at 120, and -10 leaves -5 at -5.
        /// </summary>
        protected virtual int GetIncDecVolume(int plusminus_percent, int volumeCurrent_percent)
        {
            if (plusminus_percent > 0)
            {
                // Written as a comparison against 100 - step so the sum is checked before it is
                // formed. With 95 and +10, 95 <= 90 fails and the else branch clamps to 100.
                if (volumeCurrent_percent <= 100 - plusminus_percent)
                {
                    volumeCurrent_percent = volumeCurrent_percent + plusminus_percent;
                }
                else
                {
                    // Only raises the value to 100; a value already at or above 100 passes through
                    // unchanged.
                    if (volumeCurrent_percent < 100) { volumeCurrent_percent = 100; }
                }
            }
            else
            {
                // A step of 0 also lands here: for 0 or any positive volume the sum leaves the
                // value unchanged, and a negative volume passes through unchanged too.
                if (volumeCurrent_percent >= -plusminus_percent)
                {
                    volumeCurrent_percent = volumeCurrent_percent + plusminus_percent;
                }
                else
                {
                    // Only lowers the value to 0; a value already at or below 0 passes through
                    // unchanged.
                    if (volumeCurrent_percent > 0) { volumeCurrent_percent = 0; }
                }
            }
            return volumeCurrent_percent;
        }

        #region Event Handlers

        /// <summary>
        /// Backing delegate for the event. It is null while nobody is subscribed, which the On…
        /// methods test for.
        /// </summary>
        private OpenMediaEventHandler OpenMediaEvent;
        public event OpenMediaEventHandler OpenMedia
        {
            // Lock-free subscribe. The loop builds a combined delegate from a snapshot, then
            // CompareExchange stores it only if the field still holds that snapshot. If another
            // thread changed the field in between, the returned current value becomes the new
            // snapshot and the loop retries, so no concurrent subscription is lost.
            add
            {
                OpenMediaEventHandler handler = OpenMediaEvent;
                OpenMediaEventHandler prev;

                do
                {
                    prev = handler;
                    OpenMediaEventHandler next = (OpenMediaEventHandler)Delegate.Combine(prev, value);
                    handler = System.Threading.Interlocked.CompareExchange<OpenMediaEventHandler>(ref OpenMediaEvent, next, prev);
                } while (handler != prev);
            }
            // Same compare-and-swap loop with Delegate.Remove. Removing a handler that was never
            // added leaves the list as it was, and removing the last one sets the field back to
            // null.
            remove
            {
                OpenMediaEventHandler handler = OpenMediaEvent;
                OpenMediaEventHandler prev;

                do
                {
                    prev = handler;
                    OpenMediaEventHandler next = (OpenMediaEventHandler)Delegate.Remove(prev, value);
                    handler = System.Threading.Interlocked.CompareExchange<OpenMediaEventHandler>(ref OpenMediaEvent, next, prev);
                } while (handler != prev);
            }
        }

        /// <summary>
        /// Uses the same compare-and-swap subscription pattern as OpenMedia.
        /// </summary>
        private PlayMediaEventHandler PlayMediaEvent;
        public event PlayMediaEventHandler PlayMedia
        {
            add
            {
                PlayMediaEventHandler handler = PlayMediaEvent;
                PlayMediaEventHandler prev;

                do
                {
                    prev = handler;
                    PlayMediaEventHandler next = (PlayMediaEventHandler)Delegate.Combine(prev, value);
                    handler = System.Threading.Interlocked.CompareExchange<PlayMediaEventHandler>(ref PlayMediaEvent, next, prev);
                } while (handler != prev);
            }
            remove
            {
                PlayMediaEventHandler handler = PlayMediaEvent;
                PlayMediaEventHandler prev;

                do
                {
                    prev = handler;
                    PlayMediaEventHandler next = (PlayMediaEventHandler)Delegate.Remove(prev, value);
                    handler = System.Threading.Interlocked.CompareExchange<PlayMediaEventHandler>(ref PlayMediaEvent, next, prev);
                } while (handler != prev);
            }
        }

        /// <summary>
        /// Uses the same compare-and-swap subscription pattern as OpenMedia.
        /// </summary>
        private PauseMediaEventHandler PauseMediaEvent;
        public event PauseMediaEventHandler PauseMedia
        {
            add
            {
                PauseMediaEventHandler handler = PauseMediaEvent;
                PauseMediaEventHandler prev;

                do
                {
                    prev = handler;
                    PauseMediaEventHandler next = (PauseMediaEventHandler)Delegate.Combine(prev, value);
                    handler = System.Threading.Interlocked.CompareExchange<PauseMediaEventHandler>(ref PauseMediaEvent, next, prev);
                } while (handler != prev);
            }
            remove
            {
                PauseMediaEventHandler handler = PauseMediaEvent;
                PauseMediaEventHandler prev;

                do
                {
                    prev = handler;
                    PauseMediaEventHandler next = (PauseMediaEventHandler)Delegate.Remove(prev, value);
                    handler = System.Threading.Interlocked.CompareExchange<PauseMediaEventHandler>(ref PauseMediaEvent, next, prev);
                } while (handler != prev);
            }
        }

        /// <summary>
        /// Uses the same compare-and-swap subscription pattern as OpenMedia.
        /// </summary>
        private StopMediaEventHandler StopMediaEvent;
        public event StopMediaEventHandler StopMedia
        {
            add
            {
                StopMediaEventHandler handler = StopMediaEvent;
                StopMediaEventHandler prev;

                do
                {
                    prev = handler;
                    StopMediaEventHandler next = (StopMediaEventHandler)Delegate.Combine(prev, value);
                    handler = System.Threading.Interlocked.CompareExchange<StopMediaEventHandler>(ref StopMediaEvent, next, prev);
                } while (handler != prev);
            }
            remove
            {
                StopMediaEventHandler handler = StopMediaEvent;
                StopMediaEventHandler prev;

                do
                {
                    prev = handler;
                    StopMediaEventHandler next = (StopMediaEventHandler)Delegate.Remove(prev, value);
                    handler = System.Threading.Interlocked.CompareExchange<StopMediaEventHandler>(ref StopMediaEvent, next, prev);
                } while (handler != prev);
            }
        }

        /// <summary>
        /// Uses the same compare-and-swap subscription pattern as OpenMedia.
        /// </summary>
        private CloseMediaEventHandler CloseMediaEvent;
        public event CloseMediaEventHandler CloseMedia
        {
            add
            {
                CloseMediaEventHandler handler = CloseMediaEvent;
                CloseMediaEventHandler prev;

                do
                {
                    prev = handler;
                    CloseMediaEventHandler next = (CloseMediaEventHandler)Delegate.Combine(prev, value);
                    handler = System.Threading.Interlocked.CompareExchange<CloseMediaEventHandler>(ref CloseMediaEvent, next, prev);
                } while (handler != prev);
            }
            remove
            {
                CloseMediaEventHandler handler = CloseMediaEvent;
                CloseMediaEventHandler prev;

                do
                {
                    prev = handler;
                    CloseMediaEventHandler next = (CloseMediaEventHandler)Delegate.Remove(prev, value);
                    handler = System.Threading.Interlocked.CompareExchange<CloseMediaEventHandler>(ref CloseMediaEvent, next, prev);
                } while (handler != prev);
            }
        }

        /// <summary>
        /// Uses the same compare-and-swap subscription pattern as OpenMedia.
        /// </summary>
        private ErrorMediaEventHandler ErrorMediaEvent;
        public event ErrorMediaEventHandler ErrorMedia
        {
            add
            {
                ErrorMediaEventHandler handler = ErrorMediaEvent;
                ErrorMediaEventHandler prev;

                do
                {
                    prev = handler;
                    ErrorMediaEventHandler next = (ErrorMediaEventHandler)Delegate.Combine(prev, value);
                    handler = System.Threading.Interlocked.CompareExchange<ErrorMediaEventHandler>(ref ErrorMediaEvent, next, prev);
                } while (handler != prev);
            }
            remove
            {
                ErrorMediaEventHandler handler = ErrorMediaEvent;
                ErrorMediaEventHandler prev;

                do
                {
                    prev = handler;
                    ErrorMediaEventHandler next = (ErrorMediaEventHandler)Delegate.Remove(prev, value);
                    handler = System.Threading.Interlocked.CompareExchange<ErrorMediaEventHandler>(ref ErrorMediaEvent, next, prev);
                } while (handler != prev);
            }
        }

        /// <summary>
        /// Uses the same compare-and-swap subscription pattern as OpenMedia; it is raised through
        /// OnPlayerStateMedia.
        /// </summary>
        private StateMediaEventHandler StateMediaEvent;
        public event StateMediaEventHandler StateMedia
        {
            add
            {
                StateMediaEventHandler handler = StateMediaEvent;
                StateMediaEventHandler prev;

                do
                {
                    prev = handler;
                    StateMediaEventHandler next = (StateMediaEventHandler)Delegate.Combine(prev, value);
                    handler = System.Threading.Interlocked.CompareExchange<StateMediaEventHandler>(ref StateMediaEvent, next, prev);
                } while (handler != prev);
            }
            remove
            {
                StateMediaEventHandler handler = StateMediaEvent;
                StateMediaEventHandler prev;

                do
                {
                    prev = handler;
                    StateMediaEventHandler next = (StateMediaEventHandler)Delegate.Remove(prev, value);
                    handler = System.Threading.Interlocked.CompareExchange<StateMediaEventHandler>(ref StateMediaEvent, next, prev);
                } while (handler != prev);
            }
        }

        #region On...

        /// <summary>
        /// Raises the event with this player as sender and does nothing when no handler is
        /// subscribed. The raisers below follow the same shape.
        /// </summary>
        protected virtual void OnOpenMedia(OpenMediaEventArgs oea)
        {
            if (OpenMediaEvent != null)
                OpenMediaEvent(this, oea);
        }

        protected virtual void OnPlayMedia(PlayMediaEventArgs pea)
        {
            if (PlayMediaEvent != null)
                PlayMediaEvent(this, pea);
        }

        protected virtual void OnPauseMedia(PauseMediaEventArgs paea)
        {
            if (PauseMediaEvent != null)
                PauseMediaEvent(this, paea);
        }

        protected virtual void OnStopMedia(StopMediaEventArgs sea)
        {
            if (StopMediaEvent != null)
                StopMediaEvent(this, sea);
        }

        protected virtual void OnCloseMedia(CloseMediaEventArgs cea)
        {
            if (CloseMediaEvent != null)
                CloseMediaEvent(this, cea);
        }

        /// <summary>
        /// Sets currentState before invoking handlers, so any handler reading the player sees
        /// Error. An override that does not call the base method skips this state change.
        /// </summary>
        protected virtual void OnErrorMedia(ErrorMediaEventArgs eea)
        {
            currentState = PlayState.Error;
            if (ErrorMediaEvent != null)
                ErrorMediaEvent(this, eea);
        }

        /// <summary>
        /// The raiser name differs from the event name StateMedia; it notifies StateMedia
        /// subscribers.
        /// </summary>
        protected virtual void OnPlayerStateMedia(StateMediaEventArgs arg)
        {
            if (StateMediaEvent != null)
                StateMediaEvent(this, arg);
        }

        #endregion

        #endregion
    }
}
