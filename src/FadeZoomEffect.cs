/*
 * After OnStart, scales this object up and fades its Graphic each frame until the elapsed fraction
 * reaches 1. Reset restores the scale and full alpha but leaves IsEnd unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 拡大しながら消える演出. OnStart から m_Duration 秒で m_EndScale 倍まで広がり透明になる.
/// 一度も始めていない時は終わっている扱い.
/// </summary>
public class FadeZoomEffect : MonoBehaviour
{
	[SerializeField]
	private float m_Duration = 0.5f;

	[SerializeField]
	private float m_EndScale = 2f;

	private Graphic m_Graphic;
	private float m_Time;

	public bool IsEnd { get; private set; } = true;

	private void Awake()
	{
		m_Graphic = GetComponent<Graphic>();
	}

	/// <summary>初めの大きさと色に戻す</summary>
	public void Reset()
	{
		m_Time = 0f;
		transform.localScale = Vector3.one;
		SetAlpha(1f);
	}

	public void OnStart()
	{
		m_Time = 0f;
		IsEnd = false;
	}

	private void Update()
	{
		if (IsEnd) return;
		m_Time += Time.deltaTime;
		// Worked example: with a 0.5 s duration, at 0.25 s t is 0.5, which gives scale 1.5 and
		// alpha 0.5 under the default end scale of 2.
		float t = Mathf.Clamp01(m_Time / m_Duration);
		transform.localScale = Vector3.one * Mathf.Lerp(1f, m_EndScale, t);
		SetAlpha(1f - t);
		if (t >= 1f) IsEnd = true;
	}

	private void SetAlpha(float a_Alpha)
	{
		if (m_Graphic == null) return;
		var color = m_Graphic.color;
		color.a = a_Alpha;
		m_Graphic.color = color;
	}
}
