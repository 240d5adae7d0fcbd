/*
 * Fills one quest-list row from a QuestVO and its QuestListVO: name, mission stars, background
 * sprite, cost, consume-item or clear-count panel, recommended force, type icon, limited-character
 * text and drop-reward slots. Awake loads localized format strings and a hide threshold that Set
 * and Update depend on, so Awake must run before the row is filled. Set is the entry point and
 * stores the quest, the list data and the limit time in fields. Update reads those fields once a
 * minute to refresh the remaining-time text and to restore the normal AP cost once the campaign
 * window closes. Reward slots are filled by a coroutine, one per frame, and IsLoadCompleted polls
 * them afterwards.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class QuestLineCtrl : MonoBehaviour
{
	#region 定数

	/// <summary>
	/// 制限時間イベント
	/// </summary>
	private const int TYPE_ID_LIMIT_TIME = 0;
	/// <summary>
	/// ボス討伐
	/// </summary>
	private const int TYPE_ID_BOSS = 1;
	/// <summary>
	/// ボス討伐＋制限時間イベント
	/// </summary>
	private const int TYPE_ID_LIMIT_TIME_AND_BOSS = 2;
	/// <summary>
	/// 防衛戦
	/// </summary>
	private const int TYPE_ID_DEFENCE = 3;

	/// <summary>
	/// ドロップアイテム表示最大数
	/// </summary>
	public const int DROP_ITEM_MAX = 5;
	#endregion

	#region UIパーツ
	/// <summary>
	/// Background candidates chosen in Set by event type and difficulty; later assignments in Set
	/// overwrite earlier ones, so the only-scenario sprite and then the difficulty-5 sprite win
	/// over the event choice.
	/// </summary>
	[SerializeField] private Sprite m_SpriteLineEasyBack;
	[SerializeField] private Sprite m_SpriteLineHardBack;
	[SerializeField] private Sprite m_SpriteLineEasyFreeBack;
	[SerializeField] private Sprite m_SpriteLineHardFreeBack;
	[SerializeField] private Sprite m_SpriteLineSpecialBack;
	[SerializeField] private Sprite m_SpriteLineEasyEventBack;
	[SerializeField] private Sprite m_SpriteLineHardEventBack;
	[SerializeField] private Sprite m_SpriteLineBossEventBack;
	[SerializeField] private Sprite m_SpriteLineHellEventBack;
	[SerializeField] private Sprite m_SpriteLineOnlyScenarioBack;

	[SerializeField] private Image m_ImageBackGround;
	[SerializeField] private Text m_QuestNameText;
	/// <summary>
	/// Indexed in step with QuestVO.mission_clear by SetStarDisPlay, one star object per mission
	/// entry.
	/// </summary>
	[SerializeField] private GameObject[] m_Star;
	[SerializeField] private GameObject m_ActPointCostUI;
	[SerializeField] private Text m_ActPointCostPrefixText;
	[SerializeField] private Text m_ActPointCostText;
	[SerializeField] private GameObject m_DiscountActPoint;
	[SerializeField] private Text m_DiscountActPointText;
	[SerializeField] private GameObject m_ConsumeItemCostUI;
	[SerializeField] private Text m_ConsumeItemPrefixText;
	[SerializeField] private Text m_ConsumeItemCntText;
	[SerializeField] private Image m_ConsumeItemImage;
	[SerializeField] private GameObject m_BossQuestClearCountUI;
	[SerializeField] private Text m_BossQuestClearCountPrefixText;
	[SerializeField] private Text m_BossQuestClearCountText;
	[SerializeField] private ButtonCtrl m_ButtonCtrl;
	[SerializeField] private ButtonCtrl m_InfoButtonCtrl;
	[SerializeField] private GameObject m_NewMark;
	[SerializeField] private GameObject m_ClearMark;
	[SerializeField] private Text m_RecommendForce;
	[SerializeField] private GameObject m_RecommendObject;
	[SerializeField] private GameObject m_TimeLimit;
	[SerializeField] private Text m_TimeLimitValueText;
	[SerializeField] private SlideContentCtrl m_SlideCtrl;
	/// <summary>
	/// Reward slots filled in order by CreateDropItemIcon; the slots from index 0 to DROP_ITEM_MAX
	/// - 1 are either shown with a reward or hidden.
	/// </summary>
	[SerializeField] private QuestRewardPrefabCtrl[] m_QuestRewardPrefabCtrlList;

	/// <summary>各クエストタイプに対応した表示アイコン素材</summary>
	[SerializeField] private Sprite[] m_SpriteTypeIcons;

	/// <summary>表示アイコン</summary>
	[SerializeField] private Image m_ImageTypeIcon;

	/// <summary>
	/// These three roots and the info button are hidden for only-scenario quests at the end of Set.
	/// </summary>
	[SerializeField] private GameObject m_ObjectStarRoot;
	[SerializeField] private GameObject m_ObjectDropRoot;
	[SerializeField] private GameObject m_ObjectRecommendedForce;

	/// <summary>時間とAPコストを切り替えるやつ</summary>
	[SerializeField] private SwitchTweenAlpha m_SwitchAlphaTimeAndActPoint;

	/// <summary>APコストと専用キャラを切り替えるやつ</summary>
	[SerializeField] private SwitchTweenAlpha m_SwitchAlphaActPointCostAndLimitCharaType;

	/// <summary>専用キャラ</summary>
	[SerializeField] private GameObject m_LimitCharacterType;

	/// <summary>専用キャラのテキスト</summary>
	[SerializeField] private Text m_LimitCharacterTypeText;
	#endregion

	#region 変数
	private QuestVO m_QuestVO;
	private QuestListVO m_QuestListVO;
	/// <summary>
	/// Reported as the row index to the start-button callback at click time.
	/// </summary>
	private int m_Index = 0;

	/// <summary>ドロップアイテム数</summary>
	public int m_ItemNum = 0;

	/// <summary>凸判定に渡す時間 </summary>
	private long m_HeldLimitTime;

	/// <summary>残り時間表示経過時間</summary>
	private float m_ElapseTime = 0.0f;

	/// <summary>残り時間表示更新回数</summary>
	private int m_UpdateMinutes = 0;

	/// <summary>残り時間を非表示にする基準にする時刻。この時刻以上の時間についてはタイムリミットを非表示にする</summary>
	private long m_TimeStampToHideReceiveTimeLimit;

	/// <summary>コストアルファ</summary>
	private float m_AlphaRatio;

	#endregion

	#region 定数
	/// <summary>クエスト名　基準位置</summary>
	private readonly Vector3 QUEST_NAME_POS_DEFAULT = new Vector3(-57, -10, 0);

	/// <summary>クエスト名　ボーナスランクがないときの位置</summary>
	private readonly Vector3 QUEST_NAME_POS_ONLY_SCENARIO = new Vector3(-57, -35, 0);

	/// <summary>種別アイコン表示位置</summary>
	private readonly Vector3[] TYPE_ICON_POSITION = new Vector3[]
	{
		new Vector3(44, -34.5f, 0.0f),
		new Vector3(44, -26, 0.0f),
		new Vector3(44, -26, 0.0f),
		new Vector3(44, -33, 0.0f),
	};
	#endregion

	/// <summary>
	/// Day, hour and minute format strings loaded in Awake, at indexes 0, 1 and 2; GetLimitTime
	/// passes each of them one number.
	/// </summary>
	private string[] m_HeldLimitTimeStrings = new string[3];

	private readonly BaseDebug m_BaseDebug = new BaseDebug();

	/// <summary>
	/// Only the start button's ButtonCtrl is disabled; the info button keeps working.
	/// </summary>
	public void SetDisable()
	{
		m_ButtonCtrl.enabled = false;
	}

	/// <summary>
	/// Checks only the first m_ItemNum slots. m_ItemNum is written at the end of
	/// CreateDropItemIcon, so while that coroutine is still running a fresh row has m_ItemNum 0 and
	/// this returns true without checking any slot.
	/// </summary>
	public bool IsLoadCompleted
	{
		get
		{
			for (int i = 0; i < m_ItemNum; i++)
			{
				if (m_QuestRewardPrefabCtrlList[i].IsLoadCompleted() == false)
				{
					return false;
				}
			}

			return true;
		}
	}

	/// <summary>
	/// Caches localized texts once per instance so that Set and the per-minute Update do not look
	/// them up again.
	/// </summary>
	private void Awake()
	{
		m_HeldLimitTimeStrings[0] = text_mast_Proxy.Get_string("QUEST_EVENT_LIMIT_DAY");
		m_HeldLimitTimeStrings[1] = text_mast_Proxy.Get_string("QUEST_EVENT_LIMIT_HOUR");
		m_HeldLimitTimeStrings[2] = text_mast_Proxy.Get_string("QUEST_EVENT_LIMIT_MINUTES");

		m_ActPointCostPrefixText.text = text_mast_Proxy.Get_string("QUEST_ACTPOINT_COST_PREFIX");
		m_ConsumeItemPrefixText.text = text_mast_Proxy.Get_string("QUEST_CONSUME_ITEM_COUNT_PREFIX");
		m_BossQuestClearCountPrefixText.text = text_mast_Proxy.Get_string("BOSS_CLEAR_CNT_PREFIX");
		// Set compares the raw limit value passed in with this threshold; a limit at or above it
		// hides the remaining-time display.
		m_TimeStampToHideReceiveTimeLimit = game_const_mast_Proxy.Get_long("QUEST_PAGE_TIME_STAMP_TO_HIDE_RECEIVE_TIME_LIMIT");
	}

	/// <summary>
	/// Drops the sprite references. Clearing m_ConsumeItemImage lets the icon-load callbacks in Set
	/// see null and skip the assignment if they run after destruction.
	/// </summary>
	private void OnDestroy()
	{
		m_SpriteLineEasyBack = null;
		m_SpriteLineHardBack = null;
		m_SpriteLineEasyFreeBack = null;
		m_SpriteLineHardFreeBack = null;
		m_SpriteLineSpecialBack = null;
		m_SpriteLineEasyEventBack = null;
		m_SpriteLineHardEventBack = null;
		m_SpriteLineBossEventBack = null;
		m_SpriteLineHellEventBack = null;
		m_SpriteLineOnlyScenarioBack = null;

		for (int i = 0; i < m_SpriteTypeIcons.Length; i++)
		{
			m_SpriteTypeIcons[i] = null;
		}

		if (m_ConsumeItemImage != null)
		{
			if (m_ConsumeItemImage.sprite != null)
			{
				m_ConsumeItemImage.sprite = null;
			}
			m_ConsumeItemImage = null;
		}

		m_ImageTypeIcon.sprite = null;
		m_ImageTypeIcon = null;
	}

	public SlideContentCtrl GetSlideContent()
	{
		return m_SlideCtrl;
	}

	/// <summary>
	/// Resets the per-minute counters so that the minute correction in GetLimitTime starts again at
	/// zero for the new quest. If battle_quest_mast is missing it logs an error and returns after
	/// only the stars are set.
	/// </summary>
	public void Set(QuestVO a_QuestVO, QuestListVO a_QuestListVO, long a_Limit, Action<QuestVO> a_QuestInfoBuutonCallback)
	{
		string aEventType = string.Empty;

		if (a_QuestListVO != null)
		{
			aEventType = a_QuestListVO.event_type;
		}

		m_QuestVO = a_QuestVO;
		m_QuestListVO = a_QuestListVO;
		m_HeldLimitTime = a_Limit;
		m_ElapseTime = 0;
		m_UpdateMinutes = 0;

		// Runs before the null check, so stars are updated even when the method returns early.
		SetStarDisPlay(a_QuestVO);

		if (m_QuestVO.m_battle_quest_mast_VO == null) {
			m_BaseDebug.LogError("battle_quest_mast is NULL.");
			return;
		}

		// Example: a 15-character name becomes its first 11 characters plus "…", giving 12
		// characters.
		const int aMaxChar = 12;
		string questName = a_QuestVO.m_battle_quest_mast_VO.quest_name;
		//　必要に応じて難易度名を付加する
		if (OutGameUtility.IsAddDifficultyName(aEventType, m_QuestVO))
		{
			// Difficulty is 1-based here: difficulty 1 reads index 0.
			questName += SVO.m_DifficultyStrings[m_QuestVO.difficulty - 1];
		}

		//　表示文字数制限
		if (questName.Length > aMaxChar)
		{
			questName = questName.Substring(0, aMaxChar - 1);
			questName += "…";
		}
		m_QuestNameText.text = questName;
		m_QuestNameText.transform.localPosition = QUEST_NAME_POS_DEFAULT;
		// The lambda reads m_QuestVO when the button is clicked, not when the callback is
		// registered.
		m_InfoButtonCtrl.SetOnPointerClickCallback(() => { a_QuestInfoBuutonCallback(m_QuestVO); });

		m_TimeLimit.SetActive(false);
		// The remaining-time label is shown only for event type "S" whose limit is below the
		// threshold loaded in Awake.
		if (aEventType == "S")
		{
			if (m_HeldLimitTime < m_TimeStampToHideReceiveTimeLimit)
			{
				m_TimeLimit.SetActive(true);
				m_TimeLimitValueText.text = GetLimitTime(m_HeldLimitTime);
			}
		}

		// The coroutine runs on m_AssetBundleManager, not on this component, so it is not tied to
		// this row being enabled.
		SA.m_AssetBundleManager.StartCoroutine(CreateDropItemIcon());

		m_NewMark.SetActive(a_QuestVO.m_QuestClearType == QuestClearType.NEW);
		m_ClearMark.SetActive(a_QuestVO.m_QuestClearType == QuestClearType.CLEARED);

		// All three cost panels start hidden; the block after the type icon turns the right ones
		// back on.
		m_ActPointCostUI.SetActive(false);
		m_BossQuestClearCountUI.SetActive(false);
		m_ConsumeItemCostUI.SetActive(false);
		// With no event type, only difficulties 1 and 3 assign a background; any other difficulty
		// keeps the Image's current sprite unless a later override applies.
		if (string.IsNullOrEmpty(aEventType))
		{
			if (a_QuestVO.quest_type == QuestVO.QUEST_TYPE_NORMAL)
			{
				if (a_QuestVO.difficulty == 1)
				{
					m_ImageBackGround.sprite = m_SpriteLineEasyBack;
				}
				if (a_QuestVO.difficulty == 3)
				{
					m_ImageBackGround.sprite = m_SpriteLineHardBack;
				}
			}
			else
			{
				if (a_QuestVO.difficulty == 1)
				{
					m_ImageBackGround.sprite = m_SpriteLineEasyFreeBack;
				}
				if (a_QuestVO.difficulty == 3)
				{
					m_ImageBackGround.sprite = m_SpriteLineHardFreeBack;
				}
			}
		}
		else
		{
			switch (aEventType)
			{
				case "E1":
					// Fills the consume-item and clear-count texts; whether those panels show is
					// decided further down under the same "E1" condition.
					if (a_QuestVO.IsFreeBossQuest())
					{
						m_ImageBackGround.sprite = m_SpriteLineBossEventBack;

						int aConsumeItemCnt = a_QuestVO.GetConsumeItemCnt();
						// アイテム所持数を表示
						m_ConsumeItemCntText.text = aConsumeItemCnt.ToString();

						// 所持数が必要量に達してなかったら赤で表示
						ItemVO aHaveItemData = ItemBoxProxy.GetItemVoInfo(a_QuestVO.GetConsumeItemId());
						// A missing item counts as not enough. Example: needs 3 and 2 are held, so
						// the count shows in red.
						bool aIsEnoughConsumeCntFlg = (aHaveItemData != null && (aConsumeItemCnt <= aHaveItemData.cnt));
						m_ConsumeItemCntText.color = aIsEnoughConsumeCntFlg ? Color.white : Color.red;

						// 消費アイテム画像ロード
						ResourceUtil.LoadItemIconSprite(a_QuestVO.GetConsumeItemId(),
							(spt) =>
							{
								// The load reports through a callback, which may run after
								// OnDestroy has cleared this field.
								if (m_ConsumeItemImage == null)
								{
									return;
								}

								m_ConsumeItemImage.sprite = spt;
							});

						// 討伐クリア回数
						m_BossQuestClearCountText.text = a_QuestVO.clear_cnt.ToString();
					}
					else
					{
						if (a_QuestVO.difficulty == 1)
						{
							m_ImageBackGround.sprite = m_SpriteLineEasyEventBack;
						}
						if (a_QuestVO.difficulty == 3)
						{
							m_ImageBackGround.sprite = m_SpriteLineHardEventBack;
						}
					}
					break;
				case "E2":
					if (a_QuestVO.difficulty == 1)
					{
						m_ImageBackGround.sprite = m_SpriteLineEasyEventBack;
					}
					if (a_QuestVO.difficulty == 3)
					{
						m_ImageBackGround.sprite = m_SpriteLineHardEventBack;
					}
					break;

				case "S":

					m_ImageBackGround.sprite = m_SpriteLineSpecialBack;
					break;

				case "E5":
					m_ImageBackGround.sprite = m_SpriteLineBossEventBack;

					// Shows progress capped at the limit. Example: limit 10 with 3 clears gives
					// "3/10", and 12 clears gives "10/10". A limit of 0 shows the plain clear
					// count.
					if (a_QuestVO.m_battle_quest_dificality_VO.limit_add_lv_clear_cnt != 0)
					{
						string aClearCntStr = a_QuestVO.clear_cnt.ToString();
						string aLimitAddLvClearCntStr = a_QuestVO.m_battle_quest_dificality_VO.limit_add_lv_clear_cnt.ToString();

						if (a_QuestVO.clear_cnt < a_QuestVO.m_battle_quest_dificality_VO.limit_add_lv_clear_cnt)
						{
							m_BossQuestClearCountText.text = aClearCntStr + "/" + aLimitAddLvClearCntStr;
						}
						else
						{
							m_BossQuestClearCountText.text = aLimitAddLvClearCntStr + "/" + aLimitAddLvClearCntStr;
						}
					}
					else
					{
						// 討伐クリア回数
						m_BossQuestClearCountText.text = a_QuestVO.clear_cnt.ToString();
					}

					if (StringExtension.IsNullOrNullStringOrEmpty(a_QuestVO.GetConsumeItemId()) == false)
					{
						int aConsumeItemCnt = a_QuestVO.GetConsumeItemCnt();
						// アイテム所持数を表示
						m_ConsumeItemCntText.text = aConsumeItemCnt.ToString();

						// 所持数が必要量に達してなかったら赤で表示
						ItemVO aHaveItemData = ItemBoxProxy.GetItemVoInfo(a_QuestVO.GetConsumeItemId());
						bool aIsEnoughConsumeCntFlg = (aHaveItemData != null && (aConsumeItemCnt <= aHaveItemData.cnt));
						m_ConsumeItemCntText.color = aIsEnoughConsumeCntFlg ? Color.white : Color.red;

						// 消費アイテム画像ロード
						ResourceUtil.LoadItemIconSprite(a_QuestVO.GetConsumeItemId(),
							(spt) =>
							{
								if (m_ConsumeItemImage == null)
								{
									return;
								}

								m_ConsumeItemImage.sprite = spt;
							});
					}
					break;

				default:
					m_ImageBackGround.sprite = m_SpriteLineEasyEventBack;
					break;
			}
		}

		// Base cost; when a campaign discount applies, the campaign cost replaces it further down.
		m_ActPointCostText.text = a_QuestVO.cost.ToString();

		// A quest that is both only-scenario and difficulty 5 ends with the difficulty-5 sprite,
		// because that assignment comes second.
		if (a_QuestVO.m_battle_quest_mast_VO.battle_type == OutGameConst.BATTLE_TYPE_ONLY_SCENARIO)
		{
			m_ImageBackGround.sprite = m_SpriteLineOnlyScenarioBack;
			// ボーナスランクを非表示にした場合に、クエスト名称の位置を調整する
			m_QuestNameText.transform.localPosition = QUEST_NAME_POS_ONLY_SCENARIO;
		}

		if (a_QuestVO.difficulty == 5)
		{
			m_ImageBackGround.sprite = m_SpriteLineHellEventBack;
		}

		// Resizes the Image to the chosen sprite, since the background sprites may differ in size.
		m_ImageBackGround.SetNativeSize();

		if (a_QuestVO.m_battle_quest_dificality_VO.recommended_force > 0)
		{
			m_RecommendObject.SetActive(true);
			m_RecommendForce.text = OutGameUtility.GetRecommendedForce(a_QuestVO, aEventType).ToString();
		}
		else
		{
			// Hidden here; the branch above shows it again for quests that have a recommended
			// force.
			m_RecommendObject.SetActive(false);
			m_RecommendForce.text = string.Empty;
		}

		// クエスト種別アイコン設定
		SetTypeIcon(a_QuestVO.m_battle_quest_mast_VO.battle_type);

		// シナリオのみのクエスト以外
		bool aIsNotOnlyScenario = a_QuestVO.m_battle_quest_mast_VO.battle_type != OutGameConst.BATTLE_TYPE_ONLY_SCENARIO;

		// For "E1" free boss quests, clear count and item are shown unless the quest is
		// only-scenario. For "E5", the clear count is always shown, and exactly one of item or AP
		// cost is shown depending on whether an item id exists. Everything else shows AP cost
		// unless the quest is only-scenario.
		if (aEventType == "E1" && a_QuestVO.IsFreeBossQuest())
		{
			// 討伐回数表示
			m_BossQuestClearCountUI.SetActive(aIsNotOnlyScenario);
			// 消費アイテム表示
			m_ConsumeItemCostUI.SetActive(aIsNotOnlyScenario);
		}
		else if (aEventType == "E5")
		{
			m_BossQuestClearCountUI.SetActive(true);
			m_ConsumeItemCostUI.SetActive(!StringExtension.IsNullOrNullStringOrEmpty(a_QuestVO.GetConsumeItemId()));
			m_ActPointCostUI.SetActive(StringExtension.IsNullOrNullStringOrEmpty(a_QuestVO.GetConsumeItemId()));
		}
		else
		{
			m_ActPointCostUI.SetActive(aIsNotOnlyScenario);
		}

		m_DiscountActPointText.text = string.Empty;
		m_DiscountActPoint.SetActive(false);
		m_SwitchAlphaTimeAndActPoint.Init(1.0f, 2.0f);

		if (m_QuestVO.m_battle_quest_mast_VO.battle_type != OutGameConst.BATTLE_TYPE_ONLY_SCENARIO)
		{
			// A discount is shown only while the campaign window is open and the base cost is
			// above zero. Otherwise the time/AP switch is reset.
			if (IsActPointCampaign() && m_QuestVO.cost > 0)
			{
				m_ActPointCostText.text = m_QuestVO.campaign_cost.ToString();
				// The rate is converted to a whole percent by truncation. Example: apply_value
				// 0.25 gives 25.
				m_DiscountActPointText.text = string.Format(text_mast_Proxy.Get_string("QUEST_DISCOUNT_ACT_POINT_TEXT"), (int)(m_QuestListVO.actPointCampaignVO.apply_value * 100.0));
				m_DiscountActPoint.SetActive(true);
			}
			else
			{
				m_SwitchAlphaTimeAndActPoint.ResetCanvasGroups();
			}
		}

		// Example: group 2 looks up key QUEST_LIST_CHARACTER_TYPE_TEXT_2. A group value that is
		// not defined in CharacterType leaves the text empty and logs an error.
		bool isLimitQuest = m_QuestVO.IsLimitQuest();
		m_LimitCharacterType.SetActive(isLimitQuest);
		m_SwitchAlphaActPointCostAndLimitCharaType.ResetCanvasGroups();
		if (isLimitQuest)
		{
			if (Enum.IsDefined(typeof(CharacterType), m_QuestVO.m_battle_quest_mast_VO.limit_chara_type_group))
			{
				string key = "QUEST_LIST_CHARACTER_TYPE_TEXT_" + a_QuestVO.m_battle_quest_mast_VO.limit_chara_type_group;
				m_LimitCharacterTypeText.text = text_mast_Proxy.Get_string(key);
			}
			else
			{
				m_LimitCharacterTypeText.text = string.Empty;
				m_BaseDebug.LogError("未定義のキャラクタータイプが設定されています：" + m_QuestVO.m_battle_quest_mast_VO.limit_chara_type_group);
			}
			m_SwitchAlphaActPointCostAndLimitCharaType.Init(1.0f, 2.0f);
		}

		// Stars are hidden when the quest has no missions. Otherwise they follow the only-scenario
		// rule used for the other roots.
		if (a_QuestVO.IsNullAllMission())
		{
			m_ObjectStarRoot.SetActive(false);
		}
		else
		{
			m_ObjectStarRoot.SetActive(aIsNotOnlyScenario);
		}

		m_ObjectDropRoot.SetActive(aIsNotOnlyScenario);
		m_ObjectRecommendedForce.SetActive(aIsNotOnlyScenario);
		m_InfoButtonCtrl.gameObject.SetActive(aIsNotOnlyScenario);
	}

	/// <summary>
	/// A null mission_clear list leaves every star as it was. Otherwise each entry shows or hides
	/// the star at the same index.
	/// </summary>
	public void SetStarDisPlay(QuestVO a_QuestVO)
	{
		//　星のミッション数は3固定
		if (a_QuestVO.mission_clear == null)
		{
			return;
		}

		for (int i = 0; i < a_QuestVO.mission_clear.Count; ++i)
		{
			m_Star[i].SetActive(a_QuestVO.mission_clear[i]);
		}
	}

	/// <summary>
	/// The callback receives m_Index and m_QuestVO as they are at click time, so it can be
	/// registered before or after Set.
	/// </summary>
	public void SetOnStartButtonClickCallback(Action<int, QuestVO> a_OnStartButtonClickCallback) { m_ButtonCtrl.SetOnPointerClickCallback(() => { a_OnStartButtonClickCallback(m_Index, m_QuestVO); }); }

	/// <summary>
	/// Accumulates smoothed frame time. Every 60 seconds it counts one more minute, re-renders the
	/// remaining time and re-checks the campaign. This runs even when the time-limit label is
	/// hidden.
	/// </summary>
	private void Update()
	{
		m_ElapseTime += Time.smoothDeltaTime;

		// 60秒経過したとき
		if (m_ElapseTime >= 60.0f)
		{
			m_ElapseTime = 0.0f;
			m_UpdateMinutes += 1;
			m_TimeLimitValueText.text = GetLimitTime(m_HeldLimitTime);

			// ほんとはイベント時間(アクポ減算キャンペーンの終了時刻)が来たときでいいが、タイミングが取れなのでupdateの中で判定する
			UpdateActPointCampaign();
		}
	}

	/// <summary>
	/// Only turns the discount off; a campaign that starts after Set is not picked up here.
	/// </summary>
	private void UpdateActPointCampaign()
	{
		if (m_QuestVO == null)
		{
			// このチェックをしないとSetListItemの初回のUpdate時にm_QuestVOがnullとなり不正な動きになる
			return;
		}

		if (!IsActPointCampaign())
		{
			// イベント終了
			m_ActPointCostText.text = m_QuestVO.cost.ToString();
			m_DiscountActPointText.text = string.Empty;
			m_DiscountActPoint.SetActive(false);
			m_SwitchAlphaTimeAndActPoint.ResetCanvasGroups();
		}
	}

	/// <summary>
	/// Converts the campaign bounds from Unix time to local DateTime and compares them with the
	/// server-based now. The result is true only strictly inside the window: exactly at the start
	/// or the end gives false.
	/// </summary>
	private bool IsActPointCampaign()
	{
		if (m_QuestListVO == null)
		{
			return false;
		}

		if (m_QuestListVO.actPointCampaignVO == null)
		{
			return false;
		}

		DateTime aCampaignFromTime = TimeUtil.UnixTimeToDateTime(m_QuestListVO.actPointCampaignVO.campaign_from_time).ToLocalTime();
		DateTime aCampaignToTime = TimeUtil.UnixTimeToDateTime(m_QuestListVO.actPointCampaignVO.campaign_to_time).ToLocalTime();
		double aSecondsFromCampaignStart = (TimeUtil.GetNowDateTimeForSv() - aCampaignFromTime).TotalSeconds;
		double aBeforeCampaignEnd = (aCampaignToTime - TimeUtil.GetNowDateTimeForSv()).TotalSeconds;
		if (aSecondsFromCampaignStart <= 0 || aBeforeCampaignEnd <= 0)
		{
			// キャンペーンは対象外
			return false;
		}

		return true;

	}

	/// <summary>
	/// Picks the largest non-zero unit after subtracting one minute per Update refresh since Set.
	/// Example: 1 day 5 h gives the day string with 1, and 3 h 20 m gives the hour string with 3.
	/// 45 m gives the minute string with 45. Zero or negative time falls through to the minute
	/// string with 0.
	/// </summary>
	private string GetLimitTime(long time)
	{
		//誤差がでないようにデフォルトは分の表示
		var ret = string.Format(m_HeldLimitTimeStrings[2], 0);

		//取得して差分を見ておく
		var offsetTime = TimeUtil.GetRemainTimeFromNowTime(time);

		//誤差補正
		offsetTime = offsetTime.Add(new TimeSpan(0, -m_UpdateMinutes, 0));

		//判定
		if (offsetTime.Days > 0)
		{
			//差が1日以上はそのまま
			ret = string.Format(m_HeldLimitTimeStrings[0], offsetTime.Days);
		}
		else if (offsetTime.Hours > 0)
		{
			//差が1時間以上はそのまま
			ret = string.Format(m_HeldLimitTimeStrings[1], offsetTime.Hours);
		}
		else if (offsetTime.Minutes > 0)
		{
			//1時間未満なら、残り時間に応じて分単位で表示
			ret = string.Format(m_HeldLimitTimeStrings[2], offsetTime.Minutes);
		}
		return ret;
	}

	/// <summary>
	/// Each yield resumes on the next frame, so rewards appear one per frame. m_ItemNum is set only
	/// after the last reward, and then the remaining slots are hidden.
	/// </summary>
	private IEnumerator CreateDropItemIcon()
	{
		int aMaxItemNum = DROP_ITEM_MAX;
		int aCount = 0;

		if (m_QuestVO != null && m_QuestVO.m_RewardList != null)
		{
			foreach (RewardBase RL in m_QuestVO.m_RewardList)
			{
				// エリアを表示
				m_QuestRewardPrefabCtrlList[aCount].gameObject.SetActive(true);
				// ドロップ先登録.
				m_QuestRewardPrefabCtrlList[aCount].Init(RL);

				++aCount;

				yield return true;
			}
		}

		m_ItemNum = aCount;

		// Every slot past the listed rewards, up to index DROP_ITEM_MAX - 1, is hidden.
		while (aCount < aMaxItemNum)
		{
			// エリアを非表示
			m_QuestRewardPrefabCtrlList[aCount].gameObject.SetActive(false);

			++aCount;
		}
	}

	/// <summary>
	/// The icon starts hidden, and a battle type that matches none of the four constants leaves it
	/// hidden.
	/// </summary>
	private void SetTypeIcon(string type)
	{
		m_ImageTypeIcon.gameObject.SetActive(false);

		if (type == OutGameConst.BATTLE_TYPE_LIMIT_TIME) SetIcon(TYPE_ID_LIMIT_TIME);
		else if (type == OutGameConst.BATTLE_TYPE_BOSS) SetIcon(TYPE_ID_BOSS);
		else if (type == OutGameConst.BATTLE_TYPE_BOSS_AND_LIMIT_TIME) SetIcon(TYPE_ID_LIMIT_TIME_AND_BOSS);
		else if (type == OutGameConst.BATTLE_TYPE_DEFENCE) SetIcon(TYPE_ID_DEFENCE);
	}

	/// <summary>
	/// The type id indexes both the sprite array and TYPE_ICON_POSITION, so the sprite order must
	/// follow the TYPE_ID constants from 0 to 3.
	/// </summary>
	private void SetIcon(int type)
	{
		m_ImageTypeIcon.gameObject.SetActive(true);
		m_ImageTypeIcon.sprite = m_SpriteTypeIcons[type];
		m_ImageTypeIcon.SetNativeSize();
		m_ImageTypeIcon.transform.localPosition = TYPE_ICON_POSITION[type];
	}
}
