using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drag input of the party panel: while dragging it reports the horizontal offset from the press point (the
/// Move callback); on release a drag longer than m_FlickDistance is reported as a flick with its offset.
/// </summary>
public class FlickInputCtrl : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	[SerializeField]
	private float m_FlickDistance = 50f;

	private Action<Vector2> m_CallbackFlick;
	private Action<Vector2> m_CallbackMove;
	private Vector2 m_PressPosition;

	public void SetCallbackFlick(Action<Vector2> a_Callback)
	{
		m_CallbackFlick = a_Callback;
	}

	public void SetCallbackMove(Action<Vector2> a_Callback)
	{
		m_CallbackMove = a_Callback;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		m_PressPosition = eventData.pressPosition;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (!enabled || m_CallbackMove == null)
		{
			return;
		}
		m_CallbackMove(new Vector2(eventData.position.x - m_PressPosition.x, 0f));
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!enabled)
		{
			return;
		}
		Vector2 delta = eventData.position - m_PressPosition;
		if (m_CallbackMove != null)
		{
			m_CallbackMove(Vector2.zero);
		}
		if (Mathf.Abs(delta.x) >= m_FlickDistance && m_CallbackFlick != null)
		{
			m_CallbackFlick(delta);
		}
	}
}
