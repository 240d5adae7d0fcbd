/*
 * Gathers out-game constants: reward, item and currency ids, quest values, PlayerPrefs keys,
 * settings, display values, emote quality tables, sound and voice cue names, and wait times. The
 * strings are compared with ids and keys exactly, so changing one changes what it matches or loses
 * values saved under it. Several arrays are parallel tables read by index and must keep equal
 * lengths. readonly fixes only each array reference; the elements can still be written, and any
 * write is seen by every user of the array.
 */
using System;
using UnityEngine;

/// <summary>
/// アウトゲーム共通の定数
/// </summary>
public static class OutGameConst
{
	#region 報酬・アイテム
	// 通貨（報酬種別とアイテムIDを兼ねる）
	public const string gold_coin		= "gold_coin";
	public const string silver_coin		= "silver_coin";
	public const string copper_coin		= "copper_coin";

	// 報酬種別
	public const string rewardtype_chara		= "chara";
	public const string rewardtype_accessory	= "accessory";
	public const string rewardtype_item			= "item";
	/// <summary>
	/// These alias the coin ids, so a coin's reward type and its item id are the same string.
	/// </summary>
	public const string rewardtype_gold_coin	= gold_coin;
	public const string rewardtype_silver_coin	= silver_coin;
	public const string rewardtype_copper_coin	= copper_coin;
	public const string rewardtype_soul			= "soul";
	public const string rewardtype_login_bonus	= "login_bonus";
	// キャラ報酬の入手方法：新規
	public const string rewardtype_chara_got_method_new = "new";

	// アイテム種別
	public const string item_type_gift		= "gft";
	public const string item_type_quest_key	= "quest_key";

	// アイテムのアイコン種別
	public const string item_icon_costume	= "cos";
	public const string item_icon_bg		= "bg";
	/// <summary>
	/// item_icon_gift holds the same string as item_type_gift, so the gift item type and its icon
	/// type match.
	/// </summary>
	public const string item_icon_gift		= "gft";
	public const string item_icon_consume	= "con";

	// イベントチケットのアイテムID
	public const string ITEM_NAME_EVENT_TICKET = "event_ticket";

	// サーバー画像が無いときに返る「？」画像（長さだけで比べる）
	public static readonly byte[] questionMarkPNG = new byte[0];

	// 所持カッパーの表示桁数
	public const int CopperStringLength = 7;
	// ショップの一度の購入上限
	public const int purchaseMaxCount = 99;
	// 交換所の選択数
	public const int exchangerSelectCountlowerLimit	= 1;
	public const int exchangerSelectCountOne		= 1;
	/// <summary>
	/// The select counts step by 1 and 10, and exchangerMaxChangeCount has the same value, 99, as
	/// purchaseMaxCount.
	/// </summary>
	public const int exchangerSelectCountTen		= 10;
	public const int exchangerMaxChangeCount		= 99;
	// 交換所の素材アイコンの並び（素材数_何番目）
	public static readonly Vector2 exchangerMaterialItemLayout1		= new Vector2(   0f, 0f);
	/// <summary>
	/// Icons sit 120 units apart on x with y at 0, centred on 0 for each material count: two sit at
	/// -60 and 60, three at -120, 0 and 120.
	/// </summary>
	public static readonly Vector2 exchangerMaterialItemLayout2_1	= new Vector2( -60f, 0f);
	public static readonly Vector2 exchangerMaterialItemLayout2_2	= new Vector2(  60f, 0f);
	public static readonly Vector2 exchangerMaterialItemLayout3_1	= new Vector2(-120f, 0f);
	public static readonly Vector2 exchangerMaterialItemLayout3_2	= new Vector2(   0f, 0f);
	public static readonly Vector2 exchangerMaterialItemLayout3_3	= new Vector2( 120f, 0f);
	public static readonly Vector2 exchangerMaterialItemLayout4_1	= new Vector2(-180f, 0f);
	public static readonly Vector2 exchangerMaterialItemLayout4_2	= new Vector2( -60f, 0f);
	public static readonly Vector2 exchangerMaterialItemLayout4_3	= new Vector2(  60f, 0f);
	public static readonly Vector2 exchangerMaterialItemLayout4_4	= new Vector2( 180f, 0f);
	/// <summary>
	/// For five materials the first five entries run from -240 to 240 in 120 steps; a sixth entry
	/// continues the step to 360.
	/// </summary>
	public static readonly Vector2 exchangerMaterialItemLayout5_1	= new Vector2(-240f, 0f);
	public static readonly Vector2 exchangerMaterialItemLayout5_2	= new Vector2(-120f, 0f);
	public static readonly Vector2 exchangerMaterialItemLayout5_3	= new Vector2(   0f, 0f);
	public static readonly Vector2 exchangerMaterialItemLayout5_4	= new Vector2( 120f, 0f);
	public static readonly Vector2 exchangerMaterialItemLayout5_5	= new Vector2( 240f, 0f);
	public static readonly Vector2 exchangerMaterialItemLayout5_6	= new Vector2( 360f, 0f);
	// 交換所の警告色
	public static readonly Color exchangeWarningColor	= Color.red;
	public static readonly Color warningOutLineColor	= Color.red;
	#endregion

