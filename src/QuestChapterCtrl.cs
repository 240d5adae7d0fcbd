/*
 * Renders one chapter row of the quest list in one of three layouts: an event row with a live
 * countdown, a special row, or a normal numbered row. The layout is chosen from the list mode and
 * the quest list data. SetVO stores the index and data that the click callback reads at tap time,
 * then SetDisplay fills in the texts, flags and background. While the countdown is visible, Update
 * refreshes it once per minute of elapsed time.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestChapterCtrl : MonoBehaviour
{
    public enum enMode { normal, special, selectedEvent }

    [SerializeField]
    private Sprite m_SpriteNormal;
    [SerializeField]
    private Sprite m_SpriteSpecial;
    [SerializeField]
    private Image m_ImageBackGround;
    [SerializeField]
    private Sprite m_NonSprite;
    [SerializeField]
    private Text m_MissionAchievementText;
    [SerializeField]
    private Text m_TalkNumberText;
    [SerializeField]
    private Text m_ChapterDescText;
    [SerializeField]
    private Text m_ChapterNumberText;
    [SerializeField]
    private Transform m_ChapterPrefix;
    [SerializeField]
    private Text m_ChapterTitleText;
    [SerializeField]
    private ButtonCtrl m_ButtonCtrl;
    [SerializeField]
    private GameObject m_NewFlag;
    [SerializeField]
    private GameObject m_ClearFlag;
    [SerializeField]
    private SlideContentCtrl m_SlideCtrl;
    [SerializeField]
    private GameObject[] m_ItemsToHideOnEventMission;
    [SerializeField]
    private GameObject m_TimeLimit;
    [SerializeField]
    private Text m_TimeLimitValue;


    /// <summary>
    /// Countdown state: the end time taken from to_time, the seconds since the last refresh, and
    /// the number of minutes refreshed so far.
    /// </summary>
    private long m_HeldLimitTime;
    private float m_ElapseTime = 0;
    private int m_UpdateMinutes = 0;
    private int m_Index;
    private QuestListVO m_QuestListVO;

    public void SetVO(int a_Index, QuestListVO a_QuestListVO, int a_ListMode, Sprite sprite = null)
    {
        m_Index = a_Index;
        m_QuestListVO = a_QuestListVO;

        SetDisplay(a_QuestListVO, a_ListMode, sprite);
    }

    private void SetDisplay(QuestListVO a_QuestListVO, int a_ListMode, Sprite sprite = null)
    {
        // Mode 1 with an event list gives the event layout. The mission items and flags are
        // hidden, the countdown is shown, and the background comes from the caller's sprite. The
        // early return skips all the other texts.
        if (a_ListMode == 1 && a_QuestListVO.IsEvent())
        {
            foreach (GameObject item in m_ItemsToHideOnEventMission)
            {
                item.SetActive(false);
            }

            m_NewFlag.SetActive(false);
            m_ClearFlag.SetActive(false);

            m_HeldLimitTime = a_QuestListVO.to_time;
            m_ElapseTime = 0;
            m_UpdateMinutes = 0;
            m_TimeLimit.gameObject.SetActive(true);
            m_TimeLimitValue.text = GetLimitTime(m_HeldLimitTime);
            m_ImageBackGround.sprite = sprite;
            return;
        }

        // Every non-event path hides the countdown and shows the items hidden for event rows, so a
        // row that earlier showed the event layout is restored.
        m_TimeLimit.gameObject.SetActive(false);

        foreach (GameObject item in m_ItemsToHideOnEventMission)
        {
            item.SetActive(true);
        }
        
        if (a_ListMode == 1)
        {
            m_ImageBackGround.sprite = m_SpriteSpecial;
        }
        else
        {
            m_ImageBackGround.sprite = m_SpriteNormal;
        }

        // Zero achieved and zero total shows the none text. Otherwise, 2 of 5 missions fills the
        // format with 2 and 5. The talk count uses the same format with the cleared and total
        // quests.
        if (a_QuestListVO.m_MissionAchievementCount == 0 && a_QuestListVO.m_MissionCount == 0)
        {
            m_MissionAchievementText.text = text_mast_Proxy.Get_string("QUEST_CHAPTER_MISSON_NONE_FORMAT");
        }
        else
        {
            m_MissionAchievementText.text = string.Format(text_mast_Proxy.Get_string("QUEST_CHAPTER_MISSON_FORMAT"), a_QuestListVO.m_MissionAchievementCount, a_QuestListVO.m_MissionCount);
        }
        m_TalkNumberText.text = string.Format(text_mast_Proxy.Get_string("QUEST_CHAPTER_MISSON_FORMAT"), a_QuestListVO.m_QuestClearedCount, a_QuestListVO.m_QuestCount);
        // Runs after both texts are set, so this case overrides them with the none text.
        if(a_QuestListVO.IsNullAllQuestMission && a_QuestListVO.event_type == "S")
        {
            m_MissionAchievementText.text = text_mast_Proxy.Get_string("QUEST_CHAPTER_MISSON_NONE_FORMAT");
            m_TalkNumberText.text = text_mast_Proxy.Get_string("QUEST_CHAPTER_MISSON_NONE_FORMAT");
        }

        m_ChapterDescText.text = a_QuestListVO.m_battle_area_mast_VO.chapter_desc;
        m_ChapterPrefix.gameObject.SetActive(a_ListMode != 1);
        m_ChapterTitleText.text = a_QuestListVO.m_battle_area_mast_VO.chapter_name;
        m_NewFlag.SetActive(a_QuestListVO.flag == "new");

        // Mode 1 shows no chapter number and bases the clear flag on special quests. Other modes
        // show chapter_no and set the clear flag when IsAllClearedNormalQuest holds for argument 1
        // or 3.
        if (a_ListMode == 1)
        {
            m_ChapterNumberText.text = string.Empty;
            m_ClearFlag.SetActive(a_QuestListVO.IsAllClearedSpecialQuest());
        }
        else
        {
            m_ChapterNumberText.text = string.Empty + a_QuestListVO.m_battle_area_mast_VO.chapter_no;
            m_ClearFlag.SetActive(a_QuestListVO.IsAllClearedNormalQuest(1) || a_QuestListVO.IsAllClearedNormalQuest(3));
        }
    }

    public void SetOnChapterClickCallback(System.Action<int, QuestListVO> a_OnChapterClickCallback)
    {
        // The lambda reads m_Index and m_QuestListVO at tap time, so a later SetVO changes what
        // the callback receives without registering it again.
        m_ButtonCtrl.SetOnPointerClickCallback(() => { a_OnChapterClickCallback(m_Index, m_QuestListVO); });
    }


    public SlideContentCtrl GetSlideContent()
    {
        return m_SlideCtrl;
    }
    private void Update()
    {
        // Runs only while the countdown is visible in the hierarchy, which happens only in the
        // event layout.
        if (!m_TimeLimit.activeInHierarchy) return;

        // Example: after about 60 seconds of smoothed frame time, the timer resets and the text is
        // rebuilt with one more minute counted.
        m_ElapseTime += Time.smoothDeltaTime;
        if (m_ElapseTime >= 60)
        {
            m_ElapseTime = 0;
            m_UpdateMinutes += 1;

            m_TimeLimitValue.text = GetLimitTime(m_HeldLimitTime);
        }
    }
    private string GetLimitTime(long time)
    {
        string day = text_mast_Proxy.Get_string("QUEST_EVENT_LIMIT_DAY");
        string hour = text_mast_Proxy.Get_string("QUEST_EVENT_LIMIT_HOUR");
        string minutes = text_mast_Proxy.Get_string("QUEST_EVENT_LIMIT_MINUTES");

        string value = string.Format(minutes, 0);

        System.TimeSpan remainTime = TimeUtil.GetRemainTimeFromNowTime(time);
        remainTime = remainTime.Add(new System.TimeSpan(0, -m_UpdateMinutes, 0));

        // The largest nonzero unit is shown. 2 days 5 hours shows the day text with 2, and 0 days
        // 3 hours shows the hour text with 3. Under a minute, or a time already past, keeps the
        // minutes text with 0.
        if (remainTime.Days > 0)
        {
            value = string.Format(day, remainTime.Days);
        }
        else if (remainTime.Hours > 0)
        {
            value = string.Format(hour, remainTime.Hours);
        }
        else if (remainTime.Minutes > 0)
        {
            value = string.Format(minutes, remainTime.Minutes);
        }

        return value;
    }

    private void Awake()
    {
        JalbeBex.ScenarioTranslator.Me.TranslateGameObject(gameObject);
    }
    public bool isLoadComplete { get; set; }
}
