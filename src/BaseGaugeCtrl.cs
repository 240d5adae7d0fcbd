/*
 * Draws a looping fill gauge from a tweened value: the fractional part (value % 1) is the fill
 * amount, so 2.3 fills 30%, and the whole part counts laps. Init or SetNextValue set a value
 * directly, Run starts the tween, and Update copies the tween's value to the image each frame and
 * counts wraps. Run does not clear the stop flag, so Init must run first for Update to draw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BaseGaugeCtrl : MonoBehaviour
{
  [SerializeField]
  private TweenValue m_TweenValue;
  [SerializeField]
  protected Image m_GaugeImage;
  protected float m_PrevValue;
  protected float m_CurrentValue;
  protected float m_FromValue;
  protected float m_ToValue;
  private Action m_ThresholdCallBack;
  private bool m_IsGaugeStop = true;
  private int threshold_count;

  public int m_ThresholdCount
  {
    get
    {
      return this.threshold_count;
    }
  }

  public float m_Value
  {
    get
    {
      return this.m_TweenValue.m_Value;
    }
  }

  public bool m_IsMoving
  {
    get
    {
      return this.m_TweenValue.m_IsMoving;
    }
  }

  protected bool isGaugeStop
  {
    get
    {
      return this.m_IsGaugeStop;
    }
    set
    {
      this.m_IsGaugeStop = value;
    }
  }

  public void Init(float a_From, Action<float> a_OnUpdateCallBack = null)
  {
    this.m_FromValue = a_From;
    this.m_TweenValue.SetValue(a_From);
    this.m_CurrentValue = this.m_TweenValue.m_Value % 1f;
    this.m_PrevValue = this.m_CurrentValue;
    this.m_GaugeImage.fillAmount = this.m_CurrentValue;
    this.m_IsGaugeStop = false;
    if (a_OnUpdateCallBack == null)
      return;
    this.m_TweenValue.m_OnUpdateCallBack = a_OnUpdateCallBack;
  }

  public void SetNextValue(float a_From)
  {
    this.m_FromValue = a_From;
    this.m_TweenValue.SetValue(a_From);
    // The old fraction becomes prev, so IsLastLevelUp reports whether this jump wrapped: going
    // from 0.8 to 1.2 gives prev 0.8 and current 0.2, so it returns true.
    this.m_PrevValue = this.m_CurrentValue;
    this.m_CurrentValue = this.m_TweenValue.m_Value % 1f;
    this.m_GaugeImage.fillAmount = this.m_CurrentValue;
  }

  public virtual void Run(float a_From, float a_To, float a_Time, Action a_CallBack = null, Action a_ThresholdCallBack = null, float a_Delay = 0.0f, TweenEaseType a_EaseType = TweenEaseType.easeInQuad)
  {
    this.threshold_count = 0;
    this.m_FromValue = a_From;
    this.m_ToValue = a_To;
    this.m_ThresholdCallBack = a_ThresholdCallBack;
    this.m_TweenValue.Run(a_From, a_To, a_Time, a_Delay, a_EaseType, a_CallBack);
  }

  public void Stop()
  {
    iTween.Stop(this.gameObject, "value");
    this.m_TweenValue.DoCallBack();
    // After Stop, Update leaves the fill alone until Init clears the flag again.
    this.m_IsGaugeStop = true;
  }

  public bool IsLastLevelUp()
  {
    return (double) this.m_PrevValue > (double) this.m_CurrentValue;
  }

  protected virtual void Update()
  {
    if (this.m_IsGaugeStop)
      return;
    this.m_CurrentValue = this.m_TweenValue.m_Value % 1f;
    this.m_GaugeImage.fillAmount = this.m_CurrentValue;
    // A drop in the fraction means a whole number was passed. With prev 0.95 and a value of 3.05,
    // current is 0.05 and one threshold is added, but a frame that passes two whole numbers still
    // adds only one.
    if ((double) this.m_CurrentValue < (double) this.m_PrevValue)
    {
      ++this.threshold_count;
      if (this.m_ThresholdCallBack != null)
        this.m_ThresholdCallBack();
    }
    this.m_PrevValue = this.m_CurrentValue;
  }
}
