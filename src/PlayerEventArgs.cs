/*
 * Declares the EventArgs types and matching handler delegates for media open, play, pause, stop,
 * close, error and state notifications, plus a PlayState enum. The argument classes only carry
 * values passed to their constructors.
 */
using System;

namespace MelvoVex.LaMP
{
	public class OpenMediaEventArgs : EventArgs
	{
		public readonly string Name = "";
		public OpenMediaEventArgs(string name)
		{
			this.Name = name;
			return;
		}
		
	}
	
	public class PlayMediaEventArgs : EventArgs 
	{
		/// <summary>
		/// A public mutable field, unlike the readonly Name, so a handler can change it after
		/// construction.
		/// </summary>
		public int orderedStartPlay = 0;
		public PlayMediaEventArgs(int orderedStartPlay)
		{
			this.orderedStartPlay = orderedStartPlay;
			return;
		}
	}
	
	public class PauseMediaEventArgs : EventArgs
	{
		public PauseMediaEventArgs()
		{
			return;
		}
	}
	
	public class StopMediaEventArgs : EventArgs
	{
		public StopMediaEventArgs()
		{
			return;
		}
	}
	
	public class CloseMediaEventArgs : EventArgs
	{
		public CloseMediaEventArgs()
		{
			return;
		}
	}
	
	public class ErrorMediaEventArgs : EventArgs
	{
		/// <summary>
		/// The parameterless constructor leaves msg as "error", so handlers get a message unless
		/// one is passed explicitly.
		/// </summary>
		public string msg = "error";
		public ErrorMediaEventArgs()
		{
			return;
		}
				
		public ErrorMediaEventArgs(string msg)
		{
			this.msg = msg;
			return;
		}
	}
	
	public class StateMediaEventArgs : EventArgs
	{
		/// <summary>
		/// Keeps -2 when the parameterless constructor is used; it is a plain int, not a PlayState
		/// value.
		/// </summary>
		public int state = -2;
		public StateMediaEventArgs()
		{
			return;
		}
				
		public StateMediaEventArgs(int state)
		{
			this.state = state;
			return;
		}
	}

	public enum PlayState { None, Opened, Running, Paused, Stopped, Error };

	public delegate void OpenMediaEventHandler(object sender, OpenMediaEventArgs e);
	public delegate void PlayMediaEventHandler(object sender, PlayMediaEventArgs e);
	public delegate void PauseMediaEventHandler(object sender, PauseMediaEventArgs e);
	public delegate void StopMediaEventHandler(object sender, StopMediaEventArgs e);
	public delegate void CloseMediaEventHandler(object sender, CloseMediaEventArgs e);
	public delegate void ErrorMediaEventHandler(object sender, ErrorMediaEventArgs e);
	public delegate void StateMediaEventHandler(object sender, StateMediaEventArgs e);
}