	#region クエスト
	// バトル種別
	public const string BATTLE_TYPE_ONLY_SCENARIO		= "only_scenario";
	public const string BATTLE_TYPE_LIMIT_TIME			= "limit_time";
	/// <summary>
	/// boss_and_limit_time is a value of its own, so a check for boss or for limit_time alone will
	/// not match it.
	/// </summary>
	public const string BATTLE_TYPE_BOSS				= "boss";
	public const string BATTLE_TYPE_BOSS_AND_LIMIT_TIME	= "boss_and_limit_time";
	public const string BATTLE_TYPE_DEFENCE				= "defence";
	// パーティの数
	public const int MAX_PARTY_COUNT = 10;
	// 新規ユーザーに見せるシナリオ
	public static readonly string[] firstUserScenarioIds = { "first_user_scenario_1", "first_user_scenario_2", "first_user_scenario_3", "first_user_scenario_4" };
	// 新規ユーザーのキャラ
	public static readonly string[] defaultCharaIdList = { "c00010" };
	#endregion

	#region 端末保存のキー
	/// <summary>
	/// Each key's string is its own name; changing a string makes values already saved under it
	/// unreadable.
	/// </summary>
	public const string flag_IsDownloadAll					= "flag_IsDownloadAll";
	public const string flag_FinishedMovieDownload			= "flag_FinishedMovieDownload";
	/// <summary>
	/// Every key in this region is distinct, so no two saved values overwrite each other.
	/// </summary>
	public const string keySaveUserId						= "keySaveUserId";
	public const string keySpecialCharaChangeHelpDialogOpend	= "keySpecialCharaChangeHelpDialogOpend";
	public const string key_ClearAllQuest					= "key_ClearAllQuest";
	public const string key_CompleteLineLinkMission			= "key_CompleteLineLinkMission";
	public const string key_CompleteTwitterLinkMission		= "key_CompleteTwitterLinkMission";
	public const string key_DrawedLineLinkWarningDialog		= "key_DrawedLineLinkWarningDialog";
	public const string key_GpgsIsAutologinSkip				= "key_GpgsIsAutologinSkip";
	public const string key_LastLoginMonth					= "key_LastLoginMonth";
	public const string key_QuestRecordDatas				= "key_QuestRecordDatas";
	public const string key_SaveJumpQuestInfo				= "key_SaveJumpQuestInfo";
	public const string key_SaveQuestPageHierarchy			= "key_SaveQuestPageHierarchy";
	public const string key_SaveQuestPageOpenEventIds		= "key_SaveQuestPageOpenEventIds";
	public const string myPageShowReviewKey					= "myPageShowReviewKey";
	public const string advAutoModeKey						= "advAutoModeKey";
	public const string settingAdvMessageSpeedPrefsKey		= "settingAdvMessageSpeedPrefsKey";
	public const string charasortvo_info_pprefs_key			= "charasortvo_info_pprefs_key";
	public const string charasortvo_party_pprefs_key		= "charasortvo_party_pprefs_key";
	public const string charasortvo_request_pprefs_key		= "charasortvo_request_pprefs_key";
	#endregion

