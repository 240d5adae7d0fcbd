/*
 * Builds a horizontally scrolling row of sheet views, one per SoulSheetVO, with a pager and
 * left/right arrows, and animates the whole panel in and out. Init creates the sheets once, after
 * which the Update* methods refresh them by index. Update keeps the pager on the ScrollSelector's
 * current index. It applies queued open or close requests only once the Animator rests in
 * FrameOutLoop or FrameInLoop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ExtensionMethods;

public class CharacterReviseCarouselScroll : MonoBehaviour
{
    [SerializeField] private GameObject    m_PagerPrefab;
    [SerializeField] private GameObject    m_ContantPrefab;
    [SerializeField] private RectTransform m_ContentsGrid;
    [SerializeField] private Transform     m_PagerEmitter;
    [SerializeField] private ScrollRect    m_ScrollRect;
    [SerializeField] private ButtonCtrl    m_ArrowLeftButton;
    [SerializeField] private ButtonCtrl    m_ArrowRightButton; 
    [SerializeField] private GameObject    m_ArrowsRoot;
    [SerializeField] private ScrollSelector m_ScrollSelector;
    [SerializeField] private GridLayoutGroup m_GridLaoutGroup;

    private List<CharacterReviseSheetCtrl> m_Contents;
    private Pager                          m_PagerCtrl;
    private Animator                       m_Animator;
    private bool m_OpenRq;
    private bool m_CloseRq;

    /// <summary>
    /// False before Init. Afterwards it is true once no sheet reports IsMakingContent, which holds
    /// at once when Init got an empty list.
    /// </summary>
    public  bool m_IsLoadCompleted
    {
        get
        {
            if(m_Contents == null)
            {
                return false;
            }
            return m_Contents.All(c => { return !c.IsMakingContent(); });

        }
    }

    public bool isInitialize { get; set; }
    public ScrollSelector scrollSelector { get { return m_ScrollSelector; } }
    public ScrollRect scrollRect { get { return m_ScrollRect; } }

    private void Awake()
    {
        m_Animator = GetComponent<Animator>();
        this.isInitialize = false;

        // Starts hidden with the arrows off and moved to local x = 300; Open later turns the
        // arrows on.
        m_ArrowsRoot.SetActive(false);
        transform.SetLocalPositionX(300);
    }

    public void Init(List<SoulSheetVO> soulSheetVOs, Action leftButtonCallback, Action rightButtonCallback)
    {
        // Guarded by isInitialize, so repeated calls do nothing. The destroy below only finds
        // sheets when isInitialize was reset through its public setter.
        if(this.isInitialize)
        {
            return;
        }

        // 一旦destroyしておく.
        AllDestroyGameObjectAndCtrl();

        var max = soulSheetVOs.Count;
        m_Contents = new List<CharacterReviseSheetCtrl>();
        for(var i = 0; i < max; i++)
        {
            var content = PrefabHolder.InstantiatePrefabTo<CharacterReviseSheetCtrl>(m_ContantPrefab, m_ContentsGrid);
            content.Make(soulSheetVOs[i]);
            m_Contents.Add(content);
        }

        // スクロールセレクタ初期化.
        m_ScrollSelector.Init(max, 1, m_ArrowLeftButton, m_ArrowRightButton, 0 , 0);

        // ページャー.
        m_PagerCtrl = PrefabHolder.InstantiatePrefabTo<Pager>(m_PagerPrefab, m_PagerEmitter);
        m_PagerCtrl.Init(m_Contents.Count, 0);

        m_ArrowLeftButton.SetOnPointerClickCallback(leftButtonCallback ,null);
        m_ArrowRightButton.SetOnPointerClickCallback(rightButtonCallback ,null);

        // コンテントの広さセットアップ.
        m_ContentsGrid.sizeDelta = new Vector2((548 * max), m_ContentsGrid.sizeDelta.y);
        // The grid width above is 548 per sheet, so 3 sheets give 1644, and the row spans every
        // sheet.
        this.isInitialize = true;
    }

    private void OnDestroy()
    {
        this.AllDestroyGameObjectAndCtrl();

        m_ContantPrefab = null;
        m_PagerPrefab = null;

    }

    /// <summary>
    /// Destroys each sheet's GameObject and drops the list, leaving m_Contents null so that
    /// m_IsLoadCompleted reads false again.
    /// </summary>
    private void AllDestroyGameObjectAndCtrl()
    {
        if(m_Contents != null)
        {
            for(var i = 0; i < m_Contents.Count; i++)
            {
                if(m_Contents[i] != null)
                {
                    Destroy(m_Contents[i].gameObject);
                    m_Contents[i] = null;
                }
            }
            m_Contents = null;
        }
    }

    public int GetCurrentPageIndex()
    {
        // Null before Init. The value tracks m_ScrollSelector because Update copies its horizontal
        // index into the pager every frame.
        return m_PagerCtrl.currentIndex;
    }

    public void UpdateContentDisplays(List<SoulSheetVO> soulSheetVOs)
    {
        // Sheets are matched by index, so the list must have no more entries than Init built. The
        // same holds for UpdateContentIcon and UpdateContentSheet.
        var length = soulSheetVOs.Count;
        for(var i = 0; i < length; i++)
        {
            m_Contents[i].UpdateInfo(soulSheetVOs[i]);
        }
    }

    public void UpdateContentIcon(List<SoulSheetVO> soulSheetVOs)
    {
        var length = soulSheetVOs.Count;
        for(var i = 0; i < length; i++)
        {
            m_Contents[i].UpdateInfoIcon(soulSheetVOs[i]);
        }
    }

    public void UpdateContentSheet(List<SoulSheetVO> soulSheetVOs)
    {
        var length = soulSheetVOs.Count;
        for(var i = 0; i < length; i++)
        {
            m_Contents[i].UpdateInfoSheet(soulSheetVOs[i]);
        }
    }

    public void SetOnReviseIconClickCallback(Action<CharacterReviseIconCtrl> a_OnReviseIconClickCallback)
    {
        // m_Contents is null before Init, so both callback setters need Init to have run.
        foreach (var sheetObj in m_Contents)
        {
            sheetObj.SetOnReviseIconClickCallback(a_OnReviseIconClickCallback);
        }
    }

    public void SetOnUnlockButtonClickCallback(Action<int> cb)
    {
        foreach(var sheetObj in m_Contents)
        {
            sheetObj.SetOnUnlockButtonClickCallback(cb);
        }
    }

    private void Update()
    {
        if(!this.isInitialize)
        {
            return;
        }
        m_PagerCtrl.SetPageDisplayFromIndex(m_ScrollSelector.m_CurrentHorizontalIndex);

        // A request waits until the Animator rests in the opposite loop state, so an open asked
        // for mid-close fires once FrameOutLoop is reached.
        if(m_OpenRq && this.IsClose())
        {
            this.Open();
            m_OpenRq = false;
        }
        if(m_CloseRq && this.IsOpen())
        {
            this.Close();
            m_CloseRq = false;
        }
    }

    public void OpenRq()
    {
        // Each request clears the other, so only the latest of OpenRq and CloseRq takes effect.
        m_OpenRq = true;
        m_CloseRq = false;
    }

    public bool IsOpen()
    {
        // While layer 0 is in a transition, the panel counts as neither open nor closed.
        if(m_Animator.IsInTransition(0))
        {
            return false;
        }
        if(m_Animator.GetCurrentAnimatorStateInfo(0).IsName("FrameInLoop"))
        {
            return true;
        }

        return false;
    }

    public void Open()
    {
        m_Animator.SetTrigger("FrameIn");
        m_ArrowsRoot.SetActive(true);
    }

    public void CloseRq()
    {
        m_OpenRq = false;
        m_CloseRq = true;
    }

    public bool IsClose()
    {
        if(m_Animator.IsInTransition(0))
        {
            return false;
        }
        if(m_Animator.GetCurrentAnimatorStateInfo(0).IsName("FrameOutLoop"))
        {
            return true;
        }

        return false;
    }

    public void Close()
    {
        m_Animator.SetTrigger("FrameOut");

        m_ArrowsRoot.SetActive(false);
    }
}
