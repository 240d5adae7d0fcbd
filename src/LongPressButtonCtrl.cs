/*
 * Times how long the pointer has been held on the button. Once m_HoldTime passes, it calls the
 * long-press callback and marks the press as long, so the click that follows is swallowed. Lifting
 * the pointer or leaving the button before then ends the timing, so the release counts as an
 * ordinary tap.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 長押しにも応えるボタン。押したまま m_HoldTime 秒たつと長押しのコールバックを一度呼び、
/// そのあと指を離してもタップとしては扱わない
/// </summary>
public class LongPressButtonCtrl : ButtonCtrl
{
	/// <summary>
	/// 長押しと判定する時間（秒）
	/// </summary>
	[SerializeField]
	private float m_HoldTime = 0.5f;

	private Action m_OnPointerLongPressCallback;
	private bool m_IsPressing;
	private bool m_IsLongPressed;
	private float m_PressTime;

	/// <summary>
	/// 長押し時のコールバックを設定する
	/// </summary>
	public void SetOnPointerLongPressCallback(Action a_OnPointerLongPressCallback)
	{
		m_OnPointerLongPressCallback = a_OnPointerLongPressCallback;
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		// Timing starts only when the button is interactive at the moment it is pressed.
		m_IsPressing = Interactive;
		m_IsLongPressed = false;
		m_PressTime = 0f;
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);
		m_IsPressing = false;
	}

	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
		m_IsPressing = false;
	}

	public override void OnPointerClick(PointerEventData eventData)
	{
		// 長押しで呼んだあとの指離しはタップにしない
		if (m_IsLongPressed)
		{
			m_IsLongPressed = false;
			return;
		}
		base.OnPointerClick(eventData);
	}

	private void Update()
	{
		if (!m_IsPressing)
		{
			return;
		}
		m_PressTime += Time.deltaTime;
		if (m_PressTime < m_HoldTime)
		{
			return;
		}
		// Clearing m_IsPressing here makes the callback fire once per press, however long the
		// hold.
		m_IsPressing = false;
		m_IsLongPressed = true;
		if (m_OnPointerLongPressCallback != null)
		{
			m_OnPointerLongPressCallback();
		}
	}
}
