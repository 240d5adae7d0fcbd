/*
 * Drives a recycled, scrollable quest list whose rows, headers and open/close animations depend on
 * the chapter category and the quest list data. Init must run once before UpdateList, because
 * UpdateList resizes the scroll rect through the RectTransform that Init caches. UpdateList stores
 * the chapter state, lays out the headers and builds m_QuestList. The infinite scroll then pulls
 * each row through OnUpdateItem. Open and close requests only set flags. Update carries each one
 * out once the Animator has settled in the matching loop state, and the slide helpers animate the
 * rows that are active at that moment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS1591
public class QuestListCtrl : MonoBehaviour, IInfiniteScrollSetup {
    [SerializeField]
    private Animator m_Animator;
    [SerializeField]
    private InfiniteScroll m_InfiniteScroll;
    [SerializeField]
    private CustomScrollRect m_ScrollRect;
    [SerializeField]
    private GameObject m_ListObject;
    [SerializeField]
    private GameObject m_Nothing;
    [SerializeField]
    private QuestSwitchDifficultyButtonCtrl m_SwitchDifficultyButtonCtrl;
    [SerializeField]
    private QuestListHeaderCtrl m_ListHeaderCtrl;
    [SerializeField]
    private QuestListEventHeaderCtrl m_ListEventHeaderCtrl;
    /// <summary>
    /// Replaced on every UpdateList call and may become null if the caller passes null; IsEvent and
    /// the layout code check for that.
    /// </summary>
    private QuestListVO m_QuestListVO = new QuestListVO();
    /// <summary>
    /// The four request flags are set by the *Rq methods and consumed by Update, so a request waits
    /// until the animator reaches the state it needs.
    /// </summary>
    private bool m_OpenRq = false;
    private bool m_CloseRq = false;
    private bool m_RightOpenRq;
    private bool m_RightCloseRq;
    public Action<QuestVO> m_OnStartButtonClickCallback;
    private RectTransform m_ScrollRectTransform;
    /// <summary>
    /// Bottom inset for the scroll rect, applied only for event type "E1" lists that are not boss
    /// lists.
    /// </summary>
    private float m_BottomOffsetY;
    private List<SlideContentCtrl> m_SlideContents = new List<SlideContentCtrl>();
    private List<QuestVO> m_QuestList = new List<QuestVO>();
    /// <summary>
    /// Guards Init so the infinite scroll is set up only once per instance.
    /// </summary>
    private bool m_IsCreateList;
    private bool m_IsBossQuestList;
    /// <summary>
    /// Overwritten inside UpdateList when a boss list is built, so the passed id can be replaced by
    /// the first free quest of a key.
    /// </summary>
    private string m_SelectBossQuestId;
    private bool m_NeedsDifficultyView;
    private int m_ChapterCategoryId;
    private string m_ChapterType;
    private Action<QuestVO> m_CallbackQuestInfoButtonClick;
    public bool IsBossQuestList { get { return m_IsBossQuestList; } }
    private BaseDebug m_BaseDebug = new BaseDebug();
    private void OnDestroy() {
        m_QuestList.Clear();
        m_SlideContents.Clear();
    }
    /// <summary>
    /// Each branch fires only when the animator is idle in the opposite state. For example, after
    /// OpenRq the frame-in trigger is sent on the first frame where IsClose sees "FrameOutLoop"
    /// with no transition running. Until then the flag stays set.
    /// </summary>
    private void Update() {
        if (m_OpenRq && IsClose()) {
            Open();
            m_OpenRq = false;
        }
        if (m_CloseRq && IsOpen()) {
            Close();
            m_CloseRq = false;
        }
        if(m_RightCloseRq && IsOpen()) {
            m_RightCloseRq = false;
            RightClose();
        }
        if(m_RightOpenRq && IsRightClose()) {
            m_RightOpenRq = false;
            RightOpen();
        }
    }
    /// <summary>
    /// The viewport bottom offset is stored here and used later by SetScrollViewWithEvent.
    /// </summary>
    public void Init(float viewportBottomOffset = 0) {
        if(m_IsCreateList) {
            return;
        }
        m_InfiniteScroll.InitForLimited(this, m_ScrollRect, 0);
        m_IsCreateList = true;
        m_ScrollRectTransform = m_ScrollRect.GetComponent<RectTransform>();
        this.m_BottomOffsetY = viewportBottomOffset;
        this.m_SwitchDifficultyButtonCtrl.Init();
        this.m_ListEventHeaderCtrl.Init();
    }
    public void SetSwitchDifficultyButtonCallback(Action callback) {
        m_SwitchDifficultyButtonCtrl.SetDifficultyButtonCallback(callback);
    }
    public bool IsNormal() {
        return m_ChapterType == "N";
    }
    public bool IsEvent() {
        if(m_QuestListVO == null) {
            return false;
        }
        return m_QuestListVO.IsEvent();
    }
    /// <summary>
    /// Example: for the EVENT category with event_type "E1" and a boss list, this returns false,
    /// and with "E2" it returns true. Any other event type, or any category other than NORMAL and
    /// EVENT, returns false.
    /// </summary>
    public bool IsExistDifficulty() {
        //ノーマルクエストは常に難易度は存在するのでtrue.
        if(m_ChapterCategoryId == (int)NormalQuestData.ChapterCategoty.NORMAL) {
            return true;
        }
        if(m_ChapterCategoryId == (int)NormalQuestData.ChapterCategoty.SPECIAL) {
            return false;
        }
        if(m_ChapterCategoryId == (int)NormalQuestData.ChapterCategoty.EVENT) {
            if(m_QuestListVO == null) {
                return false;
            }
            if(m_QuestListVO.event_type == "E2") {
                return true;
            }
            else if(m_QuestListVO.event_type == "E1") {
                if(m_IsBossQuestList) {
                    return false;
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only one of the three calls acts, the one whose category matches m_ChapterCategoryId. Each
    /// one sets the scroll rect's top offset and which headers are visible.
    /// </summary>
    public void SetDifficultyButtons() {
        this.SetScrollViewWithNormal();
        this.SetScrollViewWithSpecial();
        this.SetScrollViewWithEvent();
    }
    private void SetScrollViewWithNormal() {
        if(this.m_ChapterCategoryId != (int)NormalQuestData.ChapterCategoty.NORMAL) {
            return;
        }
        Vector2 maxAnchor = this.m_ScrollRectTransform.offsetMax;
        // offsetMax.y moves the top edge of the scroll rect relative to its anchor, so the list
        // starts below the difficulty buttons.
        maxAnchor.y = this.m_SwitchDifficultyButtonCtrl.GetUIHeight();
        Vector2 minAnchor = this.m_ScrollRectTransform.offsetMin;
        minAnchor.y = 0.0f;
        this.m_ScrollRectTransform.offsetMax = maxAnchor;
        this.m_ScrollRectTransform.offsetMin = minAnchor;
        this.m_ListEventHeaderCtrl.SetActive(false);
        this.m_SwitchDifficultyButtonCtrl.SetActive(true);
        this.m_ListHeaderCtrl.SetActive(true);
    }
    private void SetScrollViewWithSpecial() {
        if(this.m_ChapterCategoryId != (int)NormalQuestData.ChapterCategoty.SPECIAL) {
            return;
        }
        Vector2 maxAnchor = this.m_ScrollRectTransform.offsetMax;
        // QuestListHeaderCtrl returns the constant -82, so the top edge sits 82 units below its
        // anchor.
        maxAnchor.y = this.m_ListHeaderCtrl.GetUIHeight();
        Vector2 minAnchor = this.m_ScrollRectTransform.offsetMin;
        minAnchor.y = 0.0f;
        this.m_ScrollRectTransform.offsetMax = maxAnchor;
        this.m_ScrollRectTransform.offsetMin = minAnchor;
        this.m_ListEventHeaderCtrl.SetActive(false);
        this.m_SwitchDifficultyButtonCtrl.SetActive(false);
        this.m_ListHeaderCtrl.SetActive(true);
    }
    private void SetScrollViewWithEvent() {
        if(this.m_ChapterCategoryId != (int)NormalQuestData.ChapterCategoty.EVENT) {
            return;
        }
        Vector2 maxAnchor = this.m_ScrollRectTransform.offsetMax;
        Vector2 minAnchor = this.m_ScrollRectTransform.offsetMin;

        // The difficulty buttons show for "E2", and for "E1" when this is not a boss list. The
        // event header shows only for "C". When neither applies, the top offset becomes 0.
        bool isActiveDifficultyButton = false;
        if(this.m_QuestListVO != null) {
            if(this.m_QuestListVO.event_type == "E1" && !this.m_IsBossQuestList) {
                isActiveDifficultyButton = true;
            }
            if(this.m_QuestListVO.event_type == "E2") {
                isActiveDifficultyButton = true;
            }
        }
        bool isActiveEventHeader = (this.m_QuestListVO != null && this.m_QuestListVO.event_type == "C");

        if(isActiveDifficultyButton) {
            maxAnchor.y = this.m_SwitchDifficultyButtonCtrl.GetUIHeight();
        }
        else if(isActiveEventHeader) {
            maxAnchor.y = this.m_ListEventHeaderCtrl.GetUIHeight();
        }
        else {
            maxAnchor.y = 0.0f;
        }
        if(this.m_QuestListVO != null && this.m_QuestListVO.event_type == "E1" && !this.m_IsBossQuestList) {
            minAnchor.y = this.m_BottomOffsetY;
        }
        else {
            minAnchor.y = 0;
        }
        this.m_ScrollRectTransform.offsetMax = maxAnchor;
        this.m_ScrollRectTransform.offsetMin = minAnchor;
        this.m_ListEventHeaderCtrl.SetActive(isActiveEventHeader);
        this.m_SwitchDifficultyButtonCtrl.SetActive(isActiveDifficultyButton);
        // The chapter header follows the difficulty-button flag, not the event-header flag.
        this.m_ListHeaderCtrl.SetActive(isActiveDifficultyButton);
    }
    public void ResetHeaderParent() {
        this.m_SwitchDifficultyButtonCtrl.SetParent(this.m_ListObject.transform);
        this.m_ListHeaderCtrl.SetParent(this.m_ListObject.transform);
        this.m_ListEventHeaderCtrl.SetParent(this.m_ListObject.transform);
    }
    /// <summary>
    /// a_Dificality selects the dictionary key in quest and free_quest when a difficulty view
    /// applies. The header and the buttons are set up before the null check, so a null list still
    /// updates them and then shows the empty view.
    /// </summary>
    public void UpdateList(QuestListVO a_QuestListVO, int a_ChapterCategoryId,
                           string a_ChapterType, int a_Dificality, Action<QuestVO> a_QuestInfoButtonClickCallback,
                           bool a_IsBossQuestList = false, string a_SelectBossQuestId = "") {
        this.m_ChapterCategoryId = a_ChapterCategoryId;
        this.m_ChapterType = a_ChapterType;
        this.m_CallbackQuestInfoButtonClick = a_QuestInfoButtonClickCallback;
        this.m_QuestListVO = a_QuestListVO;
        this.m_IsBossQuestList = a_IsBossQuestList;
        this.m_SelectBossQuestId = a_SelectBossQuestId;

        this.m_NeedsDifficultyView = this.IsExistDifficulty();
        // クエストヘッダーにチャプター情報のセット
        this.m_ListHeaderCtrl.Init(this.m_ChapterCategoryId, a_QuestListVO);
        //難易度ボタンを動かす
        this.SetDifficultyButtons();
        //DifficalyButton切り替え.
        this.SwitchDifficultyView(a_Dificality);

        if(m_QuestListVO == null) {
            this.m_BaseDebug.LogWarning("m_QuestListVO is NULL. ( QuestListCtrl -> UpdateList )");
            this.SetNonQuestView();
            return;
        }

        bool isExistQuest = false;
        // A list counts as non-empty if the selected difficulty has entries in either dictionary,
        // or if m_QuestCount is nonzero at all.
        if (m_NeedsDifficultyView && a_QuestListVO.quest.ContainsKey(a_Dificality)) {
            isExistQuest = true;
        }
        if (m_NeedsDifficultyView && a_QuestListVO.free_quest.ContainsKey(a_Dificality)) {
            isExistQuest = true;
        }
        if (a_QuestListVO.m_QuestCount != 0) {
            isExistQuest = true;
        }
        if (!isExistQuest) {
            SetNonQuestView();
            return;
        }
        // クエスト一覧の表示設定
        m_ScrollRect.gameObject.SetActive(true);
        m_Nothing.SetActive(false);

        if(m_NeedsDifficultyView){
            if(this.m_QuestList != null) {
                this.m_QuestList.Clear();
                //難易度ごとに探して表示.
                if (a_QuestListVO.quest.ContainsKey(a_Dificality)) {
                    // The list is copied, so the sort below does not reorder the list held in the
                    // dictionary. If the key is missing, the list stays empty.
                    this.m_QuestList = new List<QuestVO>(a_QuestListVO.quest[a_Dificality]);
                }
            }
            // Sorted by quest_no, descending. For example, 1, 3, 2 becomes 3, 2, 1.
            this.m_QuestList.Sort((QuestVO a,QuestVO b) => {
                return b.quest_no - a.quest_no;
            });
        }
        else {
            if(this.m_QuestList != null) {
                this.m_QuestList.Clear();
                this.m_QuestList = new List<QuestVO>();
            }
            // Without a difficulty view, quests from every difficulty key are merged and then
            // ordered from the highest difficulty to the lowest.
            foreach (int key in a_QuestListVO.quest.Keys) {
                    for( int i = 0 ; i<a_QuestListVO.quest[key].Count ; i++ ){
                    this.m_QuestList.Add( a_QuestListVO.quest[key][i] );
                }
            }
            this.m_QuestList.Sort((QuestVO a,QuestVO b) => {
                return b.difficulty - a.difficulty;
            });
        }

        // Free quests are appended after the sort, so they always follow the regular quests.
        if(m_NeedsDifficultyView){
            //出現させる自由枠クエスト.
            if(a_QuestListVO.free_quest.ContainsKey(a_Dificality)) {
                for(int i=0 ; i<a_QuestListVO.free_quest[a_Dificality].Count ; i++){
                    this.m_QuestList.Add(a_QuestListVO.free_quest[a_Dificality][i]);
                }
            }
        }
        else {
            bool isFind = false;
            foreach (int key in a_QuestListVO.free_quest.Keys) {
                for(int i=0 ; i<a_QuestListVO.free_quest[key].Count ; i++){
                    // For boss lists, the first free quest of each key becomes the selected id,
                    // and only entries with that id are added. For "E1", the scan stops at the
                    // first added entry with clear_cnt <= 0. For example, if key 1 gives A with
                    // clear_cnt 1 and key 2 gives B with clear_cnt 0, the list ends as [A, B] and
                    // is then sorted by difficulty.
                    if(i == 0 && m_IsBossQuestList) {
                        m_SelectBossQuestId = a_QuestListVO.free_quest[key][i].quest_id;
                    }
                    if(m_IsBossQuestList && a_QuestListVO.free_quest[key][i].quest_id != m_SelectBossQuestId) {
                        continue;
                    }
                    this.m_QuestList.Add(a_QuestListVO.free_quest[key][i]);
                    if("E1" == a_QuestListVO.event_type &&
                        m_IsBossQuestList && a_QuestListVO.free_quest[key][i].clear_cnt <= 0) {
                        isFind = true;
                        break;
                    }
                }
                if(isFind) {
                    break;
                }
            }
            if("E1" == a_QuestListVO.event_type && m_IsBossQuestList) {
                this.m_QuestList.Sort((QuestVO a,QuestVO b) => {
                    return b.difficulty - a.difficulty;
                });
            }
        }
        // Passes the final row count to the scroll, which fills each visible row through
        // OnUpdateItem.
        this.m_InfiniteScroll.UpdateList(this, this.m_ScrollRect.content, m_QuestList.Count, true);
    }

    /// <summary>
    /// Hides the scroll rect, which also makes SetSlideContents collect no rows.
    /// </summary>
    private void SetNonQuestView() {
        // クエスト一覧の表示設定
        this.m_ScrollRect.gameObject.SetActive(false);
        this.m_Nothing.SetActive(true);
    }

    public void SwitchDifficultyView(int difficulty)
    {
        this.m_SwitchDifficultyButtonCtrl.SwitchDifficultyButton(difficulty);
    }

    /// <summary>
    /// Registers OnUpdateItem on the scroll's update event, so each reused row object is refilled
    /// when it is assigned an index.
    /// </summary>
    public void OnPostSetupItems()
    {
        this.m_InfiniteScroll.onUpdateItem.AddListener(this.OnUpdateItem);
    }

    public void OnUpdateItem(int itemIndex, GameObject obj)
    {
        if(this.m_QuestList == null) return;
        if(this.m_QuestList.Count == 0) return;

        QuestLineCtrl questLineCtrl = obj.GetComponent<QuestLineCtrl>();
        // Indexes outside the list can reach here. Such rows are hidden, and their slide is forced
        // to finish so IsCompleteSlide does not wait on them.
        if (itemIndex < 0 || itemIndex >= m_QuestList.Count) {
            questLineCtrl.GetSlideContent().SetForceFinish();
            obj.SetActive(false);
            return;
        }

        obj.SetActive(true);
        QuestVO questVO = this.m_QuestList[itemIndex];
        // The row also gets the end time of the event chapter that owns the quest, or 0 if no
        // event chapter has it.
        questLineCtrl.Set(questVO, this.m_QuestListVO,this.GetLimitTime(questVO.chapter_id), this.m_CallbackQuestInfoButtonClick);
        questLineCtrl.SetOnStartButtonClickCallback(OnStartButtonClickCallback);
    }

    public void OpenRq() {
        this.m_OpenRq = true;
        this.m_CloseRq = false;

        // Opening re-parents the headers under m_ListObject, while RightOpenRq moves them under
        // this object. The slide targets are gathered now, before Update triggers the animation.
        this.m_SwitchDifficultyButtonCtrl.SetParent(this.m_ListObject.transform);
        this.m_ListHeaderCtrl.SetParent(this.m_ListObject.transform);

        this.SlideInSetUp();
    }

    public void RightOpenRq() {
        m_RightOpenRq = true;
        m_RightCloseRq = false;

        this.m_SwitchDifficultyButtonCtrl.SetParent(this.transform);
        this.m_ListHeaderCtrl.SetParent(this.transform);

        this.SlideInSetUp();
    }
    public void Open() {
        m_Animator.SetTrigger("FrameIn");
        StartSlide();
    }

    public void RightOpen() {
        m_Animator.SetTrigger("RightIn");
        StartSlide();
    }

    /// <summary>
    /// Reports open only when layer 0 is not mid-transition and is playing "FrameInLoop".
    /// RightCloseRq also waits on this state.
    /// </summary>
    public bool IsOpen() {
        // 遷移中は無効
        if (m_Animator.IsInTransition(0)) return false;
        // ループ再生に入るまで無効
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("FrameInLoop")) return true;
        return false;
    }

    public void CloseRq() {
        this.m_ScrollRect.StopMovement();
        this.m_OpenRq = false;
        this.m_CloseRq = true;

        this.m_SwitchDifficultyButtonCtrl.SetParent(this.m_ListObject.transform);
        this.m_ListHeaderCtrl.SetParent(this.m_ListObject.transform);
        this.m_ListEventHeaderCtrl.SetParent(this.m_ListObject.transform);

        this.SlideOutSetUp();
    }

    /// <summary>
    /// Unlike CloseRq, this does not prepare slide-out values, and RightClose starts no slide.
    /// </summary>
    public void RightCloseRq() {
        this.m_ScrollRect.StopMovement();

        this.m_SwitchDifficultyButtonCtrl.SetParent(this.transform);
        this.m_ListHeaderCtrl.SetParent(this.transform);
        this.m_ListEventHeaderCtrl.SetParent(this.transform);
        this.m_RightCloseRq = true;
        this.m_RightOpenRq = false;
    }

    public bool IsClose() {
        // 遷移中は無効
        if (m_Animator.IsInTransition(0)) return false;
        // ループ再生に入るまで無効
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("FrameOutLoop")) return true;
        return false;
    }

    public bool IsRightClose() {
        // 遷移中は無効
        if(m_Animator.IsInTransition(0)) return false;
        //ループ再生に入るまで無効
        if(m_Animator.GetCurrentAnimatorStateInfo(0).IsName("RightFrameOutLoop")) return true;
        return false;
    }
    public void Close() {
        m_Animator.SetTrigger("FrameOut");
        StartSlide();
    }

    public void RightClose() {
        m_Animator.SetTrigger("RightOut");
    }

    /// <summary>
    /// SetOnStartButtonClickCallback must be called first. If no delegate is set, Invoke throws
    /// NullReferenceException.
    /// </summary>
    public void OnStartButtonClickCallback(int a_Index,QuestVO a_QuestVO)
    {
        this.m_OnStartButtonClickCallback.Invoke(a_QuestVO);
    }
    public void SetOnStartButtonClickCallback(Action<QuestVO> a_OnStartButtonClickCallback)
    {
        this.m_OnStartButtonClickCallback = a_OnStartButtonClickCallback;
    }

    /// <summary>
    /// Searches SVO.event_chapters in order and returns to_time from the first chapter list whose
    /// id matches. It returns 0 when none matches.
    /// </summary>
    public long GetLimitTime(string a_ChapterID)
    {
        for (int i = 0; i < SVO.event_chapters.Count; i++)
        {
            QuestListVO l_QuestListVO = SVO.event_chapters[i].GetQuestListVOByChapterId(a_ChapterID);
            if (l_QuestListVO != null)
            {
                return l_QuestListVO.to_time;
            }
        }
        return 0;
    }
#region Slide用.
    /// <summary>
    /// スライド演出が完了していればTRUE
    /// </summary>
    public bool IsCompleteSlide() {
        // An empty list counts as complete.
        for (int i = 0; i < m_SlideContents.Count; i++) {
            if (!m_SlideContents[i].IsFInish()) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Rebuilt on every open and close request, from the scroll items that are active at that
    /// moment and in item order. It stays empty while the empty-quest view is shown.
    /// </summary>
    private void SetSlideContents() {
        if(this.m_SlideContents != null) {
            this.m_SlideContents.Clear();
        }
        if (!m_ScrollRect.gameObject.activeSelf) {
            return;
        }
        for (int i = 0; i < m_InfiniteScroll.m_ItemList.Count; i++) {
            if (m_InfiniteScroll.m_ItemList[i].gameObject.activeSelf) {
                QuestLineCtrl info = m_InfiniteScroll.m_ItemList[i].GetComponent<QuestLineCtrl>();
                if (m_InfiniteScroll.m_ItemList[i].gameObject.activeSelf) {
                    m_SlideContents.Add(info.GetSlideContent());
                }
            }
        }
    }

    /// <summary>
    /// スライドを開始させる.
    /// </summary>
    public void StartSlide() {
        for (int i = 0; i < m_SlideContents.Count; i++) {
            m_SlideContents[i].OnStartSlide();
        }
    }

    public void SetTime(float iTime) {
        for (int i = 0; i < m_SlideContents.Count; i++) {
            m_SlideContents[i].SetTime(iTime);
        }
    }

    /// <summary>
    /// スライドする値をセットする.
    /// </summary>
    private void SlideInSetUp() {
        SetSlideContents();
        for (int i = 0; i < m_SlideContents.Count; i++) {
            // Each slide gets its position in the collected order.
            m_SlideContents[i].SlideInSetUp(i);
        }
    }
    private void SlideOutSetUp() {
        SetSlideContents();
        for (int i = 0; i < m_SlideContents.Count; i++) {
            m_SlideContents[i].SlideOutSetUp(i);
        }
    }
#endregion
}
#pragma warning restore CS1591
