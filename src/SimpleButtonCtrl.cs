using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Class of simple button control.
/// </summary>
public class SimpleButtonCtrl : MonoBehaviour , IPointerClickHandler
{
    /// <summary>
    /// Delegate of on pointer click.
    /// </summary>
    private Action						m_OnPointerClickCallback;

    /// <summary>
    /// Awake this instance.
    /// </summary>
	private void Awake()
	{
	}	//Awake()

	/// <summary>
	/// Sets the on pointer click callback.
	/// </summary>
	/// <param name="a_OnPointerClickCallback">A on pointer click callback.</param>
	public void SetOnPointerClickCallback(Action a_OnPointerClickCallback)
	{
		this.m_OnPointerClickCallback = a_OnPointerClickCallback;
	}	//SetOnPointerClickCallback()

    /// <summary>
    /// Raises the pointer click event.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnPointerClick( PointerEventData eventData )
    {
        // The callback is optional; until one is set, clicks are ignored.
        if(m_OnPointerClickCallback != null) {
            m_OnPointerClickCallback();
        }	//if
    }	//OnPointerClick()
};	//SimpleButtonCtrl
