/*
 * Animator-driven panel with deferred open and close. OpenRq and CloseRq only set flags, each
 * cancelling the other. Update fires the Open trigger once the animator rests in CloseLoop, or
 * Close once it rests in OpenLoop. The after-callbacks run right after the trigger is set, not
 * when the animation ends. Subclasses hook teardown through AllDestroyGameObjectAndCtrl, which
 * OnDestroy calls.
 */
using System;
using UnityEngine;

[RequireComponent(typeof (Animator))]
public abstract class BaseUI : MonoBehaviour
{
  [SerializeField]
  protected Animator m_Animator;
  protected bool m_OpenRq;
  protected bool m_CloseRq;
  private Action m_CalleBackAfterOpening;
  private Action m_CalleBackAfterCloseing;

  protected virtual void Awake()
  {
    this.m_Animator = this.GetComponent<Animator>();
  }

  protected virtual void Update()
  {
    // A request stays pending while the animator is in a transition or another state. An OpenRq
    // made during the Close animation waits until CloseLoop.
    if (this.m_OpenRq && this.IsClose())
    {
      this.Open();
      if (this.m_CalleBackAfterOpening != null)
        this.m_CalleBackAfterOpening();
      this.m_OpenRq = false;
    }
    if (!this.m_CloseRq || !this.IsOpen())
      return;
    this.Close();
    if (this.m_CalleBackAfterCloseing != null)
      this.m_CalleBackAfterCloseing();
    this.m_CloseRq = false;
  }

  public virtual void OpenRq(Action a_CalleBackAfterOpening = null)
  {
    this.m_CalleBackAfterOpening = a_CalleBackAfterOpening;
    this.m_OpenRq = true;
    this.m_CloseRq = false;
  }

  public bool IsOpen()
  {
    if (this.m_Animator == null)
      return true;
    if (this.m_Animator.IsInTransition(0))
      return false;
    if (this.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop"))
      return true;
    return false;
  }

  public virtual void CloseRq(Action a_CalleBackAfterCloseing = null)
  {
    this.m_CalleBackAfterCloseing = a_CalleBackAfterCloseing;
    this.m_OpenRq = false;
    this.m_CloseRq = true;
  }

  public bool IsClose()
  {
    if (this.m_Animator == null || this.m_Animator.IsInTransition(0))
      return false;
    if (this.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop"))
      return true;
    return false;
  }

  public bool IsAnimate()
  {
    if (this.m_Animator == null)
      return false;
    if (this.m_Animator.IsInTransition(0))
      return false;
    // True only while in the Open or Close state itself, never during a transition or in the loop
    // states.
    AnimatorStateInfo stateInfo = this.m_Animator.GetCurrentAnimatorStateInfo(0);
    if (stateInfo.IsName("Open"))
      return true;
    if (stateInfo.IsName("Close"))
      return true;
    return false;
  }

  private void OnDestroy()
  {
    this.AllDestroyGameObjectAndCtrl();
  }

  public virtual void Open()
  {
    this.m_Animator.SetTrigger("Open");
  }

  public virtual void Close()
  {
    this.m_Animator.SetTrigger("Close");
  }

  public virtual void AllDestroyGameObjectAndCtrl()
  {
  }
}
