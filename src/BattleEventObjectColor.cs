/*
 * Timed color written to a SkeletonAnimation, Graphic and CanvasGroup found on one GameObject, or
 * to a caller's setter. Those components receive the current color multiplied by SecondCurrent,
 * while the setter receives the current color alone.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 時間をかけて変わる色。GameObject（Spine・UI・CanvasGroup）か反映先の関数へ渡す。SecondCurrent を掛けて渡す。
/// </summary>
public class BattleEventObjectColor : BattleEventObject<Color>
{
	private SkeletonAnimation m_Skeleton;
	private Graphic m_Graphic;
	private CanvasGroup m_CanvasGroup;
	private Color m_SecondCurrent = Color.white;

	/// <summary>状態異常などで重ねる色</summary>
	public Color SecondCurrent
	{
		get { return m_SecondCurrent; }
		set { m_SecondCurrent = value; Apply(); }
	}

	public void Init(GameObject target)
	{
		m_Skeleton = target.GetComponent<SkeletonAnimation>();
		m_Graphic = target.GetComponent<Graphic>();
		m_CanvasGroup = target.GetComponent<CanvasGroup>();
		// Components are looked up once here, and the setter is null in this mode.
		InitValue(Color.white, null);
	}

	public void Init(Action<Color> setter, Color value)
	{
		InitValue(value, setter);
	}

	public void ColorToUpdate(Color color, float time, float accele = 1f)
	{
		MoveTo(color, time, accele);
	}

	public void Reset()
	{
		m_SecondCurrent = Color.white;
		Set(Color.white);
	}

	protected override Color Lerp(Color from, Color to, float rate)
	{
		return Color.LerpUnclamped(from, to, rate);
	}

	protected override void Apply()
	{
		base.Apply();
		// The product is per component: current (1,1,1,0.5) times second (1,0,0,1) gives
		// (1,0,0,0.5).
		Color color = Current * m_SecondCurrent;
		if (m_Skeleton != null && m_Skeleton.skeleton != null)
		{
			m_Skeleton.skeleton.SetColor(color);
		}
		if (m_Graphic != null)
		{
			m_Graphic.color = color;
		}
		if (m_CanvasGroup != null)
		{
			// A CanvasGroup takes only the alpha.
			m_CanvasGroup.alpha = color.a;
		}
	}
}
