/*
 * Battle tutorial window. OpenForBattle shows the base, hides the image and tap guide, and loads
 * the image; when the sprite arrives it is shown, Open fires and taps are enabled after a delay. A
 * tap in OpenLoop plays a sound, runs the close callback, then triggers Close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TutorialWindowCtrl : MonoBehaviour
{
  private static readonly float TAP_ENABLE_DELAY_TIME = 2f;
  [SerializeField]
  private GameObject m_WindowBase;
  [SerializeField]
  private Image m_TutorialImage;
  [SerializeField]
  private ButtonCtrl m_TapDetector;
  [SerializeField]
  private GameObject m_TapGuideImage;
  [SerializeField]
  private Animator m_WindowAnimator;
  private Action m_CallbackOnClosed;
  private bool m_IsOutGame;

  private void OnDestroy()
  {
    this.m_TutorialImage.sprite = null;
  }

  public void OpenForBattle(string tutorialCaption, string tutorialText, string imageName, Action callbackOnClosed)
  {
    this.m_WindowBase.SetActive(true);
    this.m_IsOutGame = false;
    this.m_CallbackOnClosed = callbackOnClosed;
    this.m_TutorialImage.gameObject.SetActive(false);
    // Taps stay unbound until EnableTap runs 2 seconds after the image loads, so an early tap
    // cannot close the window.
    this.m_TapDetector.SetOnPointerClickCallback(null, null);
    this.m_TapGuideImage.SetActive(false);
    ResourceUtil.LoadTutorialImage(imageName, sprite =>
    {
      this.m_TutorialImage.sprite = sprite;
      this.m_TutorialImage.gameObject.SetActive(true);
      this.Invoke("EnableTap", TutorialWindowCtrl.TAP_ENABLE_DELAY_TIME);
      this.OpenRq();
    });
  }

  public void OpenRq()
  {
    SA.m_SoundManagerCtrl.PlayCommonSE(5);
    this.m_WindowAnimator.SetTrigger("Open");
  }

  public void CloseRq()
  {
    SA.m_SoundManagerCtrl.PlayCommonSE(6);
    this.m_WindowAnimator.SetTrigger("Close");
  }

  public bool IsClose()
  {
    if (this.m_WindowAnimator.IsInTransition(0))
      return false;
    if (this.m_WindowAnimator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop"))
      return true;
    return false;
  }

  private void EnableTap()
  {
    this.m_TapDetector.SetOnPointerClickCallback(this.OnTapScreen, null);
    this.m_TapGuideImage.SetActive(true);
  }

  private void OnTapScreen()
  {
    // Only the OpenLoop state passes, so taps during either animation or after closing are
    // ignored, and the callback cannot run twice for one close.
    if (!this.m_WindowAnimator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop"))
      return;
    SA.m_SoundManagerCtrl.PlayCommonSE(0);
    if (this.m_CallbackOnClosed != null)
      this.m_CallbackOnClosed();
    // This class only ever sets m_IsOutGame to false, so the window closes itself right after the
    // callback.
    if (this.m_IsOutGame)
      return;
    this.CloseRq();
  }
}
