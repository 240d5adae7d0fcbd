// Stand-in for the E-mote player plug-in (draws and animates a character from a PSB motion file).
// Nothing is drawn and the PSB is not read, so no timeline labels are known and no timeline gives its length:
// one that is played reports playing for TimelineLength seconds of game time, then ends. Settings are kept.
using System.Collections.Generic;
using UnityEngine;

public class EmotePlayer : MonoBehaviour
{
	public struct TimelineInfo
	{
		public string label;
	}

	public float speed = 1f;
	public Color mainColor = Color.white;
	public float bustScale = 1f;
	public bool stepUpdate;
	public int texWidth;
	public int texHeight;
	public float meshDivisionRatio = 1f;
	public Vector2 coord;
	public float scale = 1f;

	private TextAsset m_Data;
	private readonly List<string> m_Playing = new List<string>();
	private float m_EndTime;

	/// <summary>How long a played timeline runs, as a Spine animation that gives no length (1 s).</summary>
	private const float TimelineLength = 1f;

	public bool animating { get { return m_Playing.Count > 0; } }
	public string[] mainTimelineLabels { get { return new string[0]; } }
	public string[] diffTimelineLabels { get { return new string[0]; } }

	public void LoadData(TextAsset psb, TextAsset option)
	{
		UnloadData();
		m_Data = psb;
	}

	public void UnloadData()
	{
		m_Data = null;
		m_Playing.Clear();
	}

	public void PlayTimeline(string label, int flags)
	{
		if (m_Data == null) return;
		if (!m_Playing.Contains(label)) m_Playing.Add(label);
		m_EndTime = Time.time + TimelineLength;
	}

	public bool IsTimelinePlaying(string label) { return m_Playing.Contains(label); }

	public bool IsLoopTimeline(string label) { return false; }

	public TimelineInfo[] GetPlayingTimelineInfoList()
	{
		var infos = new TimelineInfo[m_Playing.Count];
		for (int i = 0; i < infos.Length; i++) infos[i].label = m_Playing[i];
		return infos;
	}

	/// <summary>Stops every timeline at once.</summary>
	public void Pass() { m_Playing.Clear(); }

	public void SetVariable(string label, float value, float frameCount, float easing) { }

	public void SetOuterForce(string label, float x, float y, float duration, float scale) { }

	private void Update()
	{
		if (Time.time >= m_EndTime) m_Playing.Clear();
	}
}
