/*
 * Holds the game's shared state as public static fields that any code can read or replace: session
 * and connection values, the server's time and version data, the player's data, quest and battle
 * picks, server asset records and screen settings. SetServerTime records the server clock and its
 * gap to this device's UTC clock, then marks that gap ready. SetDefault rebuilds the player
 * objects, empties the quest and request lists in place, drops the battle and proposal picks and
 * runs both jump resets. The session fields, assets, shop data and most settings keep their values
 * through SetDefault.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Server Value Object: the static store of what the server sent and of the state the screens hand on to each other.
/// The proxies fill it from the API replies; BaseProxy refreshes the envelope's values (time, versions, digests) on every reply.
/// </summary>
public static class SVO
{
	// ---- connection and session ----
	public static ServerDefineType server_define_type = ServerDefineType.None;
	/// <summary>
	/// SetDefault empties CalledAPIName, but leaves the other connection values here alone, so they
	/// survive a return to the title.
	/// </summary>
	public static string uuid = string.Empty;
	public static string salt = string.Empty;
	public static string session = string.Empty;
	public static long session_expire;
	public static long user_id;
	public static string transaction_id = string.Empty;
	public static string sakasho_player_token = string.Empty;
	public static string pushNortificationToken = string.Empty;
	public static string CalledAPIName = string.Empty;
	public static bool IsDummyProxy;
	public static float last_api_call_time;
	public static string m_MaintenanceMessage = string.Empty;

	// ---- envelope: time, versions, digests ----
	public static long server_time;
	/// <summary>
	/// Server time minus device UTC time, as set by SetServerTime. If the server reports 12:00:05
	/// while the device reads 12:00:00, the gap is +5 s. The gap stays zero and isReadyTimeGapForSv
	/// stays false until the first SetServerTime call, and SetDefault clears neither.
	/// </summary>
	public static TimeSpan timeGapForSv;
	public static bool isReadyTimeGapForSv;
	public static int masterVersion;
	public static string fileListName = string.Empty;
	public static string prevFileListName = string.Empty;
	public static string requiredAppVersion = string.Empty;
	public static string latestAppVersion = string.Empty;
	/// <summary>
	/// These lists start empty rather than null, and SetDefault leaves them untouched.
	/// </summary>
	public static List<string> latestCodeDigest = new List<string>();
	public static List<string> olderCodeDigest = new List<string>();
	public static List<string> codeSignatures = new List<string>();
	public static string m_SakashoAssetBaseUrl = string.Empty;

	// ---- player data ----
	public static CommonVO common_defines = new CommonVO();
	/// <summary>
	/// SetDefault swaps these for new objects instead of clearing them, so a reference kept
	/// elsewhere still points at the old data.
	/// </summary>
	public static UserDataVO user_data = new UserDataVO();
	public static FriendDataVO friend_data = new FriendDataVO();
	/// <summary>
	/// SetDefault does not reset m_UserInfoPageData, m_UserInfoViewData or m_MemberRecord. The user
	/// info page reads m_MemberRecord once its record call has finished.
	/// </summary>
	public static UserDataVO m_UserInfoPageData = new UserDataVO();
	public static UserInfoViewData m_UserInfoViewData = new UserInfoViewData();
	public static MemberRecordVO m_MemberRecord = new MemberRecordVO();
	public static MypageDataVO mypageDataVo = new MypageDataVO();
	public static CharaListVO chara_list = new CharaListVO();
	public static CharaVO on_view_chara = new CharaVO();
	/// <summary>
	/// Starts null and SetDefault does not rebuild it; isfavoriteCharaDeserialized starts false.
	/// </summary>
	public static Dictionary<string, object> favoriteCharaDictionary;
	public static bool isfavoriteCharaDeserialized;
	public static AccessoryListVO accessory_list = new AccessoryListVO();
	/// <summary>
	/// Static initialisers run in order the first time SVO is used, so this load happens once, at
	/// that moment; SetDefault does not reload it.
	/// </summary>
	public static List<long> m_KnownAccessoryUniqueIDs = AccessoryProxy.LoadKnownAccessoryUniqueIDs();
	public static ItemListVO item_list = new ItemListVO();
	public static PartyListVO party_list = new PartyListVO();
	public static PresentListVO m_PresentList = new PresentListVO();
	public static int m_NewsCnt;
	public static int m_AchievementNotReceiveCnt;

	// ---- quests and battle ----
	public static List<QuestPartVO> main_quests = new List<QuestPartVO>();
	public static List<EventChapterListVO> event_chapters = new List<EventChapterListVO>();
	public static List<HelperVO> helper_list = new List<HelperVO>();
	/// <summary>
	/// Null until a battle is set up; SetDefault sets all four back to null.
	/// </summary>
	public static QuestVO battle_quest;
	public static PartyVO battle_party;
	public static HelperVO battle_helper;
	public static CoopPartyVO battle_coop_party;
	public static string battle_quest_list_type = string.Empty;
	public static bool is_battle_actpoint_campaign;
	public static QuestStartResponseVO m_QuestStartResponseVO;
	public static QuestRegisterBattleVO m_QuestRegisterBattleVO;
	public static QuestRegisterResponseVO m_QuestRegisterResponseVO;
	public static List<bool> m_IsNewRewardItems = new List<bool>();
	public static bool m_BattleRetriedFlg;
	public static bool m_IsExpBoost;
	public static QuestListVO m_SelectQuestListVO;
	public static QuestVO m_SelectQuestVO;
	public static HelperVO m_SelectHelperVO;
	public static int m_SelectChapterCategoryId;
	public static int m_SelectChapterNo;
	public static int m_SelectQuestPartNo;
	public static int m_MoveNormalQuestPartCount;
	public static int m_QuestDifficulty;
	public static FavoriteCharaIndex m_HelperListTab = FavoriteCharaIndex.MAIN;
	public static int m_TransratePartyNo;
	public static int QuestJumpState;
	public static Dictionary<string, object> m_JumpInfoToScene;
	public static string[] m_DifficultyStrings = { "EASY", "NORMAL", "HARD" };

	// ---- server assets (banners and images kept on the device) ----
	public static LocalServerAssetData m_HomeBannerDatas;
	public static LocalServerAssetData m_GachaBannerDatas;
	public static LocalServerAssetData m_GachaTopImageDatas;
	public static LocalServerAssetData m_GachaDetailImageDatas;
	public static LocalServerAssetData m_MissionBannerImageDatas;
	public static LocalServerAssetData m_QuestCategoryButtonDatas;
	public static LocalServerAssetData m_NormalQuestPartButtonDatas;
	public static LocalServerAssetData m_eventChapterImageDatas;
	public static LocalServerAssetData m_eventBgImageDatas;
	public static LocalServerAssetData m_eventHelpImageDatas;
	public static LocalServerAssetData m_eventBossImageDatas;
	public static string m_NormalQuestButtonUrl = string.Empty;
	public static string m_SpecialQuestButtonUrl = string.Empty;
	public static string m_EventQuestButtonUrl = string.Empty;
	public static long m_NormalQuestButtonUpdateTime;
	public static long m_SpecialQuestButtonUpdateTime;
	public static long m_EventQuestButtonUpdateTime;
	public static long m_NormalQuestButtonLastUpdateTime;
	public static long m_SpecialQuestButtonLastUpdateTime;
	public static long m_EventQuestButtonLastUpdateTime;
	public static bool m_IsShopSaleByBanner;

	// ---- requests ----
	public static List<RequestSlotVO> request_slots = new List<RequestSlotVO>();
	public static List<RequestTypeVO> request_types = new List<RequestTypeVO>();
	public static RequestProposalVO request_proposal;
	public static List<long> complete_request_no = new List<long>();

	// ---- shop, gacha, exchange, missions ----
	public static ShopItemListVO shop_item_list;
	public static ShopItemListVO happy_item_list;
	public static ShopIapListVO shop_iap_list;
	public static GoldShopListVO gold_shop = new GoldShopListVO();
	public static PurchaseSyncResponseVO purchase_sync_response;
	public static SkillExtensionResponseVO skill_extension_response;
	public static EquipExtensionResponseVO equip_extension_response;
	public static List<GachaGroupVO> m_GachaList;
	public static List<ExchangerVO> m_ExchangerList;
	public static List<RewardBase> m_ExchangeRewardList = new List<RewardBase>();
	public static bool m_TransformShopToExchange;
	public static DailyMissionListVO dailyMission_list = new DailyMissionListVO();
	public static DailyMissionRewardVO dailyMission_reward;
	public static AchievementListVO achievement_list = new AchievementListVO();
	public static List<AchievementListVO> event_achievement_list = new List<AchievementListVO>();
	public static AchievementListVO gpgs_achievement_list = new AchievementListVO();
	public static AchievementRewardVO achievement_reward;
	public static List<RewardBase> m_TutorialRewardList = new List<RewardBase>();

	// ---- character screens ----
	public static CharacterInfoType m_CharacterInfoType = CharacterInfoType.Normal;
	public static string m_TransrateCharacterInfoId;
	public static CharaSortVO m_CharaSortVO = new CharaSortVO();
	public static GiftingResponseVo m_GiftingResponseVo;
	public static chara_gift_mast_VO m_Chara_gift_mast;
	public static ItemVO m_Chara_Gift_ItemVo_For_Log;
	public static bool IsEndBurnishMessageOpen;
	public static bool m_CallCharaProxyList;
	public static bool m_CallPartyProxyList;
	public static bool m_CallItemBoxProxyList;
	public static bool m_CallAccessoryProxyList;

	// ---- story scenes ----
	public static clsParsedScript _AdventureScriptParsed;
	public static bool _AdventureIsReady;
	public static string _AdventureCharaID = string.Empty;
	public static string _AdventureScenarioID = string.Empty;
	public static bool _AdventureCallCsRead;
	public static string _AdventureRestorerStageBgmID;
	public static int _AdventureSelectorReturnValue = ScriptCommandConst.ANSWER_DEFAULT;

	// ---- screens and settings ----
	public static long m_TargetUserId;
	public static int m_FollowBy;
	/// <summary>
	/// Starts true and is passed to the user info dialog's Create as its last argument.
	/// </summary>
	public static bool m_EnableFollowAndBlock = true;
	public static bool m_IsSceneAdditive;
	public static bool m_IsVisitMyPageOnce;
	public static bool m_IsQuitApplicationAtTittle;
	public static bool m_DrawLineLinkWarningDialog;
	public static int m_PresentBoxViewType;
	public static bool m_PresentBoxIsAscendingOrder;
	public static bool m_PresentBoxIsExpireOrder;
	public static int m_IsPlaySetting_HomeBadMode;
	public static int m_IsPlaySetting_HomeCompletedReq;
	public static int m_IsPlaySetting_HomeProposalReq;
	/// <summary>
	/// SetDefault puts m_FPS and m_BattleFPS back to 30; the other values in this group keep
	/// theirs.
	/// </summary>
	public static int m_FPS = 30;
	public static int m_BattleFPS = 30;
	public static int m_vSyncCount;
	public static EmoteQualityState m_EmoteQualityState = EmoteQualityState.High;
	public static bool m_EmoteStepUpdate;
	public static bool view_emote_by_render_rexture;

	/// <summary>
	/// Takes the server's time (unix ms) and keeps the gap to this device's clock, so TimeUtil can tell the server's now.
	/// </summary>
	public static void SetServerTime(long time)
	{
		server_time = time;
		// Subtracts the device's current UTC time from the server time, so whatever time the reply
		// spent in transit is folded into the gap.
		timeGapForSv = TimeUtil.UnixTimeToDateTime(time) - DateTime.UtcNow;
		isReadyTimeGapForSv = true;
	}

	/// <summary>The character whose emotes are shown: the player's own one of that id, else the one on view (the navigator,
	/// or the favourite before the character list is loaded).</summary>
	public static CharaVO GetEmoteIdByCharaId(string chara_id)
	{
		// The character list wins. Only when it has no match is on_view_chara used, and only if
		// its chara_id equals the one asked for; otherwise the result is null. Example: asking for
		// an id absent from the list while on_view_chara has that id returns on_view_chara.
		return chara_list.GetCharaVOByCharaId(chara_id) ?? (on_view_chara != null && on_view_chara.chara_id == chara_id ? on_view_chara : null);
	}

	/// <summary>True when the version part a is greater than b (compared as numbers).</summary>
	public static bool IsMoreThanVersion(string a, string b)
	{
		// int.Parse throws on null, non-numeric or out-of-range text, so both parts must be plain
		// integers. Compared as numbers, "10" against "9" gives true, where ordinal string order
		// would rank "10" below "9".
		return int.Parse(a) > int.Parse(b);
	}

	/// <summary>True when the version part a is less than b (compared as numbers).</summary>
	public static bool IsLessThanVersion(string a, string b)
	{
		// Parses the same way as IsMoreThanVersion; equal parts such as "3" and "03" both parse to
		// 3, so both methods return false for them.
		return int.Parse(a) < int.Parse(b);
	}

	/// <summary>Forgets where the quest page was left, so it opens at its top.</summary>
	public static void ResetJumpQuestPageHierarchy()
	{
		// Zero and null stand for no chapter, part or list picked, which leaves the quest page at
		// its top.
		m_SelectChapterCategoryId = 0;
		m_SelectChapterNo = 0;
		m_SelectQuestPartNo = 0;
		m_MoveNormalQuestPartCount = 0;
		m_SelectQuestListVO = null;
		m_SelectQuestVO = null;
	}

	/// <summary>Forgets the party screen's return to the quest page.</summary>
	public static void ResetJumpPartyFromQuest()
	{
		// Clears the three values together, so no part of an earlier return from the party screen
		// is left behind.
		QuestJumpState = 0;
		m_SelectHelperVO = null;
		m_TransratePartyNo = 0;
	}

	/// <summary>
	/// Back to the values of a fresh start, as the title screen begins: the player's data is read anew after sign-in.
	/// The session stays (AllaLin.ResetStatus drops it).
	/// </summary>
	public static void SetDefault()
	{
		CalledAPIName = string.Empty;
		m_FPS = 30;
		m_BattleFPS = 30;
		common_defines = new CommonVO();
		user_data = new UserDataVO();
		friend_data = new FriendDataVO();
		chara_list = new CharaListVO();
		on_view_chara = new CharaVO();
		accessory_list = new AccessoryListVO();
		item_list = new ItemListVO();
		party_list = new PartyListVO();
		main_quests.Clear();
		event_chapters.Clear();
		helper_list.Clear();
		request_slots.Clear();
		request_types.Clear();
		request_proposal = null;
		battle_quest = null;
		battle_party = null;
		battle_helper = null;
		battle_coop_party = null;
		// Both jump resets run last, so after a restart the quest page opens at its top and no
		// party return is pending.
		ResetJumpQuestPageHierarchy();
		ResetJumpPartyFromQuest();
	}
}
