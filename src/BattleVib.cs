/*
 * Shakes a transform around VibCenter with a sine wave whose size fades linearly to zero over the
 * set time. SetVib starts or restarts a shake, and ManualUpdate moves it forward one frame. With
 * IsAutoUpdate set, Update calls ManualUpdate itself; otherwise the owner has to call it.
 */
using UnityEngine;

/// <summary>
/// 揺れ。中心（VibCenter）から減衰しながら往復する。IsAutoUpdate なら毎フレーム自分で動かす。
/// </summary>
public class BattleVib : MonoBehaviour
{
	private const float FREQUENCY = 30f;

	private Vector3 m_Vector;
	private float m_Time;
	private float m_TimeMax;

	public bool IsAutoUpdate { get; set; }
	public Vector3 VibCenter { get; set; }
	public Vector3 VibVector { get; private set; }
	public bool IsVib { get { return m_Time < m_TimeMax; } }

	public void SetVib(Vector3 vec, float time)
	{
		if (!IsVib && IsAutoUpdate)
		{
			// The rest position is captured only while idle, so restarting in the middle of a
			// shake does not take a shaken position as the center.
			VibCenter = transform.localPosition;
		}
		m_Vector = vec;
		m_Time = 0f;
		m_TimeMax = time;
	}

	/// <summary>横の揺れ</summary>
	public void SetVib(float power, float time)
	{
		SetVib(new Vector3(power, 0f, 0f), time);
	}

	public void ManualUpdate()
	{
		if (IsVib)
		{
			// Unscaled time keeps the shake at normal speed while the time scale is changed.
			m_Time += Time.unscaledDeltaTime;
			float rate = Mathf.Clamp01(1f - m_Time / m_TimeMax);
			// At 30 rad/s the sine repeats about every 0.21 s; halfway through the time, the size
			// is half of m_Vector.
			VibVector = m_Vector * Mathf.Sin(m_Time * FREQUENCY) * rate;
		}
		else
		{
			VibVector = Vector3.zero;
		}
		transform.localPosition = VibCenter + VibVector;
	}

	void Update()
	{
		// Runs one more frame after the shake ends, so VibVector is set back to zero and the
		// transform returns to VibCenter.
		if (IsAutoUpdate && (IsVib || VibVector != Vector3.zero))
		{
			ManualUpdate();
		}
	}
}
