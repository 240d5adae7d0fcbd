// Stand-in for CRI Sofdec2 (CRI Mana for Unity: CriMana.Player, CriManaMovieController): nothing is
// decoded or shown. A movie whose file exists plays DefaultMovieLength seconds of stand-in time
// (CriStandInClock) and then reports PlayEnd; a missing file reports Error.
using System;
using System.IO;
using UnityEngine;

namespace CriMana
{
	public class Player : IDisposable
	{
		public enum Status { Stop, Dechead, WaitPrep, Prep, Ready, Playing, PlayEnd, Error, StopProcessing, ReadyForRendering }
		public enum SetMode { New, Append, AppendRepeatedly }
		public const float DefaultMovieLength = 1f;

		string moviePath;
		CriStandInClock clock;
		Status prepared = Status.Stop;

		public Status status
		{
			get
			{
				if (clock == null) return prepared;
				return clock.stopped ? Status.Stop : clock.Running ? Status.Playing : Status.PlayEnd;
			}
		}

		public bool isFrameAvailable { get { return status == Status.Playing || status == Status.PlayEnd; } }

		public bool SetFile(CriFsBinder binder, string moviePath, SetMode setMode = SetMode.New)
		{
			this.moviePath = CriWareStandIn.StreamingPath(moviePath);
			return true;
		}

		public void CreateRendererResource(int width, int height, bool alpha)
		{
		}

		/// <summary>
		/// Prepare sets Ready or Error at once here; CRI Mana's player reaches Ready only over
		/// later frames, through Dechead, WaitPrep and Prep.
		/// </summary>
		public void Prepare()
		{
			clock = null;
			prepared = Found() ? Status.Ready : Status.Error;
		}

		public void Start()
		{
			if (clock != null && clock.Running) return;
			clock = null;
			prepared = Found() ? Status.Ready : Status.Error;
			if (prepared == Status.Ready) clock = new CriStandInClock(DefaultMovieLength);
		}

		public void Stop()
		{
			if (clock != null) clock.stopped = true;
			else prepared = Status.Stop;
		}

		public void Pause(bool sw)
		{
			if (clock != null) clock.Pause(sw);
		}

		/// <summary>
		/// The volume is ignored here; CRI Mana applies it to the movie's sound.
		/// </summary>
		public void SetVolume(float volume)
		{
		}

		public void Dispose()
		{
			Stop();
		}

		bool Found()
		{
			if (moviePath != null && File.Exists(moviePath)) return true;
			CriWareErrorHandler.Report("Movie file not found: " + moviePath);
			return false;
		}
	}
}

public class CriManaMovieController : MonoBehaviour
{
	CriMana.Player moviePlayer;

	public CriMana.Player player { get { return moviePlayer ?? (moviePlayer = new CriMana.Player()); } }

	public void Play() { player.Start(); }
	public void Stop() { player.Stop(); }
	public void Pause(bool sw) { player.Pause(sw); }

	void OnDestroy()
	{
		if (moviePlayer != null) moviePlayer.Dispose();
	}
}
