/*
 * Full-screen tap catcher: any pointer click runs the action given to Init, or nothing if none was
 * set.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class TutorialTouchScreenCtrl : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
{
  private const float INVOKE_TIME = 1f;
  [SerializeField]
  private GameObject m_ObjectTap;
  private Action m_OnCallbackClick;

  public void Init(Action m_callbackClick)
  {
    this.m_OnCallbackClick = m_callbackClick;
  }

  public void SetActive(bool active)
  {
    // Whether the screen is shown or hidden, the tap object starts hidden; only ActiveTapObject
    // turns it on.
    this.m_ObjectTap.SetActive(false);
    this.gameObject.SetActive(active);
  }

  private void ActiveTapObject()
  {
    this.m_ObjectTap.SetActive(true);
  }

  public void OnPointerClick(PointerEventData eventData)
  {
    if (this.m_OnCallbackClick == null)
      return;
    this.m_OnCallbackClick();
  }
}
