/*
 * Timed Euler rotation written straight to a Transform's local angles. Apply is replaced, so no
 * setter is used.
 */
using UnityEngine;

/// <summary>
/// 時間をかけて Transform を回す（オイラー角）
/// </summary>
public class BattleEventObjectRot : BattleEventObject<Vector3>
{
	private Transform m_Target;

	public Vector3 CurrentRot { get { return Current; } }

	public void Init(Transform target)
	{
		m_Target = target;
		InitValue(Vector3.zero, null);
	}

	public void RotateToUpdate(Vector3 rot, float time, float accele)
	{
		MoveTo(rot, time, accele);
	}

	public void SetRotate(Vector3 rot)
	{
		Set(rot);
	}

	protected override Vector3 Lerp(Vector3 from, Vector3 to, float rate)
	{
		// Angles blend per component, so a move from z 350 to z 10 passes through 180 rather than
		// 0.
		return Vector3.LerpUnclamped(from, to, rate);
	}

	protected override void Apply()
	{
		if (m_Target != null)
		{
			m_Target.localEulerAngles = Current;
		}
	}
}