	#region 設定
	// 音量の保存キーと初期値（Adx2Const.CATEGORY の順：BGM, SE, VOICE）
	public static readonly string[] settingSoundPrefsKeys		= { "SETTING_SOUND_BGM", "SETTING_SOUND_SE", "SETTING_SOUND_VOICE" };
	/// <summary>
	/// Default volumes are all 1 and pair by index with the keys above; both arrays hold three
	/// entries.
	/// </summary>
	public static readonly float[] settingSoundDefaultValues	= { 1f, 1f, 1f };
	public const string settingBgmName = "bgm_setting";
	// スイッチの文字色
	public static readonly Color settingSwitchTextColor_On	= Color.white;
	public static readonly Color settingSwitchTextColor_Off	= Color.gray;
	// ヘッダーを前面に出すときの表示順
	public const int frontUIHeader = 1;
	#endregion

	#region 表示
	// 警告文の縁取り色
	public static readonly Color Warning_Text_Outline_color = Color.red;
	// 一括受け取りボタンの文字と縁取りの色
	public static readonly Color ValidCollectivelyReceiveColorText		= Color.white;
	/// <summary>
	/// The valid and invalid states share the black outline and differ only in text color, white
	/// against gray.
	/// </summary>
	public static readonly Color ValidCollectivelyReceiveColorOutline	= Color.black;
	public static readonly Color InvalidCollectivelyReceiveColorText	= Color.gray;
	public static readonly Color InvalidCollectivelyReceiveColorOutline	= Color.black;
	// ゲージの動き方
	public const TweenEaseType DefaultGaugeEaseType = TweenEaseType.linear;
	// 依頼演出のキャラの表示順
	public const int RequestStartEndRendition_CharaSortOrder = 1;
	// プールしたアイテムの寿命（シーン切り替えの回数）
	public const int itemPoolLife = 3;
	// ログインボーナスの背景
	public const string loginBonusBackgroundId		= "login_bonus_bg";
	public const string loginBonusFrontBackgroundId	= "login_bonus_front_bg";
	/// <summary>
	/// LoginBonusIcon waits this many seconds, 1, after playing the taken mark before it clears
	/// isAnimating.
	/// </summary>
	public const float loginBonusBGAnimationSpan	= 1f;
	// マイページの背景（昼・夜）
	public const string mypageBackground_hiru = "mypage_hiru";
	public const string mypageBackground_yoru = "mypage_yoru";
	// 時間帯（午前・午後・夜・深夜）
	public static readonly TimeSpan gozen1	= new TimeSpan( 5,  0,  0);
	/// <summary>
	/// Each band ends one second before the next starts, so the four bands cover the whole day in
	/// whole seconds: 0:00 to 4:59:59, 5:00 to 11:59:59, 12:00 to 17:59:59 and 18:00 to 23:59:59.
	/// </summary>
	public static readonly TimeSpan gozen2	= new TimeSpan(11, 59, 59);
	public static readonly TimeSpan gogo1	= new TimeSpan(12,  0,  0);
	public static readonly TimeSpan gogo2	= new TimeSpan(17, 59, 59);
	public static readonly TimeSpan yoru1	= new TimeSpan(18,  0,  0);
	public static readonly TimeSpan yoru2	= new TimeSpan(23, 59, 59);
	public static readonly TimeSpan shinya1	= new TimeSpan( 0,  0,  0);
	public static readonly TimeSpan shinya2	= new TimeSpan( 4, 59, 59);
	#endregion

