/*
 * Drives a paged present-box screen that lists receivable presents or the receive history,
 * filtered by a view-type tab, sorted, and split into pages of ten shown through a fixed pool of
 * ten content rows. Callers set the lists and flags, then raise request flags (UpdateContentsRq,
 * OpenRq and the panel requests) that Update consumes once the matching animator reaches a steady
 * loop state. An update request resets the scroll, snapshots the view type and runs the
 * UpdateItemInfo coroutine, which fills rows, slides them in or out and re-enables the buttons,
 * raising IsFinishContentsCreated at the end. Receiving goes out through OnReceiveButtonCallback,
 * and results come back through success_present_id into CoRemoveReceivedContent. Init and
 * SetupContent must run before the first update, because row filling indexes m_ContentList and
 * receiving touches the sequence controller.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// プレゼントボックスのUI制御
/// </summary>
public class PresentBoxUICtrl : MonoBehaviour
{
    [SerializeField][Header("受取履歴ボタン")]
    private ButtonCtrl m_HistoryButton;
    [SerializeField][Header("ウィンドウ")]
    private CanvasGroup m_Window;
    [SerializeField][Header("受取履歴タブスプライト")]
    private Sprite[] m_ReceiveHistoryImage = new Sprite[2];
    [SerializeField][Header("全てのコンテンツを格納する")]
    private RectTransform m_AllContentsTransform;
    [SerializeField][Header("プレゼントコンテンツオブジェクト")]
    private GameObject m_PresentContentPrefab;
    [SerializeField][Header("一括受取ボタン")]
    private ButtonCtrl m_ReceiveAllButton;
    [SerializeField][Header("一括受取ボタンスプライト")]
    private Sprite[] m_ReceiveAllButtonImage = new Sprite[2];
    [SerializeField][Header("現在のページテキスト")]
    private Text m_PageNowNumberText;
    [SerializeField][Header("最大ページテキスト")]
    private Text m_PageMaxNumberText;
    [SerializeField][Header("ページ前進ボタン")]
    private ButtonCtrl m_ForwardPageButton;
    [SerializeField][Header("ページ後退ボタン")]
    private ButtonCtrl m_BackPageButton;
    [SerializeField][Header("表示切り替えボタン群 0:全て 1:巫剣 2:技 3:装備 4:その他 5:受取期限")]
    private ButtonCtrl[] m_ViewChangeButtons = new ButtonCtrl[5];
    [SerializeField][Header("表示切り替えボタンアクティブ画像")]
    private Sprite[] m_ViewChangeEnableSprites = new Sprite[5];
    [SerializeField][Header("表示切り替えボタン非アクティブ画像")]
    private Sprite[] m_ViewChangeDisableSprites = new Sprite[5];
    [SerializeField][Header("HeaderTransform")]
    private Transform m_HeadTransform;
    [SerializeField][Header("スクロール位置リセット用")]
    private ScrollRect m_ScrollRect;
    [SerializeField][Header("プレゼント無し表示用")]
    private GameObject m_Nothing;
    [SerializeField][Header("プレゼント無しテキスト")]
    private Text m_NothingText;
    [SerializeField][Header("昇順降順ボタン")]
    public ButtonCtrl m_SortButton;
    [SerializeField][Header("ソートボタン")]
    private Image m_SortButtonImage;
    [SerializeField][Header("昇順降順の画像")]
    private Sprite[] m_SortSprite = new Sprite[2];
    [SerializeField][Header("プレゼントの最大件数")]
    private Text m_MaxPresentCountText;
    [SerializeField][Header("受取履歴と未受取一覧のアニメーター")]
    private Animator m_LeftHistoryUIAnim;
    [SerializeField][Header("表示切り替えボタンのアニメーター")]
    private Animator m_LeftUIAnim;
    [SerializeField][Header("プレゼント合計数のアニメーター")]
    private Animator m_LeftTotalCountUIAnim;
    [SerializeField][Header("右側のUIのアニメーター")]
    private Animator m_RightUIAnim;
    [SerializeField][Header("ページ数のアニメーター")]
    private Animator m_RightPageNumUIAnim;
    [SerializeField][Header("ページ矢印の画像")]
    private Sprite[] m_PageButtonSprites = new Sprite[2];
    [SerializeField][Header("閉じるボタンの画像")]
    private Sprite m_DialogCloseSprite;
    [SerializeField][Header("受取期限ボタン")]
    private ButtonCtrl m_ExpireButton;
    [SerializeField][Header("受取期限の画像")]
    private Sprite[] m_ExpireSprite = new Sprite[2];
    [SerializeField][Header("プレゼントを表示する親")]
    private RectTransform m_ScrollView;
    [SerializeField][Header("Scrollbar")]
    private Scrollbar m_Scrollbar;
    [SerializeField][Header("ScrollbarCanvasGroup")]
    private CanvasGroup m_ScrollbarCanvasGroup;
    [SerializeField]
    private GameObject m_ScrollTopAplha;
    [SerializeField]
    private GameObject m_ScrollBottomAplha;

    /// <summary>
    /// Current page per view type, 1-based and indexed by VIEWTYPE_* (0 to 5). Each view type keeps
    /// its own page, and Awake starts all of them at 1.
    /// </summary>
    public int[] m_PageNum = new int[6];
    /// <summary>
    /// Page count per view type. UpdateItemInfo writes it for the snapshotted view type from the
    /// item count and a page size of 10.
    /// </summary>
    public int[] m_PageNumMax = new int[6];
    public const int VIEWTYPE_ALL = 0;
    public const int VIEWTYPE_CHARACTER = 1;
    public const int VIEWTYPE_SKILL = 2;
    public const int VIEWTYPE_EQUIP = 3;
    public const int VIEWTYPE_OTHERITEMS = 4;
    public const int VIEWTYPE_GETHISTORY = 5;
    /// <summary>
    /// Equals 6, the length of the two page arrays and the exclusive upper bound checked by
    /// SetContentsParameter and SwitchPresentWindow.
    /// </summary>
    public const int VIEWTYPE_MAX = VIEWTYPE_GETHISTORY + 1;

    /// <summary>
    /// Restored from SVO in Awake and changed by SwitchPresentWindow. It indexes the page arrays,
    /// so it must stay within 0 to 5.
    /// </summary>
    public int m_ViewType;
    /// <summary>
    /// False while UpdateItemInfo is running and true after its final wait. Callers poll it through
    /// IsFinishContentsCreated.
    /// </summary>
    private bool m_ContentUpdated;
    /// <summary>
    /// View type captured by SetContentsParameter just before UpdateItemInfo starts. The page max
    /// and row initialisation use this snapshot rather than the live view type.
    /// </summary>
    private int m_ContentCreatedViewType;
    /// <summary>
    /// Last present id passed from a row's receive button. GetReceivePresentIds wraps it in a list.
    /// </summary>
    private long m_ReceivePresentId;
    private Action<long> m_ReceivePresentCallback;
    private PresentListVO m_PresentList = new PresentListVO();
    private PresentListVO m_PresentHistoryList = new PresentListVO();
    private List<RewardBase> m_RewardList = new List<RewardBase>();
    private AccessoryListVO m_AccessoryList = new AccessoryListVO();
    /// <summary>
    /// アイテムイメージコンテンツリスト
    /// </summary>
    private List<PresentContentCtrl> m_ContentList = new List<PresentContentCtrl>();
    /// <summary>
    /// Filtered presents grouped into pages of up to ten. After CreatePageItemList runs, it holds
    /// at least one page, which is empty when nothing matches.
    /// </summary>
    private List<List<PresentVO>> m_PageItemList = new List<List<PresentVO>>();
    /// <summary>
    /// When true, the filtered (and possibly expire-sorted) list is reversed in CreateTypeItemList.
    /// It is mirrored into SVO so the choice persists.
    /// </summary>
    private bool m_IsAscendingOrder = true;
    private Animator m_Animator;
    /// <summary>
    /// Each of these request flags is set by a public ...Rq method and cleared by Update once the
    /// matching animator is in the right state to take the trigger.
    /// </summary>
    private bool m_OpenRq;
    private bool m_CloseRq;
    private bool m_LeftHistoryOpenRq;
    private bool m_LeftHistoryCloseRq;
    private bool m_LeftOpenRq;
    private bool m_LeftCloseRq;
    private bool m_LeftTotalCountOpenRq;
    private bool m_LeftTotalCountCloseRq;
    private bool m_RightUIOpenRq;
    private bool m_RightUICloseRq;
    private bool m_RightPageNumOpenRq;
    private bool m_UpdateRq;
	private string m_Message;
    /// <summary>
    /// The presents on the page currently displayed, one per active row, in row order.
    /// </summary>
    private List<PresentVO> m_ViewPresents = new List<PresentVO>();
    // Debug
    private BaseDebug m_BaseDebug = new BaseDebug();
    /// <summary>
    /// Snapshot of the source list, so that filtering walks a separate copy of the presents list.
    /// </summary>
    private List<PresentVO> m_CopyPresentList = new List<PresentVO>();
    /// <summary>
    /// Filled from outside after a receive request. CoRemoveReceivedContent and RemoveItems read it
    /// and expect it to be non-null.
    /// </summary>
    private List<long> m_Success_present_id;
    private List<long> m_Fail_present_id;
    /// <summary>
    /// When true on receivable tabs, presents with expire_time 0 are dropped and the rest are
    /// sorted by expire time. The flag is persisted in SVO.
    /// </summary>
    private bool m_IsExpireOrder = false;
    private bool m_IsLoadComplete = false;

    //拡大率も変わるため注意
    private readonly float m_ScrollDisplaceY = 59.56f;

    /// <summary>
    /// Exposed through isReceiveAll for callers. No method shown here reads it.
    /// </summary>
    private bool m_IsReceiveAll = false;
    /// <summary>
    /// offsetMax.y captured in Awake, so the non-history tabs can restore it after the history tab
    /// moves it.
    /// </summary>
    private float m_DefaultScrollSizeY = 0f;
    /// <summary>
    /// Alpha change per frame. From 0, four frames give 0.33, 0.66, 0.99 and 1.32, so the fade
    /// reaches or passes 1 on the fourth frame.
    /// </summary>
    private readonly float m_ScrollbarFadeSpeed = 0.33f;
    private bool m_ScrollbarFadeInRequest;
    /// <summary>
    /// Set after received rows are removed. SetDefaultNormalizedPosition consumes it once, skipping
    /// a single scroll reset so the list stays where the user was.
    /// </summary>
    private bool m_IsContentScrollKeep;
    private SQ_PresentBoxCtrl m_SQ_PresentBoxCtrl;
    /// <summary>
    /// False makes UpdateItemInfo switch rows instantly without slide animations or the per-row
    /// delay. UpdateItemInfo sets it back to true when it finishes.
    /// </summary>
    private bool m_IsContentPlayAnimaton = true;
    /// <summary>
    /// OFF (0) and ON (1) double as indices into the two-element sprite arrays; MAX is not a valid
    /// index for them.
    /// </summary>
    public enum ButtonType
    {
        BUTTON_TYPE_OFF,
        BUTTON_TYPE_ON,
        BUTTON_TYPE_MAX,
    }

    private static readonly Color32 NormalBlueButtonColor = new Color32(18, 77, 81, 255);
    private static readonly Color32 InvalidBlueButtonColor = new Color32(9, 38, 41, 255);
    private static readonly Color32 NormalRedButtonColor = new Color32(205, 36, 36, 255);
    private static readonly Color32 InvalidRedButtonColor = new Color32(103, 18, 18, 255);
    private static readonly Color32 NormalButtonTextColor = new Color32(255, 255, 255, 255);
    private static readonly Color32 InvalidBlueButtonTextColor = new Color32(128, 128, 128, 255);

    public ButtonCtrl historyButton { get { return m_HistoryButton; } set { m_HistoryButton = value; } }
    public GameObject presentContentPrefab
    {
        get { return m_PresentContentPrefab; }
        set { m_PresentContentPrefab = value; }
    }
    public ButtonCtrl receiveAllButton { get { return m_ReceiveAllButton; } set { m_ReceiveAllButton = value; } }
    public ButtonCtrl forwardPageButton { get { return m_ForwardPageButton; } set { m_ForwardPageButton = value; } }
    public ButtonCtrl backPageButton { get { return m_BackPageButton; } set { m_BackPageButton = value; } }
    public Transform headTransform { get { return m_HeadTransform; } set { m_HeadTransform = value; } }
    public GameObject nothing { get { return m_Nothing; } set { m_Nothing = value; } }
    public ButtonCtrl[] viewChangeButtons { get { return m_ViewChangeButtons; } }
    public Sprite dialogCloseSprite { get { return m_DialogCloseSprite; } }
    public ButtonCtrl expireButton { get { return m_ExpireButton; } }
    public int viewType { get { return m_ViewType; } set { m_ViewType = value; } }
    /// <summary>
    /// Invoked without a null check by OnReceiveButtonCallback, so it must be assigned before any
    /// row's receive button can be pressed.
    /// </summary>
    public Action<long> receivePresentCallback { get { return m_ReceivePresentCallback; } set { m_ReceivePresentCallback = value; } }
    public PresentListVO presentList { get { return m_PresentList; } set { m_PresentList = value; } }
    public PresentListVO presentHistoryList { get { return m_PresentHistoryList; } set { m_PresentHistoryList = value; } }
    public List<RewardBase> rewardList { get { return m_RewardList; } set { m_RewardList = value; } }
    public string message { get { return m_Message; } set { m_Message = value; } }
    public List<long> success_present_id { get { return m_Success_present_id; } set { m_Success_present_id = value; } }
    public List<long> fail_present_id { get { return m_Fail_present_id; } set { m_Fail_present_id = value; } }
	public AccessoryListVO accessoryList { get { return m_AccessoryList; } set { m_AccessoryList = value; } }
    public bool isLoadComplete { get { return m_IsLoadComplete; } set { m_IsLoadComplete = value; } }
    public List<PresentVO> viewPresents { get { return m_ViewPresents; } }
    public bool isReceiveAll { get { return m_IsReceiveAll; } set { m_IsReceiveAll = value; } }
    private void Awake()
    {
        // The root animator whose OpenLoop and CloseLoop states gate the Open and Close triggers
        // in Update.
        m_Animator = GetComponent<Animator>();
        m_ContentUpdated = false;

        for (int i = 0; i < VIEWTYPE_MAX; i++)
        {
            // Every view type starts on page 1 of 1. SetPageNumberText runs before m_ViewType is
            // restored, but all entries hold 1 at that point, so the text is the same whichever
            // one it reads.
            m_PageNum[i] = 1;
            m_PageNumMax[i] = 1;
        }
        SetPageNumberText();
        // View type and sort flags come from SVO, so the box reopens on the tab and ordering last
        // used.
        m_ViewType = SVO.m_PresentBoxViewType;
        m_IsAscendingOrder = SVO.m_PresentBoxIsAscendingOrder;
        SetAscendingOrderImage();
        m_IsExpireOrder = SVO.m_PresentBoxIsExpireOrder;

        //スクロールサイズ初期化用
        m_DefaultScrollSizeY = m_ScrollView.offsetMax.y;

        // Both page arrows start disabled. SetSelectViewChangeButton enables them once contents
        // are built and more than one page exists.
        forwardPageButton.SetImageSprite(m_PageButtonSprites[(int)ButtonType.BUTTON_TYPE_OFF]);
        forwardPageButton.SetInteractiveExceptColor(false);
        backPageButton.SetImageSprite(m_PageButtonSprites[(int)ButtonType.BUTTON_TYPE_OFF]);
        backPageButton.SetInteractiveExceptColor(false);
    }

    /// <summary>
    /// Stores the sequence controller whose m_ClickLock is set by OnReceiveButtonCallback. It must
    /// be called before any row receive is possible.
    /// </summary>
    public void Init(SQ_PresentBoxCtrl a_SQ_PresentBoxCtrl)
    {
        m_SQ_PresentBoxCtrl = a_SQ_PresentBoxCtrl;
    }

    /// <summary>
    /// 出たとき元に戻す
    /// </summary>
    public void SetInitTab()
    {
        m_IsAscendingOrder = false;
        SVO.m_PresentBoxIsAscendingOrder = m_IsAscendingOrder;
        m_SortButtonImage.sprite = m_SortSprite[(int)(ButtonType.BUTTON_TYPE_OFF)];
        m_SortButton.SetInteractive(false);

        m_IsExpireOrder = false;
        SVO.m_PresentBoxIsExpireOrder = m_IsExpireOrder;
        SetExpireButtonImage(ButtonType.BUTTON_TYPE_OFF);

        SetAllButtonImage(ButtonType.BUTTON_TYPE_OFF);

        forwardPageButton.SetImageSprite(m_PageButtonSprites[(int)ButtonType.BUTTON_TYPE_OFF]);
        forwardPageButton.SetInteractiveExceptColor(false);
        backPageButton.SetImageSprite(m_PageButtonSprites[(int)ButtonType.BUTTON_TYPE_OFF]);
        backPageButton.SetInteractiveExceptColor(false);
    }

    /// <summary>
    /// Snapshots viewType into m_ContentCreatedViewType for the next build. An out-of-range view
    /// type leaves the previous snapshot unchanged.
    /// </summary>
    public void SetContentsParameter()
    {
        if (viewType < 0 || viewType >= VIEWTYPE_MAX)
        {
            return;
        }

        m_ContentCreatedViewType = viewType;
    }

    /// <summary>
    /// Only raises a flag; Update starts the rebuild on its next frame. Passing false switches rows
    /// instantly for that one rebuild.
    /// </summary>
    public void UpdateContentsRq(bool isPlayAnimation = true)
    {
        m_UpdateRq = true;
        m_IsContentPlayAnimaton = isPlayAnimation;
    }
    public bool IsFinishContentsCreated() { return m_ContentUpdated; }
    public int GetContentCreatedViewType() { return m_ContentCreatedViewType; }

    /// <summary>
    /// アイテムのベースUIを生成
    /// </summary>
    public void SetupContent()
    {
        m_BaseDebug.Log("アイテムのベースUIを生成");

        for (int i = 0; i < 10; i++)
        {
            GameObject content = Instantiate(presentContentPrefab);
            content.transform.SetParent(m_AllContentsTransform, false);
            PresentContentCtrl ctrl = content.GetComponent<PresentContentCtrl>();
            m_ContentList.Add(ctrl);            
        }
    }

    /// <summary>
    /// Coroutine that rebuilds the current page. It filters and pages the list, updates the page
    /// bounds, count and "nothing" text, then fills rows 0 to 9. Rows without a present slide out
    /// or are hidden; rows with one are initialised and slide in with a 0.05 s stagger. It then
    /// waits for the animations, picks the scrollbar fade direction, pauses 0.4 s, refreshes the
    /// buttons and sets m_ContentUpdated.
    /// </summary>
    public IEnumerator UpdateItemInfo()
    {
        m_BaseDebug.Log("Update CreateContemts");
        m_ContentUpdated = false;
        // 選択したページに表示すべきアイテムリストを作る
        PresentListVO list = CreatePageItemList();
        m_ViewPresents = list.presents;
        // The history tab counts the whole history list; other tabs count the filtered list, which
        // can be smaller than the raw list.
        int count = viewType == VIEWTYPE_GETHISTORY ? presentHistoryList.total_count : list.total_count;
        m_PageNumMax[m_ContentCreatedViewType] = MathUtil.GetPageNum(count, 10);
        // Clamps the stored page when the list shrank. For example, receiving the last present on
        // page 3 of 3 can leave two pages, and page 3 becomes 2.
        if (m_PageNum[m_ContentCreatedViewType] > m_PageNumMax[m_ContentCreatedViewType])
        {
            m_PageNum[m_ContentCreatedViewType] = m_PageNumMax[m_ContentCreatedViewType];
        }
        // アイテムが何もない場合はテキスト表示
        SetNothingText();
        // ページ番号更新
        SetPageNumberText();

        m_MaxPresentCountText.text = count.ToString();

        // アイテムを表示
        for (int i = 0; i < 10; i++)
        {
            // Slots past the presents on this page are emptied. With 3 presents, rows 3 to 9 are
            // cleared.
            if (m_ViewPresents.Count <= i)
            {
                if (m_IsContentPlayAnimaton)
                {
                    //  アニメーションが終わるまで待つ
                    m_ContentList[i].Clear();

                    // Clear runs before the slide-out starts, so the row animates out already
                    // empty.
                    StartCoroutine(m_ContentList[i].SlideOut());
                }
                else
                {
                    //  Disable非アクティブ化によるリセットアニメーションでスクロールがおかしい不具合を回避
                    m_ContentList[i].animator.enabled = false;
                    m_ContentList[i].gameObject.SetActive(false);
                    m_ContentList[i].animator.Play("SlideOutLoop");
                    //  アニメーションをリセットしたからクリア
                    m_ContentList[i].Clear();
                }
            }
            else
            {
                // 全てのコンテンツの情報更新
                m_ContentList[i].isNeedUpdate = true;
                SetupContents(m_ViewPresents, i);

                if (m_IsContentPlayAnimaton)
                {
                    // Staggers the slide-ins. A full page of ten rows takes about 0.5 s to start
                    // all of them.
                    yield return new WaitForSeconds(0.05f);
                }

                // Re-enables the animator that the instant path disables, before the row is shown
                // again.
                m_ContentList[i].animator.enabled = true;
                m_ContentList[i].gameObject.SetActive(true);

                if (m_IsContentPlayAnimaton)
                {
                    StartCoroutine(m_ContentList[i].SlideIn());
                }
                else
                {
                    m_ContentList[i].animator.Play("SlideInLoop");
                }
            }
        }
        // Waits on every pooled row. A hidden row that has not finished sliding out costs one
        // extra frame and is then deactivated. A row that has not finished sliding in also costs
        // one frame; each check yields a single frame rather than looping.
        for (int i = 0; i < m_ContentList.Count; i++)
        {
            if (m_ViewPresents.Count <= i && m_IsContentPlayAnimaton)
            {
                if (!m_ContentList[i].IsSlideOut())
                {
                    yield return null;
                }

                m_ContentList[i].gameObject.SetActive(false);
            }
            if (0 < m_ViewPresents.Count && !m_ContentList[i].IsSlideIn())
            {
                yield return null;
            }
        }

        // The scrollbar fades out on an empty page and fades in otherwise; Update performs the
        // fade.
        if (m_ViewPresents.Count <= 0)
        {
            m_ScrollbarFadeInRequest = false;
        }
        else
        {
            m_ScrollbarFadeInRequest = true;
        }

        // Short pause after the rows settle, before the sort, expire, receive-all and page buttons
        // become pressable again.
        yield return new WaitForSeconds(0.4f);
        SetSelectViewChangeButton();
        m_ContentUpdated = true;
        //  ボタン連打への対策
        m_IsContentPlayAnimaton = true;
    }

    /// <summary>
    /// 受取期限ボタンの画像更新
    /// </summary>
    public void SetExpireButtonImageFirst()
    {
        //受取期限順ボタンを昇順降順にも反映させる
        Sprite sprite = m_IsExpireOrder ? m_ExpireSprite[(int)ButtonType.BUTTON_TYPE_ON] : m_ExpireSprite[(int)ButtonType.BUTTON_TYPE_OFF];
        m_ExpireButton.SetImageSprite(sprite);
        Color color = (Color)(m_IsExpireOrder ? NormalRedButtonColor : NormalBlueButtonColor);
        m_ExpireButton.SetTextOutlineColor(color);
    }

    /// <summary>
    /// 期限切れボタンの押せる、押せないを切り替える
    /// </summary>
    public void SetExpireButtonImage(ButtonType type)
    {
        if (type == ButtonType.BUTTON_TYPE_OFF)
        {
            Sprite sprite = m_IsExpireOrder ? m_ViewChangeEnableSprites[5] : m_ViewChangeDisableSprites[5];
            Color32 color = m_IsExpireOrder ? InvalidRedButtonColor : InvalidBlueButtonColor;
            m_ExpireButton.SetImageSprite(sprite);
            m_ExpireButton.SetTextOutlineColor(color);
            m_ExpireButton.SetTextColor(InvalidBlueButtonTextColor);
            m_ExpireButton.SetInteractive(false);
        }
        else if (type == ButtonType.BUTTON_TYPE_ON)
        {
            Sprite sprite = m_IsExpireOrder ? m_ViewChangeEnableSprites[5] : m_ViewChangeDisableSprites[5];
            Color color = m_IsExpireOrder ? NormalRedButtonColor : NormalBlueButtonColor;
            m_ExpireButton.SetImageSprite(sprite);
            m_ExpireButton.SetTextOutlineColor(color);
            m_ExpireButton.SetTextColor(NormalButtonTextColor);
            m_ExpireButton.SetInteractive(true);
        }
    }

    /// <summary>
    /// ソートボタンの昇順降順表記の画像更新
    /// </summary>
    public void SetAscendingOrderImage()
    {
        Sprite sprite = m_IsAscendingOrder ? m_SortSprite[(int)ButtonType.BUTTON_TYPE_ON] : m_SortSprite[(int)ButtonType.BUTTON_TYPE_OFF];
        m_SortButtonImage.sprite = sprite;
    }

    /// <summary>
    /// 一括受け取りのボタン画像設定
    /// </summary>
    /// <param name="type"></param>
    public void SetAllButtonImage(ButtonType type)
    {
        receiveAllButton.SetImageSprite(m_ReceiveAllButtonImage[(int)type]);
        if (type == ButtonType.BUTTON_TYPE_OFF)
        {
            receiveAllButton.SetTextOutlineColor(OutGameConst.InvalidCollectivelyReceiveColorOutline);
            receiveAllButton.SetTextColor(OutGameConst.InvalidCollectivelyReceiveColorText);
            receiveAllButton.SetInteractiveExceptColor(false);
        }
        else if (type == ButtonType.BUTTON_TYPE_ON)
        {
            receiveAllButton.SetTextOutlineColor(OutGameConst.ValidCollectivelyReceiveColorOutline);
            receiveAllButton.SetTextColor(OutGameConst.ValidCollectivelyReceiveColorText);
            receiveAllButton.SetInteractive(true);
        }
    }

    /// <summary>
    /// 履歴を見る表示の場合
    /// </summary>
    private void SetNothingText()
    {
        if (viewType == VIEWTYPE_GETHISTORY)
        {
            if (m_PresentHistoryList.total_count == 0)
            {
                m_Nothing.SetActive(true);
                m_NothingText.text = text_mast_Proxy.Get_string("PRESENT_BOX_NOTHING_HISTORY");
                m_ScrollTopAplha.gameObject.SetActive(false);
                m_ScrollBottomAplha.gameObject.SetActive(false);
            }
            else
            {
                m_Nothing.SetActive(false);
                m_ScrollTopAplha.gameObject.SetActive(true);
                m_ScrollBottomAplha.gameObject.SetActive(true);
            }
        }
        else
        {
            if (m_ViewPresents.Count == 0)
            {
                m_Nothing.SetActive(true);
                m_NothingText.text = text_mast_Proxy.Get_string("PRESENT_BOX_NOTHING_PRESENT");
                m_ScrollTopAplha.gameObject.SetActive(false);
                m_ScrollBottomAplha.gameObject.SetActive(false);
            }
            else
            {
                m_Nothing.SetActive(false);
                m_ScrollTopAplha.gameObject.SetActive(true);
                m_ScrollBottomAplha.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Refreshes controls after a build. On receivable tabs, the sort, expire and receive-all
    /// buttons are enabled only when the page has presents. Page arrows follow the page position:
    /// on page 2 of 3, forward (3-2=1) and back (2-1=1) are both on; on page 1 of 1, both are off.
    /// </summary>
    private void SetSelectViewChangeButton()
    {
        if(viewType != VIEWTYPE_GETHISTORY)
        {
            if (m_ViewPresents.Count == 0)
            {
                m_SortButton.SetInteractive(false);
                SetExpireButtonImage(ButtonType.BUTTON_TYPE_OFF);
                SetAllButtonImage(ButtonType.BUTTON_TYPE_OFF);
            }
            else
            {
                m_SortButton.SetInteractive(true);
                SetExpireButtonImage(ButtonType.BUTTON_TYPE_ON);
                SetAllButtonImage(ButtonType.BUTTON_TYPE_ON);
            }
            // Re-applies the sort sprite, since SetInteractive on the sort button may change its
            // look.
            SetAscendingOrderImage();
        }
        
        //	基本、最大なのでこれらが変われば自ずと前後ページボタンの状態も反映される
        //	ただし元から最大ページ数でしかない場合は元データ通りであるために画像差し替えを反映させる
        if (GetPageNumberMaxOnView() - GetPageNumberOnView() <= 0)
        {
            forwardPageButton.SetImageSprite(m_PageButtonSprites[(int)ButtonType.BUTTON_TYPE_OFF]);
            forwardPageButton.SetInteractiveExceptColor(false);
        }
        else
        {
            forwardPageButton.SetImageSprite(m_PageButtonSprites[(int)ButtonType.BUTTON_TYPE_ON]);
            forwardPageButton.SetInteractive(true);
        }

        if (GetPageNumberOnView() - 1 <= 0)
        {
            backPageButton.SetImageSprite(m_PageButtonSprites[(int)ButtonType.BUTTON_TYPE_OFF]);
            backPageButton.SetInteractiveExceptColor(false);
        }
        else
        {
            backPageButton.SetImageSprite(m_PageButtonSprites[(int)ButtonType.BUTTON_TYPE_ON]);
            backPageButton.SetInteractive(true);
        }
    }

    // 情報貰う
    private void SetupContents(System.Collections.Generic.List<PresentVO> presents, int index)
    {
        long viewDateTime;
        bool isReceived;
        if (m_ContentCreatedViewType != VIEWTYPE_GETHISTORY)
        {
            viewDateTime = presents[index].expire_time;
            isReceived = false;
        }
        else
        {
            viewDateTime = presents[index].open_time;
            isReceived = true;
        }

        // Rows are initialised only when flagged. UpdateItemInfo flags every row it fills.
        if (m_ContentList[index].IsNeedUpdate())
        {
            PresentContentCtrl ctrl = m_ContentList[index];
            // A first reward with an empty id or title gets a cleared row instead of Init, and the
            // row is still shown as a slot.
            if (String.IsNullOrEmpty(presents[index].present[0].m_RewardId)
                || String.IsNullOrEmpty(presents[index].present[0].m_RewardTitle))
            {
                ctrl.Clear();
                return;
            }
            ctrl.Init(
                m_ContentCreatedViewType,
                presents[index].present_id,
                presents[index].present[0].reward_type,
                presents[index].present[0].m_RewardId,
                presents[index].present[0].m_RewardTitle,
                presents[index].message,
                viewDateTime,
                isReceived,
                OnReceiveButtonCallback);
        }
    }

    /// <summary>
    /// Splits the filtered list into pages of ten. For example, 23 items give pages of 10, 10 and
    /// 3, since a new page starts at i = 10 and i = 20. It returns the current page with
    /// total_count set to the full filtered count. The history tab always reads page 0. If the
    /// stored page is beyond the last page, the last page is returned and the stored page number is
    /// stepped back by one.
    /// </summary>
    private PresentListVO CreatePageItemList()
    {
        int pageNum = 0;
        m_PageItemList.Clear();
        m_PageItemList.Add(new List<PresentVO>());
        //  受け取った後のリストからビュータイプと取得後に取得期限が来たものを排除をすることでまともなページ数が出る
        List<PresentVO> result = CreateTypeItemList();
        //  シフト表記、シフトを重ねるたびにココにページ追加してく
        for (int i = 0; i < result.Count; i++)
        {
            if (i != 0 && i % 10 == 0)
            {
                pageNum++;
                m_PageItemList.Add(new List<PresentVO>());
            }
            // Page lists hold the same PresentVO references as the filtered list; no presents are
            // copied.
            m_PageItemList[pageNum].Add(result[i]);
        }

        PresentListVO presentListVO = new PresentListVO();
        //	現在のページを示すべき番号を計算
        int viewpage = GetPageNumberOnView() - 1;
        if (viewType == VIEWTYPE_GETHISTORY)
        {
            viewpage = 0;
        }
        //	現在のページが不正な範囲であるか
        if (m_PageItemList.Count <= viewpage)
        {
            //	不正範囲の場合は最後のページの番号を計算
            viewpage = m_PageItemList.Count - 1;
            //	現在ページを示せる番号が不正であるかを判断
            MovePageNumberOnView(false);
        }

        presentListVO.presents = m_PageItemList[viewpage];
        // This is the filtered total, not the page size. UpdateItemInfo uses it to derive the page
        // count.
        presentListVO.total_count = result.Count;

        return presentListVO;
    }

    /// <summary>
    /// ページが変更した場合に現在表示しているページのプレゼントリストを取得
    /// </summary>
    /// <returns></returns>
    public PresentListVO GetPageItemList()
    {
        PresentListVO presentListVO = new PresentListVO();
        int viewpage = GetPageNumberOnView() - 1;
        if (viewType == VIEWTYPE_GETHISTORY)
        {
            viewpage = 0; // 履歴の場合は0固定
        }
        //	現在のページが不正な範囲であるか
        if (m_PageItemList.Count <= viewpage)
        {
            //	不正範囲の場合は最後のページの番号を計算
            viewpage = m_PageItemList.Count - 1;
        }

        presentListVO.presents = m_PageItemList[viewpage];
        presentListVO.total_count = m_PageItemList[viewpage].Count;

        return presentListVO;
    }

    /// <summary>
    /// 一括受け取りボタン押下時に有効なすべてアイテムリストを取得
    /// ※プレゼント一括受け取り上限数は考慮していない、それは通信処理上で判断してる
    /// </summary>
    /// <returns></returns>
    public PresentListVO GetAllItemList()
    {
        CreatePageItemList();

        PresentListVO presentListVO = new PresentListVO();
        //  コンテンツ表示を何ページとかのタイプごとにしてた時に各ページを合成して一つの受け取り可能リストを取得
        for (int i = 0; i < m_PageItemList.Count; i++)
        {
            presentListVO.presents.AddRange(m_PageItemList[i]);
        }

        presentListVO.total_count = presentListVO.presents.Count;
        return presentListVO;
    }

    /// <summary>
    /// 現在のリストからビュータイプで仕分けをしたプレゼントIDのリストを返す
    /// </summary>
    /// <returns></returns>
    private List<PresentVO> CreateTypeItemList()
    {
        //	ビュータイプが履歴の場合は履歴リストをセットする。それ以外は受取可能リスト。
        if (viewType == VIEWTYPE_GETHISTORY)
        {
            m_CopyPresentList = new List<PresentVO>(m_PresentHistoryList.presents);
        }
        else
        {
            m_CopyPresentList = new List<PresentVO>(m_PresentList.presents);
        }

        string rewardId;
        List<PresentVO> presents = new List<PresentVO>();

        for (int i = 0; i < m_CopyPresentList.Count; i++)
        {
            if (viewType != VIEWTYPE_GETHISTORY)
            {
                // expire_time 0 is treated as "no deadline" here, so those presents vanish from
                // every receivable tab while expire order is on.
                if(m_IsExpireOrder && m_CopyPresentList[i].expire_time == 0) //受取期限順のみ、無期限のものを取り除いておく
                {
                    continue;
                }
            }

            // The all tab keeps every present that survived the expire-order check.
            if (viewType == VIEWTYPE_ALL)
            {
                presents.Add(m_CopyPresentList[i]);
            }
            else if (viewType == VIEWTYPE_CHARACTER)
            {
                if (m_CopyPresentList[i].present[0].reward_type == OutGameConst.rewardtype_chara)
                {
                    rewardId = m_CopyPresentList[i].present[0].m_RewardId;
                    chara_mast_VO chara_mast = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(rewardId);
                    presents.Add(m_CopyPresentList[i]);
                }
            }
            else if (viewType == VIEWTYPE_SKILL)
            {
                // The skill and equipment tabs both take accessory rewards and split them by the
                // master's accessory_type string, "skl" or "equ".
                if (m_CopyPresentList[i].present[0].reward_type == OutGameConst.rewardtype_accessory)
                {
                    rewardId = m_CopyPresentList[i].present[0].m_RewardId;
                    accessory_mast_VO accessory_mast = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(rewardId);
                    if (accessory_mast.accessory_type == "skl")
                    {
                        presents.Add(m_CopyPresentList[i]);
                    }
                }
            }
            else if (viewType == VIEWTYPE_EQUIP)
            {
                if (m_CopyPresentList[i].present[0].reward_type == OutGameConst.rewardtype_accessory)
                {
                    rewardId = m_CopyPresentList[i].present[0].m_RewardId;
                    accessory_mast_VO accessory_mast = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(rewardId);
                    if (accessory_mast.accessory_type == "equ")
                    {
                        presents.Add(presentList.presents[i]);
                    }
                }
            }
            else if (viewType == VIEWTYPE_OTHERITEMS)
            {
                // The other-items tab takes item, soul and gold, silver and copper coin rewards.
                if (m_CopyPresentList[i].present[0].reward_type == OutGameConst.rewardtype_item ||
                    m_CopyPresentList[i].present[0].reward_type == OutGameConst.gold_coin ||
                    m_CopyPresentList[i].present[0].reward_type == OutGameConst.silver_coin ||
                    m_CopyPresentList[i].present[0].reward_type == OutGameConst.copper_coin ||
                    m_CopyPresentList[i].present[0].reward_type == OutGameConst.rewardtype_soul)
                {
                    rewardId = m_CopyPresentList[i].present[0].m_RewardId;
                    if (m_CopyPresentList[i].present[0].reward_type == OutGameConst.rewardtype_item || 
                        m_CopyPresentList[i].present[0].reward_type == OutGameConst.rewardtype_soul)
                    {
                        item_mast_VO item_mast = item_mast_Proxy.GetItemMasterFromID(rewardId);
                    }
                    presents.Add(m_CopyPresentList[i]);
                }
            }
            else if (viewType == VIEWTYPE_GETHISTORY)
            {
                // The history tab returns a copy of the whole history list at once, skipping the
                // expire filter and both sort steps.
                presents = presentHistoryList.presents;
                return presents.ToList();
            }
        }
        if (m_IsExpireOrder)
        {
            // Sorts latest expiry first, breaking ties by the larger present_id. For expiry times
            // 300, 100 and 200 this gives 300, 200, 100, and the ascending flag below turns it
            // into 100, 200, 300, so the soonest deadline comes first.
            presents = presents.OrderByDescending(item => item.expire_time).ThenByDescending(item => item.present_id).ToList();
        }
        // 逆順のフラグが立っていたら逆順にする
        if (m_IsAscendingOrder)
        {
            // Without expire order this only reverses the source order of the list.
            presents.Reverse();
        }
        return presents.ToList();
    }

    /// <summary>
    /// These page accessors index by the live viewType, not by the build snapshot.
    /// </summary>
    public int GetPageNumberMaxOnView()
    {
        return m_PageNumMax[viewType];
    }

    public void SetPageNumberOnView(int value)
    {
        m_PageNum[viewType] = value;
    }

    public int GetPageNumberOnView()
    {
        return m_PageNum[viewType];
    }

    /// <summary>
    /// Moves the current page by one within 1 and the tab's max. At a bound it restores the bound
    /// and returns false without touching the text. For example, forward from page 3 of 3 tries 4,
    /// returns to 3 and reports false.
    /// </summary>
    public bool MovePageNumberOnView(bool toForward)
    {
        if (toForward)
        {
            m_PageNum[viewType]++;
            if (m_PageNum[viewType] > m_PageNumMax[viewType])
            {
                m_PageNum[viewType] = m_PageNumMax[viewType];
                return false;
            }
        }
        else
        {
            m_PageNum[viewType]--;
            if (m_PageNum[viewType] <= 0)
            {
                m_PageNum[viewType] = 1;
                return false;
            }
        }

        SetPageNumberText();
        return true;
    }

    /// <summary>
    /// タブ切替
    /// </summary>
    /// <param name="viewType"></param>
    public void SwitchPresentWindow(int viewType)
    {
        if (viewType < 0 || VIEWTYPE_MAX <= viewType)
        {
            return;
        }

        m_Window.alpha = 0.0f;
        m_Window.blocksRaycasts = false;
        historyButton.SetImageSprite(m_ReceiveHistoryImage[0]);
        historyButton.SetTextOutlineColor((NormalBlueButtonColor));

        if (viewType == VIEWTYPE_GETHISTORY)
        {
            historyButton.SetImageSprite(m_ReceiveHistoryImage[1]);
            historyButton.SetTextOutlineColor((NormalRedButtonColor));
            historyButton.SetTitle(text_mast_Proxy.Get_string("PRESENT_BOX_NOT_RECEIVE_HISTORY"));
        }
        else
        {
            historyButton.SetImageSprite(m_ReceiveHistoryImage[0]);
            historyButton.SetTextOutlineColor((NormalBlueButtonColor));
            historyButton.SetTitle(text_mast_Proxy.Get_string("PRESENT_BOX_RECEIVE_HISTORY"));
        }
        m_Window.alpha = 1;
        m_Window.blocksRaycasts = true;
        // The parameter hides the field of the same name, so the property is set through this.
        this.viewType = viewType;

        SetPageNumberOnView(1);
        SetPageNumberText();

        // ログ
        SA.m_HadoopLogManager.Add("PRESENT_BOX_VIEW", "view_id", viewType.ToString());
    }

    /// <summary>
    /// 全てのコンテンツを消去
    /// [function]ページを変更したとき
    /// </summary>
    /// <returns></returns>
    public IEnumerator CoDisableAllContents(Action onFinish = null)
    {
        //次のページへいくときに表示されてるプレゼント片付け
        //Operationを考慮すると最速で０パターン、最短で１０パターン（受取したプレゼントに）受取可能プレゼント全部含まれてたら受取出来ない)
        int oldContentIndex = 0; //古いページにあるコンテンツリスト
        while (oldContentIndex < m_ContentList.Count)
        {
            yield return new WaitForSeconds(0.05f);
            StartCoroutine(m_ContentList[oldContentIndex].SlideOut());
            oldContentIndex++;
        }

        oldContentIndex = 0;
        while (oldContentIndex < m_ContentList.Count)
        {
            if (m_ContentList[oldContentIndex].IsSlideOut())
            {
                oldContentIndex++;
            }
            yield return null;
        }

        if (onFinish != null)
        {
            onFinish();
        }
    }

    /// <summary>
    /// 受取済み表示をする
    /// </summary>
    /// <param name="isAllReceive">一括受け取りかどうか</param>
    /// <param name="onFinish">終わり次第実行するアクション</param>
    /// <returns></returns>
    public IEnumerator CoRemoveReceivedContent(bool isAllReceive, Action onFinish = null)
    {
        List<PresentVO> receivedPresents = new List<PresentVO>();
        for (int i = 0; i < presentList.presents.Count; i++)
        {
            for (int j = 0; j < success_present_id.Count; j++)
            {
                if (presentList.presents[i].present_id == success_present_id[j])
                {
                    receivedPresents.Add(presentList.presents[i]);
                }
            }
        }

        // With no matching present, onFinish still runs exactly once, so callers waiting on it
        // always continue.
        if (receivedPresents.Count <= 0)
        {
            if (onFinish != null)
            {
                onFinish();
            }
            yield break;
        }
        for (int i = 0; i < receivedPresents.Count; i++)
        {
            presentList.presents.Remove(receivedPresents[i]);
        }

        //受理しましたの演出は同時に行いたいからIEnumeratorかいで待機をさせていない（前はさせてたけど待機が無駄と言われた)
        RemoveItems(isAllReceive, onFinish);
        presentList.total_count = presentList.presents.Count;
        m_IsContentScrollKeep = true;
    }

    /// <summary>
    /// 受け取ったプレゼントコンテンツを消す
    /// </summary>
    /// <param name="onFinish">終わった時に実行する処理</param>
    private void RemoveItems(bool isAllReceive, Action onFinish = null)
    {
        bool isReceive = false;
        for (int contentIndex = 0; contentIndex < m_ContentList.Count; contentIndex++)
        {
            for (int receiveIndex = 0; receiveIndex < success_present_id.Count; receiveIndex++)
            {
                if (m_ContentList[contentIndex].presentId != success_present_id[receiveIndex])
                {
                    continue;
                }
                isReceive = true;
                var ctrl = m_ContentList[contentIndex];
                ctrl.ReceiveAnimation(isAllReceive,
                    () =>
                    {
                        ctrl.transform.SetAsLastSibling();
                        ctrl.canvas.alpha = 1.0f;
                        // Remove and then Add moves the row to the last index of the pool, in step
                        // with SetAsLastSibling above.
                        m_ContentList.Remove(ctrl);
                        m_ContentList.Add(ctrl);

                        if (onFinish != null)
                        {
                            onFinish();
                        }
                    });                
            }
        }
        if (!isReceive && onFinish != null)
        {
            onFinish();
        }
    }

    /// <summary>
    /// すべてが開いているか
    /// </summary>
    public bool IsAllContentOpen()
    {
        for (int i = 0; i < m_ContentList.Count; i++)
        {
            if (!m_ContentList[i].IsActive())
            {
                return false;
            }
        }

        return true;
    }    

    /// <summary>
    /// 選ばれた項目ボタンの拡縮を固定する
    /// </summary>
    public void SetSelectViewChangeButton(int viewType)
    {
        for (int i = 0; i < m_ViewChangeButtons.Length; i++)
        {
            if (i == viewType)
            {
                m_ViewChangeButtons[i].SetImageSprite(m_ViewChangeEnableSprites[i]);
                m_ViewChangeButtons[i].SetInteractiveNoChangeColor(false);
                m_ViewChangeButtons[i].SetTextOutlineColor(NormalRedButtonColor);
            }
            else if (i == 5)
            {//受取期限のボタン特殊処理
                m_ViewChangeButtons[i].SetImageSprite(m_ViewChangeDisableSprites[i]);
                m_ViewChangeButtons[i].SetTextOutlineColor((m_ExpireButton.Interactive) ? NormalBlueButtonColor : InvalidBlueButtonColor);
            }
            else
            {
                m_ViewChangeButtons[i].SetImageSprite(m_ViewChangeDisableSprites[i]);
                m_ViewChangeButtons[i].SetInteractiveNoChangeColor(true);
                m_ViewChangeButtons[i].SetTextOutlineColor(NormalBlueButtonColor);
            }
        }
    }

    /// <summary>
    /// 受取可能の昇順降順切替
    /// </summary>
    public void SwitchSortButtonImage()
    {
        m_IsAscendingOrder = !m_IsAscendingOrder;
        SVO.m_PresentBoxIsAscendingOrder = m_IsAscendingOrder;
        Sprite sprite = m_IsAscendingOrder ? m_SortSprite[(int)ButtonType.BUTTON_TYPE_ON] : m_SortSprite[(int)ButtonType.BUTTON_TYPE_OFF];
        m_SortButtonImage.sprite = sprite;
    }

    /// <summary>
    /// プレゼントボタンを押したとき
    /// </summary>
    /// <param name="presentId"></param>
    public void OnReceiveButtonCallback(long presentId)
    {
        m_ReceivePresentId = presentId;
        receivePresentCallback(presentId);
        m_SQ_PresentBoxCtrl.m_ClickLock = true;
        SA.m_HeaderCtrl.SetInteractiveHeaderButtons(false);
    }

    /// <summary>
    /// UIに表示しているビュータイプを取得
    /// </summary>
    /// <returns>表示形式のタイプ</returns>
    public int GetViewType() { return viewType; }

    /// <summary>
    /// 受け取り押したプレゼントのプレゼントID
    /// </summary>
    /// <returns>プレゼントID</returns>
    public List<long> GetReceivePresentIds()
    {
        List<long> idList = new List<long>();
        idList.Add(m_ReceivePresentId);
        return idList;
    }

    /// <summary>
    /// ページ内のプレゼントIDを取得
    /// </summary>
    /// <returns></returns>
    public List<long> GetPageItemIds()
    {
        PresentListVO viewItemList = CreatePageItemList();

        List<long> idList = new List<long>();
        for (int i = 0; i < viewItemList.presents.Count; i++)
        {
            idList.Add(viewItemList.presents[i].present_id);
        }

        return idList;
    }

    /// <summary>
    /// 全てのプレゼントIDを取得
    /// [function]一括受け取り用
    /// </summary>
    /// <returns></returns>
    public List<long> GetAllItemIds()
    {
        CreatePageItemList();
        PresentListVO presentListVO = new PresentListVO();
        //  コンテンツ表示を何ページとかのタイプごとにしてた時に各ページを合成して一つの受け取り可能リストを取得
        for (int i = 0; i < m_PageItemList.Count; i++)
        {
            presentListVO.presents.AddRange(m_PageItemList[i]);
        }


        List<long> idList = new List<long>();
        int count = Mathf.Min(presentListVO.presents.Count, PresentBoxProxy.RECEIVE_ALL_MAX_NUM);
        for (int i = 0; i < count; i++)
        {
            idList.Add(presentListVO.presents[i].present_id);
        }

        return idList;
    }

    /// <summary>
    /// Linear search of the receivable list only; history entries are never found. Returns null
    /// when no id matches.
    /// </summary>
    private PresentVO GetPresentVOFromID(long iID)
    {
        PresentListVO vo = presentList;

        for (int i = 0; i < vo.presents.Count; i++)
        {
            if (vo.presents[i].present_id != iID) continue;
            return vo.presents[i];
        }

        return null;
    }

    /// <summary>
    /// Returns the first reward of the matching present, or null when the id is not in the
    /// receivable list.
    /// </summary>
    public RewardBase GetRewardFromPresentID(long iID)
    {
        PresentVO vo = GetPresentVOFromID(iID);

        if (vo == null) return null;

        return vo.present[0];
    }

    /// <summary>
    /// Shows the current and max page for the live viewType, which must be between 0 and 5.
    /// </summary>
    private void SetPageNumberText()
    {
        m_PageNowNumberText.text = m_PageNum[viewType].ToString();
        m_PageMaxNumberText.text = m_PageNumMax[viewType].ToString();
    }

    /// <summary>
    /// 受取期限順描画切り替え
    /// </summary>
    public void SwitchExpireButton()
    {
        m_IsExpireOrder = !m_IsExpireOrder;
        SVO.m_PresentBoxIsExpireOrder = m_IsExpireOrder;

        //受取期限順ボタンを昇順降順にも反映させる
        Sprite sprite = m_IsExpireOrder ? m_ExpireSprite[(int)ButtonType.BUTTON_TYPE_ON] : m_ExpireSprite[(int)ButtonType.BUTTON_TYPE_OFF];
        m_ExpireButton.SetImageSprite(sprite);
        Color color = (Color)(m_IsExpireOrder ? NormalRedButtonColor : NormalBlueButtonColor);
        m_ExpireButton.SetTextOutlineColor(color);
    }

    /// <summary>
    /// スクロール長さの変更
    /// </summary>
    public void SwitchScrollViewSize()
    {
        if (m_ViewType == VIEWTYPE_GETHISTORY)
        {
            m_ScrollView.offsetMax = new Vector2(m_ScrollView.offsetMax.x, m_ScrollDisplaceY);
        }
        else
        {
            m_ScrollView.offsetMax = new Vector2(m_ScrollView.offsetMax.x, m_DefaultScrollSizeY);
        }
    }

    /// <summary>
    /// スクロール位置の初期化
    /// </summary>
    public void SetDefaultNormalizedPosition()
    {
        //表示タブ切り替え場合のスクロールリセット対象(数量的な問題でスクロールするページに限る)
        if (m_IsContentScrollKeep)
        {
            m_IsContentScrollKeep = false;
            return;
        }
        m_ScrollRect.verticalNormalizedPosition = 1.0f;
    }



    /// <summary>
    /// Writes the number of presents still receivable back to the saved user data, so the count
    /// outlives this screen.
    /// </summary>
    private void OnDestroy()
    {
        SVO.user_data.present_cnt = m_PresentList.presents.Count;
        m_PresentContentPrefab = null;
    }

    /// <summary>
    /// Each frame, it fires each pending open or close trigger only once its animator rests in the
    /// opposite loop state, so a request can wait several frames. The page-number panel fires
    /// without a check. A pending rebuild resets the scroll, snapshots the view type and starts
    /// UpdateItemInfo; a request made while a rebuild is running starts another one. Finally it
    /// fades the scrollbar.
    /// </summary>
    private void Update()
    {
        if (m_OpenRq && IsClose())
        {
            Open();
            m_OpenRq = false;
        }

        if (m_CloseRq && IsOpen())
        {
            Close();
            m_CloseRq = false;
        }

        if (m_LeftHistoryOpenRq && IsLeftHistoryClose())
        {
            LeftHistoryOpen();
            m_LeftHistoryOpenRq = false;
        }

        if (m_LeftHistoryCloseRq && IsLeftHistoryOpen())
        {
            LeftHistoryClose();
            m_LeftHistoryCloseRq = false;
        }

        if (m_LeftOpenRq && IsLeftClose())
        {
            LeftOpen();
            m_LeftOpenRq = false;
        }

        if (m_LeftCloseRq && IsLeftOpen())
        {
            LeftClose();
            m_LeftCloseRq = false;
        }

        if (m_LeftTotalCountOpenRq && IsLeftTotalCountClose())
        {
            LeftTotalCountOpen();
            m_LeftTotalCountOpenRq = false;
        }

        if (m_LeftTotalCountCloseRq && IsLeftTotalCountOpen())
        {
            LeftTotalCountClose();
            m_LeftTotalCountCloseRq = false;
        }

        if (m_RightUIOpenRq && IsRightUIClose())
        {
            RightUIOpen();
            m_RightUIOpenRq = false;
        }

        if (m_RightUICloseRq && IsRightUIOpen())
        {
            RightUIClose();
            m_RightUICloseRq = false;
        }

        if (m_RightPageNumOpenRq)
        {
            RightPageNumUIOpen();
            m_RightPageNumOpenRq = false;
        }

        if (m_UpdateRq)
        {
            // Scroll reset and the view-type snapshot happen before the coroutine starts, because
            // UpdateItemInfo reads m_ContentCreatedViewType from its first step.
            SetDefaultNormalizedPosition();
            SetContentsParameter();
            StartCoroutine(UpdateItemInfo());
            m_UpdateRq = false;
        }

        //スクロールバーフェードイン・アウトの更新処理
        if (m_ScrollbarFadeInRequest)
        {
            // Returning here ends Update early, which works only because the fade is the last
            // step.
            if (m_ScrollbarCanvasGroup.alpha >= 1.0f) return;
            m_ScrollbarCanvasGroup.alpha += m_ScrollbarFadeSpeed;
        }
        if (!m_ScrollbarFadeInRequest)
        {
            if (m_ScrollbarCanvasGroup.alpha <= 0f) return;
            m_ScrollbarCanvasGroup.alpha -= m_ScrollbarFadeSpeed;
        }
    }

    #region AnimationRq

    /// <summary>
    /// Each ...Rq method raises its own flag and clears the opposite one, so only the latest of an
    /// open and a close request survives until Update acts.
    /// </summary>
    public void OpenRq()
    {
        m_OpenRq = true;
        m_CloseRq = false;
    }

    /// <summary>
    /// False during any transition on layer 0; true only when the current state is OpenLoop. Update
    /// uses this as the gate for the Close trigger.
    /// </summary>
    public bool IsOpen()
    {
        if (m_Animator.IsInTransition(0))
        {
            return false;
        }

        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop"))
        {
            return true;
        }

        return false;
    }

    public void Open()
    {
        m_Animator.SetTrigger("Open");
    }

    public void CloseRq()
    {
        m_OpenRq = false;
        m_CloseRq = true;
    }

    /// <summary>
    /// Mirrors IsOpen with CloseLoop and gates the Open trigger, so Open is sent only from a fully
    /// closed state.
    /// </summary>
    public bool IsClose()
    {
        if (m_Animator.IsInTransition(0))
        {
            return false;
        }

        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop"))
        {
            return true;
        }

        return false;
    }

    public void Close()
    {
        m_Animator.SetTrigger("Close");
    }

    public void LeftHistoryOpenRq()
    {
        m_LeftHistoryOpenRq = true;
        m_LeftHistoryCloseRq = false;
    }

    /// <summary>
    /// The left and right panels use FrameInLoop as their open state and FrameOutLoop as their
    /// closed state, on layer 0.
    /// </summary>
    public bool IsLeftHistoryOpen()
    {
        if (m_LeftHistoryUIAnim.IsInTransition(0))
        {
            return false;
        }

        if (m_LeftHistoryUIAnim.GetCurrentAnimatorStateInfo(0).IsName("FrameInLoop"))
        {
            return true;
        }
        
        return false;
    }

    private void LeftHistoryOpen()
    {
        m_LeftHistoryUIAnim.SetTrigger("FrameIn");
    }

    public void LeftHistoryCloseRq()
    {
        m_LeftHistoryOpenRq = false;
        m_LeftHistoryCloseRq = true;
    }

    /// <summary>
    /// Gates LeftHistoryOpen: the FrameIn trigger is sent only once the panel rests in
    /// FrameOutLoop.
    /// </summary>
    public bool IsLeftHistoryClose()
    {
        if (m_LeftHistoryUIAnim.IsInTransition(0))
        {
            return false;
        }

        if (m_LeftHistoryUIAnim.GetCurrentAnimatorStateInfo(0).IsName("FrameOutLoop"))
        {
            return true;
        }

        return false;
    }

    private void LeftHistoryClose()
    {
        m_LeftHistoryUIAnim.SetTrigger("FrameOut");
    }

    public void LeftOpenRq()
    {
        m_LeftOpenRq = true;
        m_LeftCloseRq = false;
    }

    public bool IsLeftOpen()
    {
        if (m_LeftUIAnim.IsInTransition(0))
        {
            return false;
        }

        if (m_LeftUIAnim.GetCurrentAnimatorStateInfo(0).IsName("FrameInLoop"))
        {
            return true;
        }

        return false;
    }

    private void LeftOpen()
    {
        m_LeftUIAnim.SetTrigger("FrameIn");
    }

    public void LeftCloseRq()
    {
        m_LeftOpenRq = false;
        m_LeftCloseRq = true;
    }

    /// <summary>
    /// Gates LeftOpen on the view-change button panel resting in FrameOutLoop.
    /// </summary>
    public bool IsLeftClose()
    {
        if (m_LeftUIAnim.IsInTransition(0))
        {
            return false;
        }

        if (m_LeftUIAnim.GetCurrentAnimatorStateInfo(0).IsName("FrameOutLoop"))
        {
            return true;
        }

        return false;
    }

    private void LeftClose()
    {
        m_LeftUIAnim.SetTrigger("FrameOut");
    }

    public void LeftTotalCountOpenRq()
    {
        m_LeftTotalCountOpenRq = true;
        m_LeftTotalCountCloseRq = false;
    }

    public bool IsLeftTotalCountOpen()
    {
        if (m_LeftTotalCountUIAnim.IsInTransition(0))
        {
            return false;
        }

        if (m_LeftTotalCountUIAnim.GetCurrentAnimatorStateInfo(0).IsName("FrameInLoop"))
        {
            return true;
        }

        return false;
    }

    private void LeftTotalCountOpen()
    {
        m_LeftTotalCountUIAnim.SetTrigger("FrameIn");
    }

    public void LeftTotalCountCloseRq()
    {
        m_LeftTotalCountOpenRq = false;
        m_LeftTotalCountCloseRq = true;
    }

    /// <summary>
    /// Gates LeftTotalCountOpen on the total-count panel resting in FrameOutLoop.
    /// </summary>
    public bool IsLeftTotalCountClose()
    {
        if (m_LeftTotalCountUIAnim.IsInTransition(0))
        {
            return false;
        }

        if (m_LeftTotalCountUIAnim.GetCurrentAnimatorStateInfo(0).IsName("FrameOutLoop"))
        {
            return true;
        }

        return false;
    }

    private void LeftTotalCountClose()
    {
        m_LeftTotalCountUIAnim.SetTrigger("FrameOut");
    }

    public void RightUIOpenRq()
    {
        m_RightUIOpenRq = true;
        m_RightUICloseRq = false;
    }

    public bool IsRightUIOpen()
    {
        if (m_RightUIAnim.IsInTransition(0))
        {
            return false;
        }

        if (m_RightUIAnim.GetCurrentAnimatorStateInfo(0).IsName("FrameInLoop"))
        {
            return true;
        }

        return false;
    }

    private void RightUIOpen()
    {
        m_RightUIAnim.SetTrigger("FrameIn");
    }

    public void RightUICloseRq()
    {
        m_RightUIOpenRq = false;
        m_RightUICloseRq = true;
    }

    /// <summary>
    /// Gates RightUIOpen on the right panel resting in FrameOutLoop.
    /// </summary>
    public bool IsRightUIClose()
    {
        if (m_RightUIAnim.IsInTransition(0))
        {
            return false;
        }

        if (m_RightUIAnim.GetCurrentAnimatorStateInfo(0).IsName("FrameOutLoop"))
        {
            return true;
        }

        return false;
    }

    private void RightUIClose()
    {
        m_RightUIAnim.SetTrigger("FrameOut");
    }

    /// <summary>
    /// Has no close counterpart, and Update sends FrameIn on the next frame without checking the
    /// animator's state.
    /// </summary>
    public void RightPageNumUIOpenRq()
    {
        m_RightPageNumOpenRq = true;
    }

    /// <summary>
    /// Same steady-state check as the other panels. Update does not consult it before sending
    /// FrameIn to the page-number panel.
    /// </summary>
    public bool IsRightPageNumUIOpen()
    {
        if (m_RightPageNumUIAnim.IsInTransition(0))
        {
            return false;
        }

        if (m_RightPageNumUIAnim.GetCurrentAnimatorStateInfo(0).IsName("FrameInLoop"))
        {
            return true;
        }

        return false;
    }

    private void RightPageNumUIOpen()
    {
        m_RightPageNumUIAnim.SetTrigger("FrameIn");
    }
    #endregion AnimationRq
}
