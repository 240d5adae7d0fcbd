// Stand-in for CRI ADX2 (CRI Atom for Unity: CriAtom, CriAtomCueSheet, CriAtomEx, CriAtomExAcb,
// CriAtomExPlayer, CriAtomExPlayback, CriAtomExCategory, CriAtomSource): nothing is heard. An acb is
// loaded when its file exists (its contents are not read) and every cue name in it plays DefaultCueLength. A started cue reports playing for its length in
// stand-in time (CriStandInClock), then stops; category volumes are only kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class CriAtomEx
{
	public enum CueType { Polyphonic, Sequential, Shuffle, Random, RandomNoRepeat, SwitchGameVariable, ComboSequential, SwitchSelector, TrackTransitionBySelector }
	public enum ResumeMode { AllPlayback, PausedPlayback, PreparedPlayback }

	public struct CueInfo
	{
		public int id;
		public CueType type;
		public string name;
		public string userData;
		public long length;  // milliseconds; -1 for a cue that loops forever
	}

	internal static string acfPath;

	public static void RegisterAcf(CriFsBinder binder, string acfPath)
	{
		if (!File.Exists(acfPath)) CriWareErrorHandler.Report("ACF file not found: " + acfPath);
		CriAtomEx.acfPath = acfPath;
	}

	public static void UnregisterAcf()
	{
		acfPath = null;
	}
}

public class CriAtomExAcb : IDisposable
{
	public const float DefaultCueLength = 1f;

	CriAtomExAcb() { }

	public static CriAtomExAcb LoadAcbFile(CriFsBinder binder, string acbPath, string awbPath)
	{
		if (!File.Exists(acbPath)) { CriWareErrorHandler.Report("ACB file not found: " + acbPath); return null; }
		return new CriAtomExAcb();
	}

	public bool Exists(string cueName)
	{
		return !string.IsNullOrEmpty(cueName);
	}

	public bool GetCueInfo(string cueName, out CriAtomEx.CueInfo info)
	{
		info = new CriAtomEx.CueInfo { id = -1, name = cueName, userData = "", length = (long)(DefaultCueLength * 1000) };
		return !string.IsNullOrEmpty(cueName);
	}

	public void Dispose()
	{
	}
}

public class CriAtomCueSheet
{
	public string name = "";
	public string acbFile = "";
	public string awbFile = "";
	public CriAtomExAcb acb;
	public bool IsLoading { get { return false; } }
	public bool IsError { get { return acb == null; } }
}

public class CriAtom : MonoBehaviour
{
	static readonly List<CriAtomCueSheet> cueSheets = new List<CriAtomCueSheet>();

	public static bool CueSheetsAreLoading { get { return false; } }

	public static CriAtomCueSheet AddCueSheet(string name, string acbFile, string awbFile, CriFsBinder binder = null)
	{
		RemoveCueSheet(name);
		var sheet = new CriAtomCueSheet { name = name, acbFile = acbFile, awbFile = awbFile };
		sheet.acb = CriAtomExAcb.LoadAcbFile(binder, CriWareStandIn.StreamingPath(acbFile), CriWareStandIn.StreamingPath(awbFile));
		cueSheets.Add(sheet);
		return sheet;
	}

	// Files are read at once, so the sheet is loaded when this returns.
	public static CriAtomCueSheet AddCueSheetAsync(string name, string acbFile, string awbFile, CriFsBinder binder = null)
	{
		return AddCueSheet(name, acbFile, awbFile, binder);
	}

	public static void RemoveCueSheet(string name)
	{
		CriAtomCueSheet sheet = GetCueSheet(name);
		if (sheet == null) return;
		cueSheets.Remove(sheet);
		if (sheet.acb != null) sheet.acb.Dispose();
	}

	public static CriAtomCueSheet GetCueSheet(string name)
	{
		return cueSheets.Find(s => s.name == name);
	}

	public static CriAtomExAcb GetAcb(string cueSheetName)
	{
		CriAtomCueSheet sheet = GetCueSheet(cueSheetName);
		return sheet == null ? null : sheet.acb;
	}
}

public static class CriAtomExCategory
{
	static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();

	public static void SetVolume(string name, float volume) { volumes[name] = volume; }

	public static float GetVolume(string name)
	{
		float v;
		return volumes.TryGetValue(name, out v) ? v : 1f;
	}
}

public struct CriAtomExPlayback
{
	public enum Status { Prep = 1, Playing, Removed }
	public const uint invalidId = 0xFFFFFFFF;

	internal CriStandInClock clock;
	public uint id;

