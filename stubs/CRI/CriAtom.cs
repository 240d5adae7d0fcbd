// Stand-in for CRI ADX2 (CRI Atom for Unity: CriAtom, CriAtomCueSheet, CriAtomEx, CriAtomExAcb,
// CriAtomExPlayer, CriAtomExPlayback, CriAtomExCategory): nothing is heard. An acb is
// loaded when its file exists (its contents are not read) and every cue name in it plays DefaultCueLength. A started cue reports playing for its length in
// stand-in time (CriStandInClock), then stops; volumes, pitch and categories are not kept.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class CriAtomEx
{
	public enum ResumeMode { AllPlayback, PausedPlayback, PreparedPlayback }

	public static void RegisterAcf(CriFsBinder binder, string acfPath)
	{
		if (!File.Exists(acfPath)) CriWareErrorHandler.Report("ACF file not found: " + acfPath);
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

	public void Dispose()
	{
	}
}

public class CriAtomCueSheet
{
	public string name = "";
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
		var sheet = new CriAtomCueSheet { name = name };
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
	public static void SetVolume(string name, float volume) { }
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
	public void Pause() { if (clock != null) clock.Pause(true); }
	public void Resume(CriAtomEx.ResumeMode mode) { if (clock != null) clock.Pause(false); }
}

public class CriAtomExPlayer : IDisposable
{
	static uint lastId;

	readonly List<CriAtomExPlayback> playbacks = new List<CriAtomExPlayback>();
	CriAtomExAcb acb;
	string cueName;
	bool loop, paused;

	public void SetCue(CriAtomExAcb acb, string name) { this.acb = acb; cueName = name; }
	public void SetVolume(float volume) { }
	public void SetPitch(float pitch) { }
	public void SetCategory(string name) { }
	public void Loop(bool sw) { loop = sw; }

	// A cue the acb does not hold (or no acb) plays nothing: its playback is removed at once.
	public CriAtomExPlayback Start()
	{
		if (acb == null || !acb.Exists(cueName))
		{
			CriWareErrorHandler.Report("Cue not found: " + cueName);
			return new CriAtomExPlayback(CriAtomExPlayback.invalidId, null);
		}
		var clock = new CriStandInClock(loop ? float.PositiveInfinity : CriAtomExAcb.DefaultCueLength);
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

	public void Dispose()
	{
		Stop();
	}
}