	#region エモート
	// 画質（SVO.m_EmoteQualityState の順）ごとのテクスチャサイズとメッシュ分割
	public static readonly int[] emoteQualitySizes			= { 512, 1024, 2048 };
	/// <summary>
	/// Indexed by quality like the sizes above; the lowest quality halves the mesh division and the
	/// other two use it as is.
	/// </summary>
	public static readonly float[] emoteMeshDivisionRatio	= { 0.5f, 1f, 1f };
	/// <summary>
	/// Vector3.one leaves normal emotes at their own scale.
	/// </summary>
	public static readonly Vector3 normalEmoteScale			= Vector3.one;
	// 口パク
	public const float InitialVolume	= 1f;
	public const float InitialPitch		= 1f;
	public const float InitialMouseSize	= 1f;
	/// <summary>
	/// Starting lip-sync values: volume, pitch and mouth size at 1, with a talk span of 0.1.
	/// </summary>
	public const float InitialTalkSpan	= 0.1f;
	// タッチ判定のID
	public const int touchRectId_Body	= 1;
	public const int touchRectId_Bust	= 2;
	#endregion

	#region サウンド
	public const string TUTORIAL_LOADING_BGM_NAME	= "bgm_tutorial_loading";
	public const string infoBgmKey					= "bgm_character_info";
	public const string bgm_Shop					= "bgm_shop";
	// SE
	public const string burnishPressedSE			= "se_burnish_pressed";
	public const string giftingMarvelousSEKey		= "se_gifting_marvelous";
	public const string giftingNormalSEKey			= "se_gifting_normal";
	public const string loginBonusFallListSEKey		= "se_login_bonus_fall_list";
	public const string loginBonusGetItemSEKey		= "se_login_bonus_get_item";
	public const string requestWalkingSE			= "se_request_walking";
	public const string rewardGetSE_CopperCoin		= "se_reward_get_copper_coin";
	public const string rewardGetSE_GoldCoin		= "se_reward_get_gold_coin";
	public const string rewardGetSE_NewItem			= "se_reward_get_new_item";
	public const string rewardGetSE_OtherItem		= "se_reward_get_other_item";
	public const string se_QuestClearMission		= "se_quest_clear_mission";
	public const string se_QuestResultCharaLevelUp	= "se_quest_result_chara_level_up";
	public const string se_QuestResultExpCountUp	= "se_quest_result_exp_count_up";
	public const string se_QuestResultStatusUp		= "se_quest_result_status_up";
	public const string se_ShopPurchaseGold			= "se_shop_purchase_gold";
	public const string sortieButtonSE				= "se_sortie_button";
	public const string treasureBoxOpenSE_Normal	= "se_treasure_box_open_normal";
	public const string treasureBoxOpenSE_Rare		= "se_treasure_box_open_rare";
	public const string trustLevelupSE				= "se_trust_level_up";

	/// <summary>
	/// 共通SE（SoundManagerCtrl.PlayCommonSE の番号）
	/// </summary>
	public static class CommonCue
	{
		public const int contents_open = 5;	// SoundManagerCtrl.COMMON_SE_OPEN
	}
	#endregion

