// Stand-in for the iTween animation plug-in: the ValueTo / MoveTo / ScaleTo / RotateTo / Stop calls
// the game makes. Each tween is an iTween component on its target that moves the value over
// stand-in time (Time.deltaTime) after its delay, eased by iTween's ease names (default easeOutExpo),
// sends "onupdate" with the value and "oncomplete" at the end to the target via SendMessage, then
// removes itself. A new move/scale/rotate replaces a running one of the same kind on that object.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private string m_Type;
	private float m_Time;
	private float m_Delay;
	private float m_Elapsed;
	private Func<float, float> m_Ease;
	private bool m_Started;
	private bool m_Stopped;
	private Vector3 m_From;
	private Vector3 m_To;
	private string m_OnUpdate;
	private string m_OnComplete;

	public static void ValueTo(GameObject target, Hashtable args)
	{
		var options = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry entry in args) options[(string)entry.Key] = entry.Value;
		// Only time, delay, easetype, from, to, onupdate and oncomplete are read, and from and to
		// only as single numbers. Keys such as onupdatetarget, oncompletetarget, looptype and
		// ignoretimescale are ignored, unlike in iTween, so every message goes to the tween's own
		// object.
		iTween tween = Launch(target, "value", Get(options, "time", 1f), Get(options, "delay", 0f), options.ContainsKey("easetype") ? options["easetype"] : null);
		tween.m_From = new Vector3(Get(options, "from", 0f), 0f, 0f);
		tween.m_To = new Vector3(Get(options, "to", 0f), 0f, 0f);
		tween.m_Started = true;
		object name;
		if (options.TryGetValue("onupdate", out name)) tween.m_OnUpdate = (string)name;
		if (options.TryGetValue("oncomplete", out name)) tween.m_OnComplete = (string)name;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, "move", time, 0f, null).m_To = position; }

	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, "scale", time, 0f, null).m_To = scale; }

	public static void RotateTo(GameObject target, Vector3 rotation, float time) { Launch(target, "rotate", time, 0f, null).m_To = rotation; }

	public static void Stop(GameObject target) { Stop(target, null); }

	public static void Stop(GameObject target, string type)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (type == null || string.Equals(tween.m_Type, type, StringComparison.OrdinalIgnoreCase))
			{
				tween.m_Stopped = true;
				Destroy(tween);
			}
		}
	}

	private static iTween Launch(GameObject target, string type, float time, float delay, object easeType)
	{
		if (type != "value") Stop(target, type);
		iTween tween = target.AddComponent<iTween>();
		tween.m_Type = type;
		tween.m_Time = time;
		tween.m_Delay = delay;
		tween.m_Ease = Ease(easeType == null ? "easeOutExpo" : easeType.ToString());
		return tween;
	}

	private static float Get(Dictionary<string, object> options, string key, float fallback)
	{
		object value;
		return options.TryGetValue(key, out value) ? Convert.ToSingle(value) : fallback;
	}

	private void Update()
	{
		if (m_Stopped) return;
		if (m_Delay > 0f)
		{
			m_Delay -= Time.deltaTime;
			if (m_Delay > 0f) return;
		}
		if (!m_Started)
		{
			m_From = m_Type == "move" ? transform.position : m_Type == "scale" ? transform.localScale : transform.eulerAngles;
			m_Started = true;
		}
		m_Elapsed += Time.deltaTime;
		float progress = m_Time <= 0f ? 1f : Mathf.Clamp01(m_Elapsed / m_Time);
		float e = m_Ease(progress);
		switch (m_Type)
		{
			case "value":
				if (m_OnUpdate != null) gameObject.SendMessage(m_OnUpdate, m_From.x + (m_To.x - m_From.x) * e, SendMessageOptions.DontRequireReceiver);
				break;
			case "move":
				transform.position = m_From + (m_To - m_From) * e;
				break;
			case "scale":
				transform.localScale = m_From + (m_To - m_From) * e;
				break;
			case "rotate":
				transform.eulerAngles = new Vector3(
					m_From.x + Mathf.DeltaAngle(m_From.x, m_To.x) * e,
					m_From.y + Mathf.DeltaAngle(m_From.y, m_To.y) * e,
					m_From.z + Mathf.DeltaAngle(m_From.z, m_To.z) * e);
				break;
		}
		if (progress >= 1f)
		{
			m_Stopped = true;
			if (m_OnComplete != null) gameObject.SendMessage(m_OnComplete, SendMessageOptions.DontRequireReceiver);
			Destroy(this);
		}
	}

	/// <summary>
	/// Maps iTween's ease names (linear, easeIn/easeOut/easeInOut + Quad, Cubic, Quart, Quint, Sine,
	/// Expo, Circ, Back, Elastic, Bounce) to a curve over 0..1. Other names run linear.
	/// </summary>
	private static Func<float, float> Ease(string name)
	{
		string family;
		int mode;
		if (name.StartsWith("easeInOut", StringComparison.OrdinalIgnoreCase)) { family = name.Substring(9); mode = 2; }
		else if (name.StartsWith("easeIn", StringComparison.OrdinalIgnoreCase)) { family = name.Substring(6); mode = 0; }
		else if (name.StartsWith("easeOut", StringComparison.OrdinalIgnoreCase)) { family = name.Substring(7); mode = 1; }
		else return t => t;

		Func<float, float> easeIn;
		switch (family.ToLowerInvariant())
		{
			case "quad": easeIn = t => t * t; break;
			case "cubic": easeIn = t => t * t * t; break;
			case "quart": easeIn = t => t * t * t * t; break;
			case "quint": easeIn = t => t * t * t * t * t; break;
			case "sine": easeIn = t => 1f - Mathf.Cos(t * Mathf.PI / 2f); break;
			case "expo": easeIn = t => t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f)); break;
			case "circ": easeIn = t => 1f - Mathf.Sqrt(1f - t * t); break;
			case "back": easeIn = t => t * t * (2.70158f * t - 1.70158f); break;
			case "elastic": easeIn = t => t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f); break;
			case "bounce": easeIn = t => 1f - BounceOut(1f - t); break;
			default: return t => t;
		}
		if (mode == 0) return easeIn;
		if (mode == 1) return t => 1f - easeIn(1f - t);
		return t => t < 0.5f ? easeIn(t * 2f) / 2f : 1f - easeIn(2f - t * 2f) / 2f;
	}

	private static float BounceOut(float t)
	{
		const float k = 7.5625f;
		if (t < 1f / 2.75f) return k * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return k * t * t + 0.984375f;
	}
}
