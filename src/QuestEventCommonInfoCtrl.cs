/*
 * Drives a quest event info panel that shows one of three windows, remaining time, total event
 * points or an event item with its count, plus the open/close animation handling shared with the
 * other event panels. Init must run first: it fetches the Animator and reads the prefix and the
 * day, hour and minute format strings from the text master. Remaining time is computed from the
 * event end time and then reduced by the minutes counted locally in Update, so the text refreshes
 * once per minute of frame time.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestEventCommonInfoCtrl : MonoBehaviour
{
    [SerializeField]
    private GameObject m_RemainTimeWindow;
    [SerializeField]
    private Text m_RemainTimePrefixText;
    [SerializeField]
    private Text m_RemainTimeText;
    [SerializeField]
    private GameObject m_TotalEventPointWindow;
    [SerializeField]
    private GameObject m_EventItemWindow;
    [SerializeField]
    private Image m_EventItemImage;
    [SerializeField]
    private Text m_EventItemCntText;

    private Animator m_Animator;
    private bool m_OpenRq = false;
    private bool m_CloseRq = false;

    // 残日数と残時間のテキスト分け
    private string m_RemainTimeText_Day;
    private string m_RemainTimeText_Hour;
    // サーバー時間更新タイミングに合わせる用
    private string m_RemainTimeText_Minute;
    /// <summary>
    /// End time passed to SetupRemainTimeWindow, in the form TimeUtil expects.
    /// </summary>
    private long m_EventEndTime;
    /// <summary>
    /// Frame time since the last minute tick, and the number of ticks since the last
    /// SetupRemainTime.
    /// </summary>
    private float m_ElapseTime;
    private int m_UpdateMinutes;

    public void Init()
    {
        m_Animator = GetComponent<Animator>();

        m_RemainTimePrefixText.text = text_mast_Proxy.Get_string("QUEST_EVENT_HELD_TEXT");
        m_RemainTimeText_Day = text_mast_Proxy.Get_string("QUEST_EVENT_LIMIT_DAY");
        m_RemainTimeText_Hour = text_mast_Proxy.Get_string("QUEST_EVENT_LIMIT_HOUR");
        m_RemainTimeText_Minute = text_mast_Proxy.Get_string("QUEST_EVENT_LIMIT_MINUTES");

        ResetView();
    }

    /// <summary>
    /// Nulls the item image field so an icon callback arriving after destruction returns early.
    /// </summary>
    private void OnDestroy()
    {
        if (m_EventItemImage != null)
        {
            if (m_EventItemImage.sprite != null)
            {
                m_EventItemImage.sprite = null;
            }
            m_EventItemImage = null;
        }
    }

    /// <summary>
    /// Hides all three windows.
    /// </summary>
    public void ResetView()
    {
        m_RemainTimeWindow.SetActive(false);
        m_TotalEventPointWindow.SetActive(false);
        m_EventItemWindow.SetActive(false);
    }

    /// <summary>
    /// Shows only the remaining-time window and restarts minute counting from the given end time.
    /// </summary>
    public void SetupRemainTimeWindow(long to_time)
    {
        m_RemainTimeWindow.SetActive(true);
        m_TotalEventPointWindow.SetActive(false);
        m_EventItemWindow.SetActive(false);

        m_EventEndTime = to_time;
        SetupRemainTime();
    }

    /// <summary>
    /// Restarts the local minute counter and redraws at once.
    /// </summary>
    public void SetupRemainTime()
    {
        m_ElapseTime = 0.0f;
        m_UpdateMinutes = 0;
        UpdateRemainTime();
    }

    /// <summary>
    /// Picks the largest unit that is at least 1 and truncates: 1 day 23 hours shows 1 day, 90
    /// minutes shows 1 hour. Example: 61 minutes left at setup, one tick later gives 60 minutes, so
    /// TotalHours is 1 and the hour text shows 1; the next tick gives 59 and the minute text shows
    /// 59. A negative result leaves the previous text unchanged.
    /// </summary>
    private void UpdateRemainTime()
    {
        System.TimeSpan remainTime = TimeUtil.GetRemainTimeFromNowTime(m_EventEndTime);
        // サーバー時間更新タイミングに合わせる為、画面内で一分加算した形で表示を行う
        remainTime = remainTime.Add(new System.TimeSpan(0, -m_UpdateMinutes, 0));
        if (remainTime.TotalMinutes < 0)
        {
            return;
        }

        if (remainTime.TotalHours < 1)
        {
            // minutesの表示
            m_RemainTimeText.text = string.Format(m_RemainTimeText_Minute, (int)remainTime.TotalMinutes);
        }
        else if (remainTime.TotalDays < 1)
        {
            // hoursの表示
            m_RemainTimeText.text = string.Format(m_RemainTimeText_Hour, (int)remainTime.TotalHours);
        }
        else
        {
            // daysの表示
            m_RemainTimeText.text = string.Format(m_RemainTimeText_Day, (int)remainTime.TotalDays);
        }
    }

    /// <summary>
    /// Shows only the total event point window.
    /// </summary>
    public void SetupTotalEventPointWindow(int eventPts)
    {
        m_RemainTimeWindow.SetActive(false);
        m_TotalEventPointWindow.SetActive(true);
        m_EventItemWindow.SetActive(false);
    }

    /// <summary>
    /// Shows only the item window; the icon stays hidden until its sprite arrives asynchronously,
    /// while the count text is set at once.
    /// </summary>
    public void SetupEventItemWindow(string item_id, int itemCnt)
    {
        m_EventItemImage.enabled = false;
        m_RemainTimeWindow.SetActive(false);
        m_TotalEventPointWindow.SetActive(false);
        m_EventItemWindow.SetActive(true);

        ResourceUtil.LoadItemIconSprite(
            item_id,
            (spt) =>
            {
                // The field is null once OnDestroy has run.
                if (m_EventItemImage == null)
                {
                    return;
                }
                m_EventItemImage.sprite = spt;
                m_EventItemImage.enabled = true;
                return;
            },
            string.Empty,
            true
        );

        m_EventItemCntText.text = itemCnt.ToString();
    }

    void Update()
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

        // Counts frame time even while the remaining-time window is hidden; every 60 seconds adds
        // a tick and redraws, and any time past 60 in that frame is dropped.
        m_ElapseTime += Time.smoothDeltaTime;
        if (m_ElapseTime >= 60.0f)
        {
            m_ElapseTime = 0.0f;
            ++m_UpdateMinutes;
            UpdateRemainTime();
        }
    }

    //-0---------------------------------------------------------------------------------0-
    //! @brief  開閉
    //-0---------------------------------------------------------------------------------0-
    public void OpenRq()
    {
        // The latest request wins: opening cancels a pending close.
        m_OpenRq = true;
        m_CloseRq = false;
    }

    /// <summary>
    /// Open only when layer 0 rests in OpenLoop outside a transition.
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
    /// Mirror of IsOpen for the CloseLoop state.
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
}