	#region ボイス
	// タイトルコールとゲーム開始のボイス（同じ番号で組）
	public static readonly string[] voice_titles		= { "v0002" };
	/// <summary>
	/// Title and game start voices pair by index, so both arrays need the same length; each holds
	/// one entry.
	/// </summary>
	public static readonly string[] voice_gameStarts	= { "v0001" };
	// 信頼度ごとのボイス（1～9）
	public static readonly string[] trustLevelVoiceArray = {
		"trust_level_1", "trust_level_2", "trust_level_3",
		"trust_level_4", "trust_level_5", "trust_level_6",
		"trust_level_7", "trust_level_8", "trust_level_9",
	};
	/// <summary>
	/// trustLevelVoiceArray must stay declared above these keys: static fields initialise in text
	/// order, and indexing it while it is still null would throw the first time OutGameConst is
	/// used. The index is the level minus one, so level 4 reads element 3.
	/// </summary>
	public static readonly string trustLevelOneVoiceKey		= trustLevelVoiceArray[0];
	public static readonly string trustLevelFourVoiceKey	= trustLevelVoiceArray[3];
	public static readonly string trustLevelSevenVoiceKey	= trustLevelVoiceArray[6];
	// 贈り物で信頼度が上がったとき
	public const string giftingTrustLevelUpFiveVoiceKey		= "gifting_trust_level_up_5";
	public const string giftingTrustLevelUpSixVoiceKey		= "gifting_trust_level_up_6";
	public const string giftingTrustLevelUpSevenVoiceKey	= "gifting_trust_level_up_7";
	// 贈り物の結果：大成功
	public const string giftingMarvelous = "marvelous";
	// マイページ
	public const string myPageGozenVoiceKey		= "mypage_gozen";
	public const string myPageGogoVoiceKey		= "mypage_gogo";
	public const string myPageYoruVoiceKey		= "mypage_yoru";
	public const string myPageShinyaVoiceKey	= "mypage_shinya";
	public const string myPageFatigueVoiceKey	= "mypage_fatigue";
	public const string myPageLeftVoiceKey		= "mypage_left";
	public const string myPageLeaveVoiceKey1	= "mypage_leave_1";
	public const string myPageLeaveVoiceKey2	= "mypage_leave_2";
	public const string requestEndVoiceKey		= "request_end";
	public const string commonBadmoodVoiceKey	= "common_badmood";
	public const string abnomalStateCharaTouchVoiceKey_Bust		= "abnomal_state_touch_bust";
	public const string abnomalStateCharaTouchVoiceKey_Other	= "abnomal_state_touch_other";
	public const string infoBoardVoiceButtonVoiceKey	= "info_board_voice_button_1";
	public const string infoBoardVoiceButtonVoiceKey2	= "info_board_voice_button_2";
	// ナビキャラが代役のときのボイス
	public static readonly string[] NaviCharaSubstituteVoices = { "navi_substitute_1", "navi_substitute_2", "navi_substitute_3" };
	// キャラ閲覧のボイス
	public static readonly string[] characterViewVoiceList = { "character_view_1", "character_view_2", "character_view_3" };
	// ショップ
	public static readonly string[] shopTopViewVoiceList				= { "shop_top_view_1", "shop_top_view_2" };
	public static readonly string[] shopExchangeTopViewVoiceList		= { "shop_exchange_top_view_1", "shop_exchange_top_view_2" };
	public static readonly string[] shopItemListViewVoiceList			= { "shop_item_list_view_1", "shop_item_list_view_2" };
	public static readonly string[] shopAddedNewExchangeItemVoiceList	= { "shop_added_new_exchange_item_1", "shop_added_new_exchange_item_2" };
	public static readonly string[] shopLeaveVoiceList					= { "shop_leave_1", "shop_leave_2" };
	public const string shopAfterPurchaseVoice	= "shop_after_purchase";
	public const string shopConfirmExchangeItem	= "shop_confirm_exchange_item";
	public const string shopResultExchangeItem	= "shop_result_exchange_item";
	#endregion

	#region 待ち時間（秒）
	/// <summary>
	/// The my page and the shop use the same pair of leave waits, 10 and 30 seconds.
	/// </summary>
	public const float myPageLeaveNoVoiceWaitTime		= 10f;
	public const float myPageLeaveWithVoiceWaitTime		= 30f;
	public const float shopLeaveNoVoiceWaitTime			= 10f;
	public const float shopLeaveWithVoiceWaitTime		= 30f;
	public const float LeaveAnimPlayTime				= 3f;
	public const float MessageOpenTime					= 5f;
	public const float burnishCancelMessageCloseDelayTime	= 2f;
	public const float CharaLevelUpVoiceDelayTime		= 1f;
	public const float CharaTrustUpVoiceDelayTime		= 1f;
	public const float UserLevelUpVoiceDelayTime		= 1f;
	#endregion
}
