/*
 * Generic tween for a value of type T. AcceleTo or MoveTo starts a timed move, and UpdateManual
 * must be called each frame with a delta to advance it. Every change goes through Apply to the
 * setter or to a subclass target. Subclasses supply Lerp and may replace Apply.
 */
using UnityEngine;
using System;

/// <summary>
/// 値を時間をかけて目標へ動かし、毎フレーム反映先へ渡す（BattleEventObjectColor などの共通部分）
/// </summary>
public abstract class BattleEventObject<T>
{
	private BattleAcceleFlip m_Accele = new BattleAcceleFlip();
	private T m_Start;
	private Action<T> m_Setter;

	public T Current { get; protected set; }
	public T End { get; private set; }
	public bool IsMoving { get; private set; }

	protected abstract T Lerp(T from, T to, float rate);

	protected void InitValue(T value, Action<T> setter)
	{
		m_Setter = setter;
		Set(value);
	}

	/// <summary>すぐにその値にする</summary>
	public void Set(T value)
	{
		Current = value;
		End = value;
		IsMoving = false;
		Apply();
	}

	public void AcceleTo(T from, T to, float time, float accele, float step, BattleAcceleFlip.ACCELE_TYPE type)
	{
		m_Start = from;
		End = to;
		// A zero or negative time jumps straight to the target without a move.
		if (time <= 0f)
		{
			Set(to);
			return;
		}
		Current = from;
		m_Accele.Init(accele, step, time, type);
		IsMoving = true;
		Apply();
	}

	/// <summary>今の値から time 秒で to へ</summary>
	protected void MoveTo(T to, float time, float accele)
	{
		// Starts from the current value, so a move begun part-way through another move continues
		// from where the value is now.
		AcceleTo(Current, to, time, accele, BattleDefine.Define.ACCELE_MOVE_STEP, BattleAcceleFlip.ACCELE_TYPE.LINEAR);
	}

	public void UpdateManual(float deltaTime)
	{
		if (IsMoving)
		{
			m_Accele.Update(deltaTime);
			// At the end the value is set exactly to End rather than to the last interpolated
			// value.
			if (m_Accele.Time >= m_Accele.EndTime)
			{
				Current = End;
				IsMoving = false;
			}
			else
			{
				// The rate comes from the acceleration curve. Every Lerp override shown is
				// unclamped, so a rate outside 0..1 overshoots.
				Current = Lerp(m_Start, End, m_Accele.CurrentRate);
			}
		}
		// Applied even when the value is not moving, so targets are rewritten on every call.
		Apply();
	}

	protected virtual void Apply()
	{
		if (m_Setter != null)
		{
			m_Setter(Current);
		}
	}
}
