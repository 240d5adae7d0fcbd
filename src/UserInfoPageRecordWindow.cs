/*
 * Shows a player's record screen: captioned statistics grouped under five section titles (general,
 * collection, mission, request and training). Captions are filled once in Awake by looking up text
 * keys. Values are written separately by SetUp from a MemberRecordVO, which can be called again to
 * refresh the numbers without touching the captions. Each statistic uses a Label/Text pair of
 * inspector-wired uGUI Text fields: _setupLabels fills the Label with a caption, and SetUp fills
 * the matching Text with the number.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserInfoPageRecordWindow : MonoBehaviour
{
    /// <summary>
    /// These are the section headings. Each one is set from its own TITLE key and heads the
    /// captions that follow it in _setupLabels.
    /// </summary>
    [SerializeField] private Text m_GeneralTitleLabel;
    [SerializeField] private Text m_CollectionTitleLabel;
    [SerializeField] private Text m_MissionTitleLabel;
    [SerializeField] private Text m_RequestTitleLabel;
    [SerializeField] private Text m_TrainingTitleLabel;

    /// <summary>
    /// Each pair below is a caption (Label) and its value (Text). The Header strings only group the
    /// fields in the inspector and are never shown at run time.
    /// </summary>
    [SerializeField, Header("総プレイ日数ラベル")] private Text m_Play_daysLabel;
    [SerializeField, Header("総プレイ日数")] private Text m_Play_daysText;
    [SerializeField, Header("最大連続ログイン日数ラベル")] private Text m_Max_continuous_login_daysLabel;
    [SerializeField, Header("最大連続ログイン日数")] private Text m_Max_continuous_login_daysText;
    [SerializeField, Header("通常任務クリア回数ラベル")] private Text m_Battle_clear_cnt_normalLabel;
    [SerializeField, Header("通常任務クリア回数")] private Text m_Battle_clear_cnt_normalText;
    [SerializeField, Header("イベントクリア回数ラベル")] private Text m_Battle_clear_cnt_eventLabel;
    [SerializeField, Header("イベントクリア回数")] private Text m_Battle_clear_cnt_eventText;
    [SerializeField, Header("協力任務ルームオーナー回数ラベル")] private Text m_Coop_owner_cntLabel;
    [SerializeField, Header("協力任務ルームオーナー回数")] private Text m_Coop_owner_cntText;
    [SerializeField, Header("協力任務参加回数ラベル")] private Text m_Coop_play_cntLabel;
    [SerializeField, Header("協力任務参加回数")] private Text m_Coop_play_cntText;
    [SerializeField, Header("フォロープレイヤー同行回数ラベル")] private Text m_Battle_help_cntLabel;
    [SerializeField, Header("フォロープレイヤー同行回数")] private Text m_Battle_help_cntText;
    [SerializeField, Header("依頼クリア回数ラベル")] private Text m_Request_clear_cntLabel;
    [SerializeField, Header("依頼クリア回数")] private Text m_Request_clear_cntText;
    [SerializeField, Header("巫剣の合計レベルラベル")] private Text m_Chara_total_levelLabel;
    [SerializeField, Header("巫剣の合計レベル")] private Text m_Chara_total_levelText;
    [SerializeField, Header("巫剣の合計親愛レベルラベル")] private Text m_Chara_total_trust_levelLabel;
    [SerializeField, Header("巫剣の合計親愛レベル")] private Text m_Chara_total_trust_levelText;
    [SerializeField, Header("プレゼント回数ラベル")] private Text m_Gift_cntLabel;
    [SerializeField, Header("プレゼント回数")] private Text m_Gift_cntText;
    [SerializeField, Header("プレゼントお返し取得回数ラベル")] private Text m_Gift_return_cntLabel;
    [SerializeField, Header("プレゼントお返し取得回数")] private Text m_Gift_return_cntText;
    [SerializeField, Header("手入れ実施回数ラベル")] private Text m_Burnish_cntLabel;
    [SerializeField, Header("手入れ実施回数")] private Text m_Burnish_cntText;
    [SerializeField, Header("技の強化回数ラベル")] private Text m_Skill_powerup_cntLabel;
    [SerializeField, Header("技の強化回数")] private Text m_Skill_powerup_cntText;
    [SerializeField, Header("技の限界突破回数ラベル")] private Text m_Skill_limitover_cntLabel;
    [SerializeField, Header("技の限界突破回数")] private Text m_Skill_limitover_cntText;
    [SerializeField, Header("装備の強化回数ラベル")] private Text m_Equip_powerup_cntLabel;
    [SerializeField, Header("装備の強化回数")] private Text m_Equip_powerup_cntText;
    [SerializeField, Header("装備の限界突破回数ラベル")] private Text m_Equip_limitover_cntLabel;
    [SerializeField, Header("装備の限界突破回数")] private Text m_Equip_limitover_cntText;
    /// <summary>
    /// The collection statistics are declared last here but are captioned second in _setupLabels
    /// and written last in SetUp. Field order in the class has no bearing on on-screen layout.
    /// </summary>
    [SerializeField, Header("巫剣の数ラベル")] private Text m_Chara_cntLabel;
    [SerializeField, Header("巫剣の数")] private Text m_Chara_cntText;
    [SerializeField, Header("技収集の数ラベル")] private Text m_Skill_total_numLabel;
    [SerializeField, Header("技収集の数")] private Text m_Skill_total_numText;
    [SerializeField, Header("装備収集の数ラベル")] private Text m_Equip_total_numLabel;
    [SerializeField, Header("装備収集の数")] private Text m_Equip_total_numText;
    [SerializeField, Header("巫剣ストーリー開放の数ラベル")] private Text m_Chara_story_open_cntLabel;
    [SerializeField, Header("巫剣ストーリー開放の数")] private Text m_Chara_story_open_cntText;

    /// <summary>
    /// Captions depend on nothing that SetUp supplies, so they are set once here and stay unchanged
    /// across later SetUp calls.
    /// </summary>
    void Awake()
    {
        _setupLabels();
    }

    /// <summary>
    /// Every referenced Text must be assigned in the inspector. An unassigned one throws at its
    /// line, and every caption after it is left unset.
    /// </summary>
    private void _setupLabels()
    {
        // Each key shares the USER_RECORD_<SECTION>_ prefix of the title it sits under, which
        // shows where a new caption belongs.
        m_GeneralTitleLabel.text = text_mast_Proxy.Get_string("USER_RECORD_GENERAL_TITLE");
        m_Play_daysLabel.text = text_mast_Proxy.Get_string("USER_RECORD_GENERAL_PLAY_DAYS_CNT");
        m_Max_continuous_login_daysLabel.text = text_mast_Proxy.Get_string("USER_RECORD_GENERAL_CONTINUOUS_LOGIN_DAYS_CNT");

        m_CollectionTitleLabel.text = text_mast_Proxy.Get_string("USER_RECORD_COLLECTION_TITLE");
        m_Chara_cntLabel.text = text_mast_Proxy.Get_string("USER_RECORD_COLLECTION_CHARA_CNT");
        m_Skill_total_numLabel.text = text_mast_Proxy.Get_string("USER_RECORD_COLLECTION_SKILL_CNT");
        m_Equip_total_numLabel.text = text_mast_Proxy.Get_string("USER_RECORD_COLLECTION_EQUIP_CNT");
        m_Chara_story_open_cntLabel.text = text_mast_Proxy.Get_string("USER_RECORD_COLLECTION_STORY_CNT");

        // Normal and event clears use separate keys and separate values, so they appear as two
        // numbers rather than a sum.
        m_MissionTitleLabel.text = text_mast_Proxy.Get_string("USER_RECORD_MISSION_TITLE");
        m_Battle_clear_cnt_normalLabel.text = text_mast_Proxy.Get_string("USER_RECORD_MISSION_NORMAL_CLEAR_CNT");
        m_Battle_clear_cnt_eventLabel.text = text_mast_Proxy.Get_string("USER_RECORD_MISSION_EVENT_CLEAR_CNT");
        m_Coop_owner_cntLabel.text = text_mast_Proxy.Get_string("USER_RECORD_MISSION_COOP_OWNER_CNT");
        m_Coop_play_cntLabel.text = text_mast_Proxy.Get_string("USER_RECORD_MISSION_COOP_PLAY_CNT");
        m_Battle_help_cntLabel.text = text_mast_Proxy.Get_string("USER_RECORD_MISSION_HELPER_CNT");

        m_RequestTitleLabel.text = text_mast_Proxy.Get_string("USER_RECORD_REQUEST_TITLE");
        m_Request_clear_cntLabel.text = text_mast_Proxy.Get_string("USER_RECORD_REQUEST_CLEAR_CNT");

        // Training is the longest section, with nine captions covering character totals, gifts,
        // burnish, and power-up and limit-over counts for skills and equipment.
        m_TrainingTitleLabel.text = text_mast_Proxy.Get_string("USER_RECORD_TRAINING_TITLE");
        m_Chara_total_levelLabel.text = text_mast_Proxy.Get_string("USER_RECORD_TRAINING_TOTAL_LEVEL");
        m_Chara_total_trust_levelLabel.text = text_mast_Proxy.Get_string("USER_RECORD_TRAINING_TOTAL_TRUST_LEVEL");
        m_Gift_cntLabel.text = text_mast_Proxy.Get_string("USER_RECORD_TRAINING_GIFT_CNT");
        m_Gift_return_cntLabel.text = text_mast_Proxy.Get_string("USER_RECORD_TRAINING_GIFT_RETURN_CNT");
        m_Burnish_cntLabel.text = text_mast_Proxy.Get_string("USER_RECORD_TRAINING_BURNISH_CNT");
        m_Skill_powerup_cntLabel.text = text_mast_Proxy.Get_string("USER_RECORD_TRAINING_SKILL_POWERUP_CNT");
        m_Skill_limitover_cntLabel.text = text_mast_Proxy.Get_string("USER_RECORD_TRAINING_SKILL_LIMITOVER_CNT");
        m_Equip_powerup_cntLabel.text = text_mast_Proxy.Get_string("USER_RECORD_TRAINING_EQUIP_POWERUP_CNT");
        m_Equip_limitover_cntLabel.text = text_mast_Proxy.Get_string("USER_RECORD_TRAINING_EQUIP_LIMITOVER_CNT");
    }

    /// <summary>
    /// memberRecordVO must be non-null. Each value is written with a plain ToString, so a count of
    /// 1234 shows as "1234" with no separators or units. The captions set in Awake are left alone.
    /// </summary>
    public void SetUp( MemberRecordVO memberRecordVO)
    {
        // Values are written in the Text fields' declaration order, not section order. Each
        // assignment is independent, so reordering these lines changes nothing on screen.
        m_Play_daysText.text = memberRecordVO.play_days.ToString();
        m_Max_continuous_login_daysText.text = memberRecordVO.max_continuous_login_days.ToString();
        m_Battle_clear_cnt_normalText.text = memberRecordVO.battle_clear_cnt_normal.ToString();
        m_Battle_clear_cnt_eventText.text = memberRecordVO.battle_clear_cnt_event.ToString();
        m_Coop_owner_cntText.text = memberRecordVO.coop_owner_cnt.ToString();
        m_Coop_play_cntText.text = memberRecordVO.coop_play_cnt.ToString();
        m_Battle_help_cntText.text = memberRecordVO.battle_help_cnt.ToString();
        m_Request_clear_cntText.text = memberRecordVO.request_clear_cnt.ToString();
        m_Chara_total_levelText.text = memberRecordVO.chara_total_level.ToString();
        m_Chara_total_trust_levelText.text = memberRecordVO.chara_total_trust_level.ToString();
        m_Gift_cntText.text = memberRecordVO.gift_cnt.ToString();
        m_Gift_return_cntText.text = memberRecordVO.gift_return_cnt.ToString();
        m_Burnish_cntText.text = memberRecordVO.burnish_cnt.ToString();
        m_Skill_powerup_cntText.text = memberRecordVO.skill_powerup_cnt.ToString();
        m_Skill_limitover_cntText.text = memberRecordVO.skill_limitover_cnt.ToString();
        m_Equip_powerup_cntText.text = memberRecordVO.equip_powerup_cnt.ToString();
        m_Equip_limitover_cntText.text = memberRecordVO.equip_limitover_cnt.ToString();
        m_Chara_cntText.text = memberRecordVO.chara_cnt.ToString();
        m_Skill_total_numText.text = memberRecordVO.skill_total_num.ToString();
        m_Equip_total_numText.text = memberRecordVO.equip_total_num.ToString();
        m_Chara_story_open_cntText.text = memberRecordVO.chara_story_open_cnt.ToString();
    }
}
