/*
 * Adds press and release callbacks to a ButtonCtrl for stepping a count. SetOnPointerCallbacks
 * stores the count type that is handed back on press, and both callbacks fire only while the
 * button is interactive.
 */
using System;
using UnityEngine.EventSystems;

/// <summary>
/// 交換数の増減ボタン. 押した時に自分の種類を、離した時に離したことをコールバックへ渡す.
/// </summary>
public class ExchangerCounterButtonCtrl : ButtonCtrl
{
	private ExchangerCountType m_CountType;
	private Action<ExchangerCountType> m_OnDownCallback;
	private Action m_OnUpCallback;

	public void SetOnPointerCallbacks(ExchangerCountType a_CountType, Action<ExchangerCountType> a_OnDownCallback, Action a_OnUpCallback)
	{
		m_CountType = a_CountType;
		m_OnDownCallback = a_OnDownCallback;
		m_OnUpCallback = a_OnUpCallback;
	}

	/// <summary>押せるかどうか（押せない時は灰色）</summary>
	public void EnableButtonActive(bool a_IsActive)
	{
		SetInteractive(a_IsActive);
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		// The base handler runs first, so the button's own press handling happens before the
		// callback.
		base.OnPointerDown(eventData);
		if (Interactive && m_OnDownCallback != null) m_OnDownCallback(m_CountType);
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);
		if (Interactive && m_OnUpCallback != null) m_OnUpCallback();
	}
}
