// Stand-in for the CRIWARE Unity plug-in's common part (CriWareErrorHandler, the CriFs file binder):
// nothing is initialised on a device; paths that are not rooted are read under
// Application.streamingAssetsPath as the plug-in does; CriStandInClock is the stand-in time that ADX2
// cues and Mana movies run in (Time.unscaledTime, as sound and movies ignore Time.timeScale).
using System;
using System.IO;
using UnityEngine;

public class CriFsBinder
{
}

public static class CriWareErrorHandler
{
	// An error of the stand-in (a missing acb, acf or movie file) goes to the log.
	internal static void Report(string message)
	{
		Debug.LogError("[CRIWARE] " + message);
	}
}

internal static class CriWareStandIn
{
	internal static float Now { get { return Time.unscaledTime; } }

	internal static string StreamingPath(string path)
	{
		return string.IsNullOrEmpty(path) || Path.IsPathRooted(path) || path.Contains("://") ? path : Path.Combine(Application.streamingAssetsPath, path);
	}
}

// A sound or movie of the stand-in: it runs `length` seconds of stand-in time from Start (forever
// when length is infinite), holds still while paused, and ends early on Stop.
internal sealed class CriStandInClock
{
	readonly float length;
	float start, pausedAt = -1;
	internal bool stopped;

	internal CriStandInClock(float length) { this.length = length; start = CriWareStandIn.Now; }

	internal bool Paused { get { return pausedAt >= 0; } }
	internal float Elapsed { get { return Math.Min((Paused ? pausedAt : CriWareStandIn.Now) - start, length); } }
	internal bool Running { get { return !stopped && Elapsed < length; } }

	internal void Pause(bool sw)
	{
		if (sw && !Paused) pausedAt = CriWareStandIn.Now;
		else if (!sw && Paused) { start += CriWareStandIn.Now - pausedAt; pausedAt = -1; }
	}
}
