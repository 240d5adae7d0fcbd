/*
 * A BaseUI whose clicks go to its serialized button, set through SetClickCallback.
 */
using System;
using UnityEngine;

public class BaseClickAbleUI : BaseUI
{
  [SerializeField]
  protected ButtonCtrl m_Button;

  public virtual void SetClickCallback(Action callback)
  {
    this.m_Button.SetOnPointerClickCallback(callback, null);
  }
}
