/*
 * Timed offset added to several Transforms at once. Each target keeps a base position captured at
 * Init, and Apply sets it to that base plus the current shift.
 */
using UnityEngine;

/// <summary>
/// 時間をかけて Transform 群をずらす（それぞれの元の位置＋ずらし）
/// </summary>
public class BattleEventObjectShift : BattleEventObject<Vector3>
{
	private Transform[] m_Targets;
	private Vector3[] m_Offsets;

	public void Init(Transform[] targets)
	{
		m_Targets = targets;
		m_Offsets = new Vector3[targets.Length];
		for (int i = 0; i < targets.Length; ++i)
		{
			// Base positions are captured only here, so if other code moves a target, the next
			// Apply overwrites that move.
			m_Offsets[i] = targets[i].localPosition;
		}
		InitValue(Vector3.zero, null);
	}

	/// <summary>index 番目の元の位置</summary>
	public void SetOffset(int index, Vector3 offset)
	{
		// Indexes past the end are ignored. The new base takes effect at once.
		if (index < m_Offsets.Length)
		{
			m_Offsets[index] = offset;
			Apply();
		}
	}

	public void ShiftToUpdate(Vector3 shift, float time, float accele)
	{
		MoveTo(shift, time, accele);
	}

	protected override Vector3 Lerp(Vector3 from, Vector3 to, float rate)
	{
		return Vector3.LerpUnclamped(from, to, rate);
	}

	protected override void Apply()
	{
		if (m_Targets == null)
		{
			return;
		}
		for (int i = 0; i < m_Targets.Length; ++i)
		{
			if (m_Targets[i] != null)
			{
				// A base of (1,0,0) with a shift of (0,2,0) gives (1,2,0).
				m_Targets[i].localPosition = m_Offsets[i] + Current;
			}
		}
	}
}
