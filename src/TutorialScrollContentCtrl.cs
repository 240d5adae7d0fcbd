/*
 * One tutorial scroll page: Init shows the given sprite, which may be null, and binds the close
 * button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TutorialScrollContentCtrl : MonoBehaviour
{
  [SerializeField]
  private Image m_TutorialImage;
  [SerializeField]
  private ButtonCtrl m_ButtonClose;

  private void Awake()
  {
  }

  private void OnDestroy()
  {
    // Drops the sprite reference when the page is destroyed.
    this.m_TutorialImage.sprite = null;
  }

  public void Init(tutorial_outgame_mast_VO mastVo, Sprite sprite, Action callbackCloseButton)
  {
    this.m_TutorialImage.sprite = sprite;
    this.m_TutorialImage.gameObject.SetActive(true);
    this.m_ButtonClose.SetOnPointerClickCallback(callbackCloseButton, null);
  }
}