	internal CriAtomExPlayback(uint id, CriStandInClock clock) { this.id = id; this.clock = clock; }

	public Status GetStatus() { return clock != null && clock.Running ? Status.Playing : Status.Removed; }
	public void Stop() { if (clock != null) clock.stopped = true; }
	public void Stop(bool ignoresReleaseTime) { Stop(); }
	public void Pause() { if (clock != null) clock.Pause(true); }
	public void Resume(CriAtomEx.ResumeMode mode) { if (clock != null) clock.Pause(false); }
	public bool IsPaused() { return clock != null && clock.Paused; }
	public long GetTime() { return clock == null ? -1 : (long)(clock.Elapsed * 1000); }
}

public class CriAtomExPlayer : IDisposable
{
	public enum Status { Stop, Prep, Playing, PlayEnd, Error }
	static uint lastId;

	readonly List<CriAtomExPlayback> playbacks = new List<CriAtomExPlayback>();
	CriAtomExAcb acb;
	string cueName;
	bool loop, paused, hadError;
	internal float volume = 1f, pitch;
	internal string category;

	public void SetCue(CriAtomExAcb acb, string name) { this.acb = acb; cueName = name; }
	public void SetVolume(float volume) { this.volume = volume; }
	public void SetPitch(float pitch) { this.pitch = pitch; }
	public void SetCategory(string name) { category = name; }
	public void Loop(bool sw) { loop = sw; }

	// A cue the acb does not hold (or no acb) plays nothing: its playback is removed at once and
	// the player reports Error.
	public CriAtomExPlayback Start()
	{
		CriAtomEx.CueInfo info;
		if (acb == null || cueName == null || !acb.GetCueInfo(cueName, out info))
		{
			CriWareErrorHandler.Report("Cue not found: " + cueName);
			hadError = true;
			return new CriAtomExPlayback(CriAtomExPlayback.invalidId, null);
		}
		hadError = false;
		var clock = new CriStandInClock(loop || info.length < 0 ? float.PositiveInfinity : info.length / 1000f);
		if (paused) clock.Pause(true);
		var playback = new CriAtomExPlayback(++lastId, clock);
		playbacks.Add(playback);
		return playback;
	}

	public void Stop()
	{
		foreach (CriAtomExPlayback p in playbacks) p.Stop();
		playbacks.Clear();
	}

	public void Stop(bool ignoresReleaseTime) { Stop(); }
	public void StopWithoutReleaseTime() { Stop(); }

	public void Pause()
	{
		paused = true;
		foreach (CriAtomExPlayback p in playbacks) p.Pause();
	}

	public void Resume(CriAtomEx.ResumeMode mode)
	{
		paused = false;
		foreach (CriAtomExPlayback p in playbacks) p.Resume(mode);
	}

	public bool IsPaused() { return paused; }

	public Status GetStatus()
	{
		if (hadError) return Status.Error;
		if (playbacks.Count == 0) return Status.Stop;
		return playbacks.Exists(p => p.GetStatus() == CriAtomExPlayback.Status.Playing) ? Status.Playing : Status.PlayEnd;
	}

	public void Update(CriAtomExPlayback playback) { }
	public void UpdateAll() { }

	public void Dispose()
	{
		Stop();
	}
}

public class CriAtomSource : MonoBehaviour
{
	public enum Status { Stop, Prep, Playing, PlayEnd, Error }

	public string cueSheet = "";
	public string cueName = "";
	public bool playOnStart;
	public bool loop;
	CriAtomExPlayer exPlayer;

	public CriAtomExPlayer player { get { return exPlayer ?? (exPlayer = new CriAtomExPlayer()); } }
	public float volume { get { return player.volume; } set { player.SetVolume(value); } }
	public float pitch { get { return player.pitch; } set { player.SetPitch(value); } }
	public Status status { get { return (Status)player.GetStatus(); } }

	void Start()
	{
		if (playOnStart) Play();
	}

	public CriAtomExPlayback Play() { return Play(cueName); }

	public CriAtomExPlayback Play(string cueName)
	{
		player.SetCue(CriAtom.GetAcb(cueSheet), cueName);
		player.Loop(loop);
		return player.Start();
	}

	public void Stop() { player.Stop(); }

	public void Pause(bool sw)
	{
		if (sw) player.Pause();
		else player.Resume(CriAtomEx.ResumeMode.PausedPlayback);
	}

	public bool IsPaused() { return player.IsPaused(); }

	void OnDestroy()
	{
		if (exPlayer != null) exPlayer.Dispose();
	}
}
