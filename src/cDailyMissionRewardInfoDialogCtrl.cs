/*
 * Fills a dialog that shows a daily mission's or an achievement's progress and clear rewards.
 * Awake sets the fixed texts and loads the gauge format that SetMissionGauge uses, so data must be
 * set after Awake. Each public setter looks up master data by id, sets the mission text and draws
 * the progress gauge. It then fills the rows in m_ContentList in order from a semicolon-separated
 * reward string and hides rows past the number of entries.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ミッション達成でもらえる報酬を表示するダイアログ
/// </summary>
public class cDailyMissionRewardInfoDialogCtrl : StandardDialogCtrl
{
    [SerializeField]
    [Header("ダイアログのタイトル")]
    private Text m_DialogTitle;


    [SerializeField]
    [Header("ミッション名")]
    private Text m_MissionTitle;

    [SerializeField]
    [Header("達成率")]
    private Text m_AchievementRateText;

    [SerializeField]
    [Header("ゲージ画像")]
    private Image m_CompletionGaugeImage;

    [SerializeField]
    [Header("ゲージ値")]
    private Text m_CompletionGaugeValueText;

    [SerializeField]
    [Header("クリア報酬")]
    private Text m_ClearText;


    [SerializeField]
    [Header("グレー背景")]
    private RectTransform m_ModalBGRectTransform;

    /// <summary>
    /// Rows are filled by position, so reward entries beyond the array length are not shown.
    /// </summary>
    [SerializeField]
    [Header("報酬コンテンツ一覧")]
    private cDailyMissionRewardInfoContentCtrl[] m_ContentList = new cDailyMissionRewardInfoContentCtrl[6];

    // 達成時回数表示文字列
    private string m_GaugeValueText = string.Empty;

    BaseDebug m_BaseDebug = new BaseDebug();

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_DialogTitle.text = text_mast_Proxy.Get_string("DAILY_MISSION_REWARD_INFO_DIALOG_TITLE");
        m_AchievementRateText.text = text_mast_Proxy.Get_string("DAILY_MISSION_ACHIEVEMENT_RATE");
        m_ClearText.text = text_mast_Proxy.Get_string("DAILY_MISSION_REWARD_INFO_DIALOG_CLEAR");

        m_GaugeValueText = text_mast_Proxy.Get_string("DAILY_MISSION_REWARD_INFO_DIALOG_GAUGE");
    }

    #region BUILD_SETTING_TEXT
    /// <summary>
    /// ミッションのゲージ情報をセットする
    /// </summary>
    private void SetMissionGauge(int _clearTimes, int _targetTimes)
    {
        // If either gauge reference is missing, the whole gauge update is skipped.
        if (m_CompletionGaugeImage == null
            || m_CompletionGaugeValueText == null)
        {
            return;
        }

        // Example: 3 of 5 gives 0.6 and a text built from 3 and 5. 7 of 5 gives a ratio of at
        // least 1, so the text shows 5 and 5 and never exceeds the target.
        m_CompletionGaugeImage.fillAmount = (float)_clearTimes / (float)_targetTimes;

        bool isClear = m_CompletionGaugeImage.fillAmount >= 1.0f;
        m_CompletionGaugeValueText.text = string.Format(m_GaugeValueText, isClear ? _targetTimes : _clearTimes, _targetTimes);
    }

    /// <summary>
    /// ミッションのクリア報酬情報をセットする
    /// </summary>
    private void SetMissionReward(RewardBase rewardBase, string rewardInfo)
    {
        // Every row receives the same rewardBase, and only the count from each entry's last colon
        // field differs. A malformed entry is logged, and its row keeps its previous active state.
        string[] rewardInfoSplit = rewardInfo.Split(';');
        int rewardCount = rewardInfoSplit.Length;

        for (int i = 0; i < m_ContentList.Length; i++)
        {
            if (i >= rewardCount)
            {
                m_ContentList[i].gameObject.SetActive(false);
            }
            else
            {
                string[] split = rewardInfoSplit[i].Split(':');

                // 表示するアイテム一対のsplitの不具合
                if (split == null || split.Length <= 1)
                {
                    m_BaseDebug.LogErrorFormat("rewardInfoSplitが異常値です {0}", rewardInfoSplit[i]);
                    continue;
                }

                string itemCount = split[split.Length - 1];

                m_ContentList[i].Set(rewardBase, itemCount);
                m_ContentList[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// ミッションのクリア報酬情報をセットする
    /// </summary>
    private void SetMissionReward(string rewardInfo)
    {
        // Each entry is parsed by its row. An empty rewardInfo still splits into one empty entry,
        // so the first row is activated while its Set logs the string.
        string[] rewardInfoSplit = rewardInfo.Split(';');
        int rewardCount = rewardInfoSplit.Length;

        for (int i = 0; i < m_ContentList.Length; i++)
        {
            if (i >= rewardCount)
            {
                m_ContentList[i].gameObject.SetActive(false);
            }
            else
            {
                m_ContentList[i].Set(rewardInfoSplit[i]);
                m_ContentList[i].gameObject.SetActive(true);
            }
        }
    }
    #endregion

    // ミッションの情報をセットする
    public void SetDailyMissionData(DailyMissionVO dailyMissionVO)
    {
        // Daily missions combine the per-mission reward with the master's clear_item_info string.
        // Achievements parse their incentive string alone.
        daily_mission_mast_VO dailyMissionMastVO = daily_mission_mast_proxy.Get_Daily_Mission_VO_From_ID(dailyMissionVO.daily_mission_id);

        m_MissionTitle.text = dailyMissionMastVO.complete_cinditon;

        SetMissionGauge(dailyMissionVO.clear_times, dailyMissionVO.target_times);
        SetMissionReward(dailyMissionVO.daily_mission_reward, dailyMissionMastVO.clear_item_info);
    }

    // 実績の情報をセットする
    public void SetAchievementData(AchievementVO achievementVO)
    {
        achievement_mast_VO achievementMastVO = achievement_mast_proxy.GetById(achievementVO.achievement_id);

        m_MissionTitle.text = achievementMastVO.desc;

        SetMissionGauge(achievementVO.current_times, achievementVO.times);
        SetMissionReward(achievementVO.incentive);
    }

    // ダイアログ開く
    public override void Open()
    {
        base.Open();
    }

    // ダイアログ閉じる
    public override void Close()
    {
        base.Close();
    }
}
