/*
 * Pages through tutorial images in an infinite scroll. Init stores the list and, on first use,
 * starts a coroutine that loads each image into a name-keyed sprite cache. Setup then builds the
 * scroll, page selector, prev/next buttons and pager, and the window fades in. Once subscribed to
 * the scroll's update event, OnUpdateItem fills each page from the list and cache, and every
 * page's close button calls CloseRq.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialScrollCtrl : MonoBehaviour, IInfiniteScrollSetup
{
  /// <summary>
  /// Keyed by image name, so pages that share an image share one entry.
  /// </summary>
  private Dictionary<string, Sprite> m_CacheTutorialSprites = new Dictionary<string, Sprite>();
  [SerializeField]
  private CanvasGroupTweenAlpha m_TweenAlpha;
  [SerializeField]
  private InfiniteScroll m_InfiniteScroll;
  [SerializeField]
  private ScrollRect m_ScrollRect;
  [SerializeField]
  private ScrollSelector m_ScrollSelector;
  [SerializeField]
  private ButtonCtrl m_ButtonPrev;
  [SerializeField]
  private ButtonCtrl m_ButtonNext;
  [SerializeField]
  private RectTransform m_PagesRecttransform;
  [SerializeField]
  private Pager m_Pager;
  [SerializeField]
  private RectTransform m_Background;
  /// <summary>
  /// Set after the first load and setup; Init checks it to skip reloading.
  /// </summary>
  public bool m_IsLoadCompleted;
  private List<tutorial_outgame_mast_VO> tutorial_mast_VOs;
  /// <summary>
  /// Count captured in Setup; OnUpdateItem checks bounds against it rather than the current list.
  /// </summary>
  private int m_ListCount;

  private void OnDestroy()
  {
    this.tutorial_mast_VOs = null;
    this.m_CacheTutorialSprites.Clear();
    this.m_CacheTutorialSprites = null;
  }

  private void Awake()
  {
  }

  public void Init(List<tutorial_outgame_mast_VO> mastVOs)
  {
    this.tutorial_mast_VOs = mastVOs;
    // Once loaded, a later Init only swaps the list; nothing reloads, rebuilds or reopens.
    if (this.m_IsLoadCompleted)
      return;
    // The tutorial manager hosts the coroutine, so it runs even while this GameObject is inactive,
    // and Setup later activates it.
    SA.m_TutorialManager.StartCoroutine(this.CoLoadTutorialSprites());
  }

  private IEnumerator CoLoadTutorialSprites()
  {
    bool isLoad = false;
    // Sprites load one at a time, waiting a frame at a time until each callback fires. Images
    // already cached are skipped, which keeps repeated names from being added twice. OnUpdateItem
    // passes a null sprite for any page whose image is not cached.
    for (int cnt = 0; cnt < this.tutorial_mast_VOs.Count; ++cnt)
    {
      tutorial_outgame_mast_VO tutorialOutgameMastVo = this.tutorial_mast_VOs[cnt];
      if (!this.m_CacheTutorialSprites.ContainsKey(tutorialOutgameMastVo.image))
      {
        isLoad = false;
        // The callback reads cnt directly, which works only because the loop waits for it before
        // advancing cnt.
        ResourceUtil.LoadTutorialImage(this.tutorial_mast_VOs[cnt].image, sprite =>
        {
          if (sprite != null)
            this.m_CacheTutorialSprites.Add(this.tutorial_mast_VOs[cnt].image, sprite);
          // A null sprite is not cached but still ends the wait, so a failed load does not stall
          // the loop.
          isLoad = true;
        });
        while (!isLoad)
          yield return true;
      }
    }
    // Setup runs before m_IsLoadCompleted is set, so this pass takes the InitForLimited branch.
    this.Setup();
    this.OpenRq();
    this.m_IsLoadCompleted = true;
  }

  private void Setup()
  {
    this.gameObject.SetActive(true);
    this.m_ListCount = this.tutorial_mast_VOs.Count;
    if (!this.m_IsLoadCompleted)
      this.m_InfiniteScroll.InitForLimited(this, this.m_ScrollRect, this.m_ListCount);
    else
      this.m_InfiniteScroll.UpdateList(this, this.m_ScrollRect.content, this.m_ListCount, true);
    this.m_ScrollSelector.Init(this.m_ListCount, 1, this.m_ButtonPrev, this.m_ButtonNext, 0, 0);
    this.m_ScrollSelector.SetCallbackStartMove(() =>
    {
      this.UpdatePages();
      SA.m_SoundManagerCtrl.PlayCommonSE(9);
    });
    // Each button moves the selector by one page and refreshes the pager itself.
    this.m_ButtonPrev.SetOnPointerClickCallback(() =>
    {
      this.m_ScrollSelector.OnHorizontalPrev(false);
      this.UpdatePages();
    }, null);
    this.m_ButtonNext.SetOnPointerClickCallback(() =>
    {
      this.m_ScrollSelector.OnHorizontalNext(false);
      this.UpdatePages();
    }, null);
    this.InitPages(this.tutorial_mast_VOs.Count);
    this.UpdatePages();
  }

  private void InitPages(int maxCount)
  {
    this.m_Pager.Reset();
    this.m_Pager.Init(maxCount, 0);
  }

  private void UpdatePages()
  {
    this.m_Pager.SetPageDisplayFromIndex(this.m_ScrollSelector.m_CurrentHorizontalIndex);
  }

  public bool IsLoadCompleted()
  {
    return this.m_IsLoadCompleted;
  }

  public void OnPostSetupItems()
  {
    // AddListener does not drop duplicates, so every call adds another OnUpdateItem handler.
    this.m_InfiniteScroll.onUpdateItem.AddListener(new UnityEngine.Events.UnityAction<int, GameObject>(this.OnUpdateItem));
  }

  public void OnUpdateItem(int itemIndex, GameObject obj)
  {
    // With 3 pages, the indexes -1 and 3 hide the page object.
    if (itemIndex < 0 || itemIndex >= this.m_ListCount)
    {
      obj.SetActive(false);
    }
    else
    {
      obj.SetActive(true);
      TutorialScrollContentCtrl component = obj.GetComponent<TutorialScrollContentCtrl>();
      tutorial_outgame_mast_VO tutorialMastVo = this.tutorial_mast_VOs[itemIndex];
      Sprite cachedSprite;
      this.m_CacheTutorialSprites.TryGetValue(tutorialMastVo.image, out cachedSprite);
      component.Init(tutorialMastVo, cachedSprite, () => this.CloseRq());
    }
  }

  public void OpenRq()
  {
    this.m_TweenAlpha.SetSpeed(5f);
    this.m_TweenAlpha.OpenRq(null);
    SA.m_SoundManagerCtrl.PlayCommonSE(5);
  }

  public bool IsOpen()
  {
    return this.m_TweenAlpha.IsOpen();
  }

  public void CloseRq()
  {
    if (!this.m_TweenAlpha.IsOpen())
      return;
    this.m_TweenAlpha.CloseRq();
    SA.m_SoundManagerCtrl.PlayCommonSE(6);
  }

  public bool IsClose()
  {
    return this.m_TweenAlpha.IsClose();
  }
}
