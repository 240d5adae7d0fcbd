/*
 * Wraps the quest-related server calls: the quest list, the helper list, starting a quest,
 * registering its result, marking a scenario read, event point rewards and the archive of cleared
 * story quests. Each public call builds a request dictionary and hands it to one of the static
 * BaseProxy fields. Its success lambda deserializes the response into shared state on SVO, and
 * both lambdas set that proxy's m_callback_task_finish flag. When SVO.IsDummyProxy is set, an
 * embedded JSON constant replaces the delivered response. QuestRegister reads the quest number and
 * drop tokens that QuestStart stored, so a start must come first. PlayerPrefs helpers persist
 * event id lists and the quest page position.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

//クエストがらみの通信を行う
public static class QuestProxy
{
	#region プロキシ
	/// <summary>
	/// There is one BaseProxy per server API, and each is reused for every call to that API. The
	/// success and error lambdas both set its m_callback_task_finish flag, so callers can poll the
	/// flag to learn that an exchange has ended, whatever its outcome.
	/// </summary>
	public static BaseProxy m_List = new BaseProxy();
	public static BaseProxy m_Helper = new BaseProxy();
	public static BaseProxy m_QuestRegister = new BaseProxy();
	public static BaseProxy m_QuestStart = new BaseProxy();
	public static BaseProxy m_ScenarioReadCall = new BaseProxy();
	/// <summary>
	/// This buffer is shared by every call of Save_ViewedEventIds. Its Length is reset to zero at
	/// the start of each save, so text from an earlier save cannot leak into the next stored
	/// string.
	/// </summary>
	private static StringBuilder m_EventIds = new StringBuilder();
	public static BaseProxy m_EventRewardListCall = new BaseProxy();
	public static BaseProxy m_ArchiveCleardScenarioQuestListProxy = new BaseProxy();
	#endregion
	#region クエスト一覧
	//-------------------------------------------------------------
	//レスポンス例
	//-------------------------------------------------------------
	private const string List_DummyResponse =
		"{\"event\":{\"E1\":[{\"chapter\":[{\"remain_quest\":1,\"flag\":\"new\",\"chapter_id\":\"e17610\",\"free_quest\":[{\"dificality\":[{\"clear_cnt\":0,\"battle_item_info\":\"i17060102:5\",\"cost\":0,\"flag\":\"new\",\"reward_order\":[\"first_clear\",\"drop_reward\"],\"drop_reward\":[{\"reward_type\":\"item\",\"item_id\":\"i17060101\",\"item_type\":\"gacha_ticket\",\"cnt\":1},{\"reward_type\":\"accessory\",\"accessory_id\":\"r20200201\"},{\"reward_type\":\"item\",\"item_id\":\"i21111\",\"item_type\":\"material\",\"cnt\":1},{\"reward_type\":\"item\",\"item_id\":\"i21101\",\"item_type\":\"material\",\"cnt\":1}],\"continue_cnt\":-1,\"dificality\":1,\"first_clear\":[{\"reward_type\":\"silver_coin\",\"silver_coin\":2}],\"limit_rank\":1,\"mission_clear\":[false,false,false]},{\"clear_cnt\":2,\"battle_item_info\":\"i17060102:10\",\"cost\":0,\"flag\":\"new\",\"reward_order\":[\"first_clear\",\"drop_reward\"],\"drop_reward\":[{\"reward_type\":\"item\",\"item_id\":\"i17060101\",\"item_type\":\"gacha_ticket\",\"cnt\":1},{\"reward_type\":\"accessory\",\"accessory_id\":\"r20200201\"},{\"reward_type\":\"item\",\"item_id\":\"i21112\",\"item_type\":\"material\",\"cnt\":1},{\"reward_type\":\"item\",\"item_id\":\"i21102\",\"item_type\":\"material\",\"cnt\":1}],\"continue_cnt\":-1,\"dificality\":2,\"first_clear\":[{\"reward_type\":\"silver_coin\",\"silver_coin\":2}],\"limit_rank\":1,\"mission_clear\":[false,false,false]},{\"clear_cnt\":3,\"battle_item_info\":\"i17060102:15\",\"cost\":0,\"flag\":\"new\",\"reward_order\":[\"first_clear\",\"drop_reward\"],\"drop_reward\":[{\"reward_type\":\"item\",\"item_id\":\"i17060101\",\"item_type\":\"gacha_ticket\",\"cnt\":1},{\"reward_type\":\"accessory\",\"accessory_id\":\"r20200201\"},{\"reward_type\":\"item\",\"item_id\":\"i21113\",\"item_type\":\"material\",\"cnt\":1},{\"reward_type\":\"item\",\"item_id\":\"i21103\",\"item_type\":\"material\",\"cnt\":1}],\"continue_cnt\":-1,\"dificality\":3,\"first_clear\":[{\"reward_type\":\"silver_coin\",\"silver_coin\":2}],\"limit_rank\":1,\"mission_clear\":[false,false,false]},{\"clear_cnt\":4,\"battle_item_info\":\"i17060102:20\",\"cost\":0,\"flag\":\"new\",\"reward_order\":[\"first_clear\",\"drop_reward\"],\"drop_reward\":[{\"reward_type\":\"item\",\"item_id\":\"i17060101\",\"item_type\":\"gacha_ticket\",\"cnt\":1},{\"reward_type\":\"accessory\",\"accessory_id\":\"r40300201\"},{\"reward_type\":\"item\",\"item_id\":\"i21113\",\"item_type\":\"material\",\"cnt\":1},{\"reward_type\":\"item\",\"item_id\":\"i21103\",\"item_type\":\"material\",\"cnt\":1}],\"continue_cnt\":-1,\"dificality\":4,\"first_clear\":[{\"reward_type\":\"silver_coin\",\"silver_coin\":2}],\"limit_rank\":1,\"mission_clear\":[false,false,false]}],\"quest_id\":\"e17610-f00001\"}],\"quest\":[]},{\"remain_quest\":4,\"chapter_id\":\"e17611\",\"free_quest\":[],\"quest\":[{\"dificality\":[{\"cost\":0,\"flag\":\"cleared\",\"reward_order\":[],\"continue_cnt\":-1,\"dificality\":1,\"limit_rank\":1,\"mission_clear\":[]},{\"cost\":0,\"flag\":\"new\",\"reward_order\":[],\"continue_cnt\":-1,\"dificality\":3,\"limit_rank\":1,\"mission_clear\":[]}],\"quest_id\":\"e17611-q00000\"},{\"dificality\":[{\"cost\":5,\"flag\":\"cleared\",\"reward_order\":[\"first_clear\",\"drop_reward\"],\"drop_reward\":[{\"reward_type\":\"item\",\"item_id\":\"i17060102\",\"item_type\":\"gacha_ticket\",\"cnt\":1},{\"reward_type\":\"item\",\"item_id\":\"i17060101\",\"item_type\":\"gacha_ticket\",\"cnt\":1},{\"reward_type\":\"item\",\"item_id\":\"i21101\",\"item_type\":\"material\",\"cnt\":1},{\"reward_type\":\"item\",\"item_id\":\"i21111\",\"item_type\":\"material\",\"cnt\":1}],\"continue_cnt\":-1,\"dificality\":1,\"first_clear\":[{\"reward_type\":\"silver_coin\",\"silver_coin\":2}],\"limit_rank\":1,\"mission_clear\":[true,true,true]},{\"cost\":8,\"flag\":\"new\",\"reward_order\":[\"first_clear\",\"drop_reward\"],\"drop_reward\":[{\"reward_type\":\"item\",\"item_id\":\"i17060102\",\"item_type\":\"gacha_ticket\",\"cnt\":1},{\"reward_type\":\"item\",\"item_id\":\"i17060101\",\"item_type\":\"gacha_ticket\",\"cnt\":1},{\"reward_type\":\"item\",\"item_id\":\"i21102\",\"item_type\":\"material\",\"cnt\":1},{\"reward_type\":\"item\",\"item_id\":\"i21112\",\"item_type\":\"material\",\"cnt\":1}],\"continue_cnt\":-1,\"dificality\":3,\"first_clear\":[{\"reward_type\":\"silver_coin\",\"silver_coin\":2}],\"limit_rank\":1,\"mission_clear\":[false,false,false]}],\"quest_id\":\"e17611-q00001\"},{\"dificality\":[{\"cost\":5,\"flag\":\"new\",\"reward_order\":[\"first_clear\",\"drop_reward\"],\"drop_reward\":[{\"reward_type\":\"item\",\"item_id\":\"i17060102\",\"item_type\":\"gacha_ticket\",\"cnt\":1},{\"reward_type\":\"item\",\"item_id\":\"i17060101\",\"item_type\":\"gacha_ticket\",\"cnt\":1},{\"reward_type\":\"item\",\"item_id\":\"i21101\",\"item_type\":\"material\",\"cnt\":1},{\"reward_type\":\"item\",\"item_id\":\"i21111\",\"item_type\":\"material\",\"cnt\":1}],\"continue_cnt\":-1,\"dificality\":1,\"first_clear\":[{\"reward_type\":\"silver_coin\",\"silver_coin\":2}],\"limit_rank\":1,\"mission_clear\":[false,false,false]},{\"cost\":8,\"flag\":\"new\",\"reward_order\":[\"first_clear\",\"drop_reward\"],\"drop_reward\":[{\"reward_type\":\"item\",\"item_id\":\"i17060102\",\"item_type\":\"gacha_ticket\",\"cnt\":1},{\"reward_type\":\"item\",\"item_id\":\"i17060101\",\"item_type\":\"gacha_ticket\",\"cnt\":1},{\"reward_type\":\"item\",\"item_id\":\"i21102\",\"item_type\":\"material\",\"cnt\":1},{\"reward_type\":\"item\",\"item_id\":\"i21112\",\"item_type\":\"material\",\"cnt\":1}],\"continue_cnt\":-1,\"dificality\":3,\"first_clear\":[{\"reward_type\":\"silver_coin\",\"silver_coin\":2}],\"limit_rank\":1,\"mission_clear\":[false,false,false]}],\"quest_id\":\"e17611-q00002\"}]}],\"event_id\":\"ev170601\",\"opening_scenario_id\":\"ev170601000\",\"to_time\":1497617615000,\"from_time\":1494939215000}]}}";

	//---------------------------------------------------------------------
	/// <summary>
	/// クエスト一覧をサーバーから取得し、SVOに格納する
	/// </summary>
	public static void List(Action callback = null, Action error_callbak = null)
	{
		//リクエストパラメータの作成
		var request = new Dictionary<string, object> ();

		//通信開始
		m_List.Call ("QuestList", request, (Dictionary<string, object> response) => {

			// The embedded JSON overwrites whatever response the proxy delivered, so dummy mode
			// runs exactly the same ListDeserialize path as a real response would.
			if (SVO.IsDummyProxy)
			{
				//ダミーレスポンスを設定する
				response = MiniJSON.Json.Deserialize(List_DummyResponse) as Dictionary<string, object>;
			}

			//レスポンスをSVOに格納する
			ListDeserialize (response);

			//受信成功したのでフラグを立てる
			m_List.m_callback_task_finish = true;
			// The finish flag is set before the caller's callback runs, so code inside the
			// callback already sees this exchange as finished.
			if( callback != null)
			{
				callback ();
			}

		}, (Dictionary<string, object> response) => {
			//受信成功したのでフラグを立てる
			m_List.m_callback_task_finish = true;
			// The error path sets the same finish flag but writes nothing to SVO, so quest list
			// data from an earlier fetch stays in place.
			if( error_callbak != null)
			{
				error_callbak ();
			}
		});
	}

	/// <summary>
	/// Fills SVO from a quest list response in a fixed order: local button timestamps, main quest
	/// parts, ticket counts, button image URLs and update times, and then the event chapters. The
	/// main and event lists are cleared only when their section is present, so a response that
	/// lacks "main" or "event" leaves the previous list untouched rather than emptying it.
	/// </summary>
	private static void ListDeserialize(Dictionary<string, object> a_response)
	{
		//main取得
		var l_dic_main = DictionaryUtil.GetDictionary (a_response, "main");

		//クエストボタン情報
		SVO.m_QuestCategoryButtonDatas = LocalFileManager.LoadFromJson<LocalServerAssetData> ("Server_Asset/Event/QuestButton", "QuestButton");
		// The local asset file may be missing. In that case the three button last-update times
		// keep whatever values they held before.
		if(SVO.m_QuestCategoryButtonDatas != null)
		{
			// Entries are mapped by position only. Indices 0, 1 and 2 feed the three button times,
			// and any later entries are looped over but ignored. A file with fewer than three
			// entries leaves the remaining times unchanged.
			for( int i = 0; i < SVO.m_QuestCategoryButtonDatas.datas.Length; ++i)
			{
				if(i == 0)
				{
					//ノーマルクエスト
					SVO.m_NormalQuestButtonLastUpdateTime = SVO.m_QuestCategoryButtonDatas.datas[i].lastUpdateTime;
				}
				else if(i == 1)
				{
					//スペシャルクエスト
					SVO.m_SpecialQuestButtonLastUpdateTime = SVO.m_QuestCategoryButtonDatas.datas[i].lastUpdateTime;
				}
				else if( i == 2)
				{
					//イベントクエスト
					SVO.m_EventQuestButtonLastUpdateTime = SVO.m_QuestCategoryButtonDatas.datas[i].lastUpdateTime;
				}
			}
		}

		//Part格納
		if(l_dic_main != null)
		{
			// The list is cleared right before it is refilled, so each fetch replaces the parts
			// instead of appending to them.
			SVO.main_quests.Clear();
			ListDeserialize_part(l_dic_main);
		}

		//EVENT取得
		var l_dic_event = DictionaryUtil.GetDictionary (a_response, "event");

		//挑戦券枚数
		SVO.user_data.challenge_ticket = DictionaryUtil.GetInt(a_response, "challenge_ticket");
		// The ticket counts and the button URLs and update times below are read from the top level
		// of the response, not from "main" or "event".
		SVO.user_data.max_challenge_ticket = DictionaryUtil.GetInt(a_response, "max_challenge_ticket");

		//ボタン画像URL
		SVO.m_NormalQuestButtonUrl = DictionaryUtil.GetString(a_response, "general_image_url");
		SVO.m_SpecialQuestButtonUrl = DictionaryUtil.GetString(a_response, "special_image_url");
		SVO.m_EventQuestButtonUrl = DictionaryUtil.GetString(a_response, "event_image_url");

		//ボタン画像更新日時
		SVO.m_NormalQuestButtonUpdateTime = DictionaryUtil.GetLong(a_response, "general_moddt");
		SVO.m_SpecialQuestButtonUpdateTime = DictionaryUtil.GetLong(a_response, "special_moddt");
		SVO.m_EventQuestButtonUpdateTime = DictionaryUtil.GetLong(a_response, "event_moddt");

		//イベントがあった場合
		if( l_dic_event != null )
		{
			// Every event-type key is parsed into the one shared event_chapters list. Entries
			// therefore appear grouped by the order of these calls, with all "S" events first,
			// followed by the other keys in turn.
			SVO.event_chapters.Clear();
			ListDeserialize_event(l_dic_event, "S");	//Rareエピソード(本当はスペシャルエピソード？)
			ListDeserialize_event(l_dic_event, "C");	//コラボ
			ListDeserialize_event(l_dic_event, "E1");	//霊子開放
			ListDeserialize_event(l_dic_event, "E2");	//霊素イベント
			ListDeserialize_event(l_dic_event, "E3");	//期間限定イベント(ショップのみUI)
			ListDeserialize_event(l_dic_event, "E4");	//期間限定あるあるイベント(あるある辞典イベントのみUI)
			ListDeserialize_event(l_dic_event, "E5");	//期間限定イベント(ミッションのみUI)
			// Entries under "A" are still parsed completely, including their chapters, but
			// ListDeserialize_event keeps them out of event_chapters.
			ListDeserialize_event(l_dic_event, "A");	//期間限定アーカイブイベント(アーカイブミッションのみUI)
		}
	}

	/// <summary>
	/// Turns the array under one event-type key into EventChapterListVO entries. Each event is
	/// paired with local last-update times for its chapter, background, help and boss images,
	/// looked up by event id. The four local asset files are reloaded on every call, which means
	/// once per event-type key. Chapters are parsed through ListDeserialize_chapter with part
	/// number 0, and their periods fall back to the event's own period.
	/// </summary>
	private static void ListDeserialize_event(Dictionary<string, object> a_dic, string a_EventType)
	{
		var l_list = DictionaryUtil.GetListDictionary (a_dic, a_EventType);
		SVO.m_eventChapterImageDatas = LocalFileManager.LoadFromJson<LocalServerAssetData>("Server_Asset/Json", "EventChapter");
		SVO.m_eventBgImageDatas = LocalFileManager.LoadFromJson<LocalServerAssetData>("Server_Asset/Json", "EventBg");
		SVO.m_eventHelpImageDatas = LocalFileManager.LoadFromJson<LocalServerAssetData>("Server_Asset/Json", "EventHelp");
		SVO.m_eventBossImageDatas = LocalFileManager.LoadFromJson<LocalServerAssetData>("Server_Asset/Json", "EventBoss");

		// One EventChapterListVO is built for each entry under this event-type key, in response
		// order.
		for (int i = 0; i < l_list.Count; ++i)
		{
			//バナーの日時情報
			long lastupdate_c = 0;
			// Zero remains the local time for any image whose event id is missing from the
			// matching asset file, or when that file could not be loaded.
			long lastupdate_bg = 0;
			long lastupdate_h = 0;
			long lastupdate_b = 0;

			var l_device_vo = new EventChapterListVO ();
			// event_type comes from the key being parsed, not from the entry body. The same event
			// listed under two keys would therefore produce two separate entries.
			l_device_vo.event_type	  = a_EventType;
			l_device_vo.event_id		  = DictionaryUtil.GetString (l_list [i], "event_id");
			l_device_vo.from_time		  = DictionaryUtil.GetLong (l_list [i], "from_time");
			l_device_vo.to_time		  = DictionaryUtil.GetLong (l_list [i], "to_time");

			var dic_actPointCampaign = DictionaryUtil.GetDictionary (l_list [i], "quest_key_campaign");
			//経験値キャンペーン情報
			if (dic_actPointCampaign != null) {
				// Campaign data is optional per event. Without it, actPointCampaignVO keeps
				// whatever value the EventChapterListVO constructor gives it.
				l_device_vo.actPointCampaignVO = new QuestCampaignVO (dic_actPointCampaign);
			}

			if(SVO.m_eventChapterImageDatas != null)
			{
				// This is a linear search by event id. The first matching entry wins, and break
				// stops the scan there. The same pattern repeats below for the background, help
				// and boss image files.
				for( int ii = 0; ii < SVO.m_eventChapterImageDatas.datas.Length; ++ii)
				{
					if(l_device_vo.event_id == SVO.m_eventChapterImageDatas.datas[ii].id)
					{
						//クエストイベントは起動時にダウンロード
						lastupdate_c = SVO.m_eventChapterImageDatas.datas[ii].lastUpdateTime;
						break;
					}
				}
			}

			if(SVO.m_eventBgImageDatas != null)
			{
				// Background image update time, matched the same way as the chapter image above.
				for( int ii = 0; ii < SVO.m_eventBgImageDatas.datas.Length; ++ii)
				{
					if(l_device_vo.event_id == SVO.m_eventBgImageDatas.datas[ii].id)
					{
						lastupdate_bg = SVO.m_eventBgImageDatas.datas[ii].lastUpdateTime;
						break;
					}
				}
			}

			//ヘルプ画像
			if(SVO.m_eventHelpImageDatas != null)
			{
				for( int ii = 0; ii < SVO.m_eventHelpImageDatas.datas.Length; ++ii)
				{
					if(l_device_vo.event_id == SVO.m_eventHelpImageDatas.datas[ii].id)
					{
						lastupdate_h = SVO.m_eventHelpImageDatas.datas[ii].lastUpdateTime;
						break;
					}
				}
			}
			//ボス画像
			if(SVO.m_eventBossImageDatas != null)
			{
				// Boss image update time. Only this value and the three above it feed the
				// *_data_last_update_time fields set below.
				for( int ii = 0; ii < SVO.m_eventBossImageDatas.datas.Length; ++ii)
				{
					if(l_device_vo.event_id == SVO.m_eventBossImageDatas.datas[ii].id)
					{
						lastupdate_b = SVO.m_eventBossImageDatas.datas[ii].lastUpdateTime;
						break;
					}
				}
			}

			l_device_vo.chapter_image_url	= DictionaryUtil.GetString (l_list [i], "chapter_image_url");
			l_device_vo.bg_image_url		= DictionaryUtil.GetString (l_list [i], "bg_image_url");
			l_device_vo.boss_image_url		= DictionaryUtil.GetString (l_list [i], "boss_image_url");
			// help_image_url may hold several URLs joined by ':', so it is split into an array.
			// For example, "a.png:b.png" becomes two elements, while a value with no ':' becomes a
			// one-element array.
			l_device_vo.help_image_urls		= DictionaryUtil.GetString (l_list [i], "help_image_url").Split(new char[]{':'});
			l_device_vo.data_update_time	= DictionaryUtil.GetLong (l_list [i], "moddt");               //イベント画像更新ロジックのため必要

			// These four times are the local ones found above. data_update_time, set just before,
			// is the server's moddt, so both sides are stored for later comparison.
			l_device_vo.chapter_data_last_update_time = lastupdate_c;
			l_device_vo.bg_data_last_update_time = lastupdate_bg;
			l_device_vo.help_data_last_update_time = lastupdate_h;
			l_device_vo.boss_data_last_update_time = lastupdate_b;

			// Chapters are parsed with part number 0 and with the event's type and id. A non-empty
			// event type makes ListDeserialize_chapter mark them as chapter_type "S".
			ListDeserialize_chapter (l_list [i], l_device_vo.chapter, 0, l_device_vo.event_type, l_device_vo.event_id);

			//期間がチャプター毎になっていない場合、イベントの期間にする
			for(int ii = 0; ii < l_device_vo.chapter.Count; ++ii)
			{
				// A zero from_time or to_time on a chapter means the server sent no per-chapter
				// period, so the event period is copied in. For example, an event from 1000 to
				// 2000 with a chapter that has from 0 and to 1500 leaves that chapter at 1000 to
				// 1500.
				if(l_device_vo.chapter[ii].from_time == 0)
				{
					l_device_vo.chapter[ii].from_time = l_device_vo.from_time;
				}
				if(l_device_vo.chapter[ii].to_time == 0)
				{
					l_device_vo.chapter[ii].to_time = l_device_vo.to_time;
				}
			}

			// This runs only after the chapter list is complete and every chapter period has been
			// defaulted.
			l_device_vo.GetClientMaster ();

			// Entries of type "A" are parsed fully, including the image lookups and chapters, but
			// they are never added to event_chapters.
			if(l_device_vo.event_type != "A")
			{
				SVO.event_chapters.Add (l_device_vo);
			}
		}
	}

	/// <summary>
	/// Builds one QuestPartVO per entry of "part" and attaches the local button update time matched
	/// by part number. It then parses the part's chapters into its quests list and appends the part
	/// to main_quests, which the caller has just cleared.
	/// </summary>
	private static void ListDeserialize_part(Dictionary<string, object> a_dic)
	{
		//Partリスト取得
		var l_list = DictionaryUtil.GetListDictionary (a_dic, "part");

		// The asset file is reloaded on every quest list parse. A null result simply skips the
		// lookup below.
		SVO.m_NormalQuestPartButtonDatas = LocalFileManager.LoadFromJson<LocalServerAssetData> ("Server_Asset/Json", "NormalQuestPart");

		for (int i = 0; i < l_list.Count; ++i)
		{
			long lastUpdate = 0;

			//パート情報
			var l_part_vo = new QuestPartVO ();
			l_part_vo.part_no = DictionaryUtil.GetInt (l_list [i], "part_no");
			l_part_vo.part_image_url = DictionaryUtil.GetString (l_list [i], "part_image_url");
			l_part_vo.data_update_time = DictionaryUtil.GetLong (l_list [i], "part_moddt");
			if(SVO.m_NormalQuestPartButtonDatas != null)
			{
				for( int ii = 0; ii < SVO.m_NormalQuestPartButtonDatas.datas.Length; ++ii)
				{
					// Asset ids are strings, so the part number is compared through ToString. Part
					// 3 matches the id "3" but would not match "03".
					if(l_part_vo.part_no.ToString() == SVO.m_NormalQuestPartButtonDatas.datas[ii].id)
					{
						lastUpdate = SVO.m_NormalQuestPartButtonDatas.datas[ii].lastUpdateTime;
						break;
					}
				}
			}
			// This stays 0 when the asset file is missing or has no entry for this part.
			l_part_vo.data_last_update_time = lastUpdate;

			// No event type or id is passed here, so every chapter of a main part becomes
			// chapter_type "N".
			ListDeserialize_chapter(l_list[i], l_part_vo.quests, l_part_vo.part_no);
			SVO.main_quests.Add(l_part_vo);
		}
	}

	/// <summary>
	/// Shared by main parts and events. Each entry of "chapter" becomes a QuestListVO whose normal
	/// quests and free quests are parsed into separate maps keyed by difficulty. An empty
	/// a_EventType selects chapter_type "N", and any other value selects "S". The campaign
	/// dictionary is read once from the parent and copied into a new QuestCampaignVO for every
	/// chapter.
	/// </summary>
	private static void ListDeserialize_chapter(Dictionary<string, object> a_dic, List<QuestListVO> a_QuestListVOs, int a_PartNo,
		string a_EventType = "", string a_EventID = "")
	{
		//Chapterリスト取得
		var l_list = DictionaryUtil.GetListDictionary (a_dic, "chapter");
		// This is read from the parent dictionary, which is the part or the event, not from each
		// chapter. Every chapter under one parent therefore gets the same campaign values.
		var bonus = DictionaryUtil.GetDictionary(a_dic, "quest_key_campaign");
		//章情報
		for (int i = 0; i < l_list.Count; ++i)
		{
			var l_chapter_vo = new QuestListVO ();
			l_chapter_vo.remain_quest		= DictionaryUtil.GetInt (l_list [i], "remain_quest");
			l_chapter_vo.flag			= DictionaryUtil.GetString (l_list [i], "flag");
			l_chapter_vo.from_time		= DictionaryUtil.GetLong (l_list [i], "from_time");
			l_chapter_vo.to_time			= DictionaryUtil.GetLong (l_list [i], "to_time");
			l_chapter_vo.chapter_id		= DictionaryUtil.GetString (l_list [i], "chapter_id");
			// Main parts call with the default empty string and events pass their key, so this
			// test is what separates the two kinds of chapter.
			if(string.IsNullOrEmpty(a_EventType))
			{
				//ノーマルチャプター
				l_chapter_vo.chapter_type = "N";
			}
			else
			{
				//スペシャルチャプター
				l_chapter_vo.chapter_type = "S";
			}
			// Event type and id are copied onto every chapter, and stay empty strings for main
			// parts.
			l_chapter_vo.event_type	= a_EventType;
			l_chapter_vo.event_id		= a_EventID;

			///クエスト情報
			var l_quest_dic = DictionaryUtil.GetListDictionary (l_list [i], "quest");
			// When "quest" is absent, this step is skipped and the chapter's quest map is left as
			// constructed.
			if(l_quest_dic != null)
			{
				ListDeserialize_quest (l_quest_dic, l_chapter_vo.quest, a_PartNo, l_chapter_vo.chapter_type, QuestVO.QUEST_TYPE_NORMAL);
			}

			//フリーミッションクエスト情報
			var free_quest_dic = DictionaryUtil.GetListDictionary (l_list [i], "free_quest");
			//ミッションクエストはフリークエストでもあります
			if (free_quest_dic != null) {
				// Free quests go into their own map, and each of their QuestVOs carries
				// QUEST_TYPE_FREE instead of QUEST_TYPE_NORMAL.
				ListDeserialize_quest (free_quest_dic, l_chapter_vo.free_quest, a_PartNo, l_chapter_vo.chapter_type, QuestVO.QUEST_TYPE_FREE);
			}
			// Runs after both quest maps are filled, so the chapter is complete at this point
			// apart from its number and campaign.
			l_chapter_vo.GetClientMaster ();

			// The chapter number is the id without its first character. For example, "e17611"
			// gives 17611 and "a00002" gives 2. Chapter ids must therefore be one letter followed
			// by digits, because int.Parse throws a FormatException on anything else.
			l_chapter_vo.SetChapterNumber (int.Parse(l_chapter_vo.chapter_id.Remove(0, 1)));

			//経験値キャンペーン情報
			if (bonus != null) {
				// A new QuestCampaignVO is built per chapter from the same dictionary, so chapters
				// do not share one campaign instance.
				l_chapter_vo.actPointCampaignVO = new QuestCampaignVO (bonus);

			}

			// Chapters are appended in server order. Nothing here sorts them.
			a_QuestListVOs.Add (l_chapter_vo);
		}
	}

	/// <summary>
	/// Flattens quests into a map keyed by difficulty. Every difficulty entry of every quest
	/// becomes its own QuestVO and is appended to the list for that difficulty, which is created on
	/// first use. For example, two quests that each offer difficulties 1 and 3 give keys 1 and 3,
	/// each holding two QuestVOs in quest order.
	/// </summary>
	private static void ListDeserialize_quest(List<Dictionary<string, object>> a_quest, Dictionary<int, List<QuestVO>> a_QuestVO, int a_PartNo, string a_ChapterType, string a_QuestType)
	{
		// Declared outside the loops but reassigned before each use, so no value carries over from
		// one entry to the next.
		int difficulty = 0;
		//クエスト情報
		for(int i = 0; i < a_quest.Count; ++i)
		{
			//難易度1つ以下しかクリアしてないと存在しない
			var l_dificality_dic = DictionaryUtil.GetListDictionary(a_quest[i], "dificality");
			//ボーナス情報
			var bonus = DictionaryUtil.GetDictionary(a_quest[i], "bonus");

			for(int ii = 0; ii < l_dificality_dic.Count; ++ii)
			{
				// A new QuestVO is made per difficulty, so the same quest appears once in every
				// difficulty list it offers.
				var dificality = new QuestVO();

				//クエストID,チャプターID設定
				var l_split = DictionaryUtil.GetString(a_quest[i], "quest_id").Split(new char[]{'-'});
				dificality.part_no = a_PartNo;
				dificality.chapter_id = l_split[0];
				dificality.quest_id = l_split[1];
				dificality.chapter_type = a_ChapterType;
				dificality.quest_type = a_QuestType;

				dificality.flag	= DictionaryUtil.GetString(l_dificality_dic[ii], "flag");
				// The difficulty read from this entry becomes the map key. The same value is read
				// again into dificality.difficulty a few lines below.
				difficulty 								= DictionaryUtil.GetInt(l_dificality_dic[ii], "dificality");

				// Lists are created lazily, so a key exists only for difficulties that actually
				// appear in the data.
				if (!a_QuestVO.ContainsKey (difficulty)) {
					a_QuestVO [difficulty] = new List<QuestVO> ();
				}

				dificality.difficulty					= DictionaryUtil.GetInt(l_dificality_dic[ii], "dificality");
				dificality.cost							= DictionaryUtil.GetInt(l_dificality_dic[ii], "cost");
				dificality.campaign_cost					= DictionaryUtil.GetInt(l_dificality_dic[ii], "campaign_cost");
				dificality.battle_item_info				= DictionaryUtil.GetString(l_dificality_dic[ii], "battle_item_info");
				dificality.clear_cnt						= DictionaryUtil.GetInt(l_dificality_dic[ii], "clear_cnt");
				dificality.continue_cnt					= DictionaryUtil.GetInt(l_dificality_dic[ii], "continue_cnt");
				// mission_clear is read as a list of booleans. The QuestRegister request later
				// sends a list of the same shape.
				dificality.mission_clear					= DictionaryUtil.GetListBool(l_dificality_dic[ii], "mission_clear");
				dificality.limit_rank					= DictionaryUtil.GetInt(l_dificality_dic[ii], "limit_rank");

				//報酬の種類ごとにSVOへ格納する
				var reward_order_dic = DictionaryUtil.GetListString(l_dificality_dic[ii], "reward_order");
				// reward_order names the reward arrays present on this entry. Each named array is
				// deserialized, but only "drop_reward" and "first_clear" are stored, and any other
				// name is parsed and dropped. An entry with an empty reward_order gets no reward
				// lists assigned.
				for(int iii = 0; iii < reward_order_dic.Count; ++iii)
				{
					var reward_dicList = DictionaryUtil.GetListDictionary(l_dificality_dic[ii], reward_order_dic[iii]);
					// The same flag arguments are used for both reward kinds, unlike the calls in
					// QuestRegisterDeserialize.
					var rewardList = ItemBoxProxy.DeserializeRewardList(reward_dicList, false, true, false);

					switch(reward_order_dic[iii])
					{
					case "drop_reward":
						dificality.m_RewardList = rewardList;
						break;
					case "first_clear":
						dificality.m_FirstClearList = rewardList;
						break;
					}
				}
				// The bonus dictionary belongs to the quest, so the same bonus is applied to every
				// difficulty of that quest.
				ListDeserialize_bonus (bonus, dificality);
				dificality.GetClientMaster ();
				// The VO is added only after its rewards, bonus and GetClientMaster are done, so
				// the map never holds a partly filled entry.
				a_QuestVO [difficulty].Add (dificality);
			}
		}
	}

	//---------------------------------------------------------------------
	/// <summary>
	/// クエストのボーナス情報を設定する
	/// </summary>
	//---------------------------------------------------------------------
	private static void ListDeserialize_bonus(Dictionary<string, object> l_bonus, QuestVO add_QuestVO)
	{
		// With no bonus, the VO's existing bonus fields are left as they are. QuestStart later
		// sends bonus_id only when it is non-zero.
		if (l_bonus != null)
		{
			add_QuestVO.bonus.desc		= DictionaryUtil.GetString (l_bonus, "desc");
			add_QuestVO.bonus.to_time	= DictionaryUtil.GetLong (l_bonus, "to_time");
			add_QuestVO.bonus.bonus_id	= DictionaryUtil.GetInt (l_bonus, "bonus_id");
			add_QuestVO.bonus.from_time	= DictionaryUtil.GetLong (l_bonus, "from_time");
		}
	}

	#endregion

	#region ヘルパー一覧

	//-------------------------------------------------------------
	/// <summary>
	/// フレンドリクエスト一覧取得
	/// </summary>
	//-------------------------------------------------------------

	// 共通
	public static void Helper(Action callback = null, Action error_callbak = null)
	{
		//リクエストパラメータの作成
		var request = new Dictionary<string, object> ();

		//通信開始
		m_Helper.Call ("QuestHelper", request, (Dictionary<string, object> response) => {

			// As in List, the embedded JSON replaces the delivered response before
			// HelperListDeserialize runs.
			if (SVO.IsDummyProxy)
			{
				//ダミーレスポンスを設定する
				response = MiniJSON.Json.Deserialize(Helper_DummyResponse) as Dictionary<string, object>;
			}

			//レスポンスをSVOに格納する
			HelperListDeserialize (response);

			//受信成功したのでフラグを立てる
			m_Helper.m_callback_task_finish = true;
			// The finish flag is already set when the caller's callback runs.
			if( callback != null)
			{
				callback ();
			}

		}, (Dictionary<string, object> response) => {
			//受信成功したのでフラグを立てる
			m_Helper.m_callback_task_finish = true;
			// The error path leaves SVO.helper_list unchanged and only signals completion.
			if( error_callbak != null)
			{
				error_callbak ();
			}
		});
	}
	//-------------------------------------------------------------
	//レスポンス例
	//-------------------------------------------------------------
	private const string Helper_DummyResponse =
		"{\"helper_list\":[{\"user_base\":\"\",\"last_play_time\":1434462218000,\"user_id\":421,\"user_name\":\"\",\"rank\":5,\"helper_token\":\"72734A82B243423E146E524A70369A6DC69CE308D097708C697C5E60634A9577\",\"user_profile\":\"\",\"favorite_chara\":{\"status_revise\":{\"tech\":0,\"luck\":0,\"defense\":0,\"attack\":0,\"hp\":0,\"append_action_02\":false,\"append_action_03\":false,\"speed\":0,\"append_action_01\":false},\"level\":2,\"trust_exp\":0,\"chara_id\":\"c00130\",\"trust_level\":10,\"slot\":[{\"no\":1,\"type\":\"action\"},{\"no\":2,\"type\":\"action\"},{\"no\":3,\"type\":\"passive\"},{\"no\":4,\"type\":\"passive\"},{\"no\":5,\"type\":\"passive\"}],\"exp\":20},\"relation\":\"others\"},{\"user_base\":\"\",\"last_play_time\":1434501688000,\"user_id\":422,\"user_name\":\"\",\"rank\":3,\"helper_token\":\"6F96526DCFC82A7691F23C25DB4D17C8E29551E11970DADFD66032868FF0BB3B\",\"user_profile\":\"\",\"favorite_chara\":{\"status_revise\":{\"tech\":0,\"luck\":0,\"defense\":0,\"attack\":0,\"hp\":0,\"append_action_02\":false,\"append_action_03\":false,\"speed\":0,\"append_action_01\":false},\"level\":3,\"trust_exp\":0,\"chara_id\":\"c00130\",\"trust_level\":0,\"slot\":[{\"no\":1,\"type\":\"action\"},{\"no\":2,\"type\":\"action\"},{\"no\":3,\"type\":\"passive\"},{\"no\":4,\"type\":\"passive\"},{\"no\":5,\"type\":\"passive\"}],\"exp\":100},\"relation\":\"others\"}]}";

	//---------------------------------------------------------------------
	/// <summary>
	/// フレンド一覧のレスポンスをデシリアライズする
	/// </summary>
	//---------------------------------------------------------------------
	private static void HelperListDeserialize(Dictionary<string, object> a_response)
	{
		// The list is emptied before parsing, so each successful fetch replaces it completely, and
		// an empty helper_list leaves it empty.
		SVO.helper_list.Clear();

		// ヘルパーリスト取得
		var l_listHelper = DictionaryUtil.GetListDictionary (a_response, "helper_list");
		for (int i = 0; i < l_listHelper.Count; ++i)
		{
			//ヘルパー情報格納
			var l_vo = new HelperVO ();
			// helper_token is what QuestStart later sends to identify the chosen helper.
			l_vo.helper_token		= DictionaryUtil.GetString (l_listHelper [i], "helper_token");
			l_vo.relation			= DictionaryUtil.GetInt (l_listHelper [i], "relation");
			l_vo.user_id			= DictionaryUtil.GetInt (l_listHelper [i], "user_id");
			l_vo.user_name		= DictionaryUtil.GetString (l_listHelper [i], "user_name");
			l_vo.user_profile	= DictionaryUtil.GetString (l_listHelper [i], "user_profile");
			l_vo.user_base		= DictionaryUtil.GetString (l_listHelper [i], "user_base");
			l_vo.last_login_dt	= DictionaryUtil.GetLong (l_listHelper [i], "last_login_dt");
			l_vo.rank			= DictionaryUtil.GetInt (l_listHelper [i], "rank");

			//お気に入りキャラクター
			CharaProxy.DeserializeFavoriteChara(l_vo.favorite.chara_array, l_listHelper[i]);

			// Helpers are appended in response order.
			SVO.helper_list.Add (l_vo);
		}
	}
	#endregion

	#region クエスト開始
	//---------------------------------------------------------------------
	/// <summary>
	/// クエスト開始
	/// </summary>
	/// <param name="a_UseExpBoost">クエスト開始時点でのExpBoost消費の是非</param>
	//---------------------------------------------------------------------
	public static void QuestStart(bool a_UseExpBoost, string event_id="", Action a_CallBack = null)
	{
		//リクエストパラメータの作成
		var request = new Dictionary<string, object> ();

		// In dummy mode the request stays empty and no party logs are built. Otherwise the request
		// is assembled from the battle selection already placed in SVO: battle_quest,
		// battle_helper and battle_party.
		if(!SVO.IsDummyProxy)
		{
			// The server expects the combined "chapter-quest" form, which is the reverse of the
			// split in ListDeserialize_quest. For example, chapter "e17611" and quest "q00001"
			// give "e17611-q00001".
			request.Add ("quest_id", SVO.battle_quest.chapter_id + "-" + SVO.battle_quest.quest_id);
			// A zero bonus_id is left out of the request entirely.
			if (SVO.battle_quest.bonus.bonus_id != 0) {
				request.Add ("bonus_id", SVO.battle_quest.bonus.bonus_id);
			}
			// Helper fields are sent only when a helper is chosen. In that case
			// battle_helper.m_HelperChara must be non-null, because its chara_id is read.
			if(SVO.battle_helper != null)
			{
				//ヘルパーが設定されていればそれを設定する
				request.Add("helper_token", SVO.battle_helper.helper_token);
				request.Add("helper_chara_id", SVO.battle_helper.m_HelperChara.chara_id);
			}
			request.Add("party_no", SVO.battle_party.party_no);
			// use_exp_boost is passed through as the bool the caller supplied.
			request.Add("use_exp_boost", a_UseExpBoost);
			request.Add("dificality", SVO.battle_quest.difficulty);
			if(!string.IsNullOrEmpty(event_id))
			{
				//イベント関連のクエストの時だけ、このパラメーターを送る
				request.Add("event_id", event_id);
			}

			//クエスト開始時に選択されていたパーティの情報をログに出力する
			SetQuestStartLogs(request);
		}

		//通信開始
		string l_ProxyName = "QuestStart";
		// The success and error lambdas both invoke a_CallBack, so the callback alone does not
		// tell whether the start succeeded. m_QuestStartResponseVO and the user's keys change only
		// on success.
		m_QuestStart.Call (l_ProxyName, request, (Dictionary<string, object> response) => {
			
			if (SVO.IsDummyProxy)
			{
				//ダミーレスポンスを設定する
				response = MiniJSON.Json.Deserialize(QuestStart_DummyResponse) as Dictionary<string, object>;
			}
			
			//レスポンスをSVOに格納する
			SVO.m_QuestStartResponseVO = DeserializeQuestStartResponse (response);
			// When the response has no exp_boost, DeserializeMandateVO returns null, and the
			// user's current boost is kept.
			if (SVO.m_QuestStartResponseVO.exp_boost != null) {
				SVO.user_data.exp_boost	= SVO.m_QuestStartResponseVO.exp_boost;
			}

			// Unlike exp_boost, quest_key is copied without a null check, so the response is
			// expected to carry it. The next line calls a method on it.
			SVO.user_data.quest_key = SVO.m_QuestStartResponseVO.quest_key;
			// Re-registers the recovery push notification from the key values just received.
			SVO.user_data.quest_key.AddRecoverPushNotification ("ID_ACTION_RECOVER");

			// The rarity from the response is written onto the selected quest before
			// GetClientMaster refreshes it. The two lines must stay in this order for the refresh
			// to see the new rarity.
			SVO.battle_quest.rarity = SVO.m_QuestStartResponseVO.rarity;
			SVO.battle_quest.GetClientMaster ();	//レアエピソード情報上書き

			//受信成功したのでフラグを立てる
			m_QuestStart.m_callback_task_finish = true;

			if( a_CallBack != null)
			{
				a_CallBack();
			}

		}, (Dictionary<string, object> response) => {
			//受信成功したのでフラグを立てる
			m_QuestStart.m_callback_task_finish = true;

			// The error path still calls a_CallBack, after setting the finish flag, so callers
			// continue their flow on failure as well.
			if( a_CallBack != null)
			{
				a_CallBack();
			}
		});
	}

	//---------------------------------------------------------------------
	// クエスト開始（レスポンス部分）
	//---------------------------------------------------------------------
	private const string QuestStart_DummyResponse =
		"{ \"exp_boost\": { \"curr\": 28, \"max\": 20, \"recovery_speed\": 10, \"first_recovery_time\": 1377845629529 }, \"quest_key\": { \"curr\": 28, \"max\": 20, \"recovery_speed\": 10, \"first_recovery_time\": 1377845629529 }, \"quest_no\": \"26\", \"drop\": [ { \"rarity\": 1, \"drop_token\": \"1S24Qv_GnXMb5KD9c8wmhI2i0iHRssWo8bmV4hc79fnU\" }, { \"rarity\": 3, \"drop_token\": \"HRssWQv_Wo879fn5KmV41S24Dv9c8wmhUbmV4bI2i0ihc\" } ] }";

	#region デバッグ用処理（クエスト開始時のパーティ情報ログを出力）
	/// <summary>
	/// Adds three diagnostic entries to the start request. party_parameter holds battle stats
	/// computed by BattleStatus for each present member, with the leader as "1", sub1 as "2" and
	/// sub2 as "3". party_parameter2 holds each member's current raw stats, including luck.
	/// unit_power comes from TotalStrength. Empty slots are missing from both dictionaries, so a
	/// leader-only party gives one key in each.
	/// </summary>
	private static void SetQuestStartLogs(Dictionary<string, object> param)
	{
		// クエスト開始時のパラメータを生成
		var partyParameter = new Dictionary<string, object>();
		var partyParameter2 = new Dictionary<string, object>();
		// Stays null without a helper. BattleStatus.Create receives it either way.
		CharaVO helperChara = null;

		if (SVO.battle_helper != null)
		{
			helperChara = SVO.battle_helper.m_HelperChara;
		}

		if (SVO.battle_party.leader_chara != null)
		{
			BattleStatus status = new BattleStatus();
			// The leader is passed as both the member and the leader. The sub members below pass
			// themselves plus the same leader and helper.
			status.Create(SVO.battle_party.leader_chara, SVO.battle_party.leader_chara, helperChara);

			Dictionary<string, object> param1 = new Dictionary<string, object>();
			param1.Add("hp", status.MaxHp);
			param1.Add("atk", status.Atk);
			param1.Add("def", status.Def);
			// The "tech" key carries BattleStatus.Critical, while party_parameter2 fills the same
			// key from current_tech.
			param1.Add("tech", status.Critical);
			param1.Add("speed", status.Spd);
			partyParameter.Add("1", param1);
		}

		if (SVO.battle_party.sub1_chara != null)
		{
			BattleStatus status = new BattleStatus();
			// Stats for the first sub member, computed against the same leader and helper.
			status.Create(SVO.battle_party.sub1_chara, SVO.battle_party.leader_chara, helperChara);

			Dictionary<string, object> param2 = new Dictionary<string, object>();
			param2.Add("hp", status.MaxHp);
			param2.Add("atk", status.Atk);
			param2.Add("def", status.Def);
			param2.Add("tech", status.Critical);
			param2.Add("speed", status.Spd);
			partyParameter.Add("2", param2);
		}

		if (SVO.battle_party.sub2_chara != null)
		{
			BattleStatus status = new BattleStatus();
			// Same computation for the second sub member.
			status.Create(SVO.battle_party.sub2_chara, SVO.battle_party.leader_chara, helperChara);

			Dictionary<string, object> param3 = new Dictionary<string, object>();
			param3.Add("hp", status.MaxHp);
			param3.Add("atk", status.Atk);
			param3.Add("def", status.Def);
			param3.Add("tech", status.Critical);
			param3.Add("speed", status.Spd);
			partyParameter.Add("3", param3);
		}
		// This second pass reads the stored current_* values instead of computed battle stats. It
		// also adds luck, which the first pass leaves out.
		if (SVO.battle_party.leader_chara != null)
		{
			Dictionary<string, object> param1 = new Dictionary<string, object>();
			param1.Add("hp", SVO.battle_party.leader_chara.current_hp);
			param1.Add("atk", SVO.battle_party.leader_chara.current_attack);
			param1.Add("def", SVO.battle_party.leader_chara.current_defense);
			param1.Add("tech", SVO.battle_party.leader_chara.current_tech);
			param1.Add("luck", SVO.battle_party.leader_chara.current_luck);
			param1.Add("speed", SVO.battle_party.leader_chara.current_speed);

			partyParameter2.Add("1", param1);
		}
		if (SVO.battle_party.sub1_chara != null)
		{
			Dictionary<string, object> param2 = new Dictionary<string, object>();
			param2.Add("hp", SVO.battle_party.sub1_chara.current_hp);
			param2.Add("atk", SVO.battle_party.sub1_chara.current_attack);
			param2.Add("def", SVO.battle_party.sub1_chara.current_defense);
			param2.Add("tech", SVO.battle_party.sub1_chara.current_tech);
			param2.Add("luck", SVO.battle_party.sub1_chara.current_luck);
			param2.Add("speed", SVO.battle_party.sub1_chara.current_speed);

			partyParameter2.Add("2", param2);
		}
		if (SVO.battle_party.sub2_chara != null)
		{
			Dictionary<string, object> param3 = new Dictionary<string, object>();
			param3.Add("hp", SVO.battle_party.sub2_chara.current_hp);
			param3.Add("atk", SVO.battle_party.sub2_chara.current_attack);
			param3.Add("def", SVO.battle_party.sub2_chara.current_defense);
			param3.Add("tech", SVO.battle_party.sub2_chara.current_tech);
			param3.Add("luck", SVO.battle_party.sub2_chara.current_luck);
			param3.Add("speed", SVO.battle_party.sub2_chara.current_speed);

			partyParameter2.Add("3", param3);
		}

		// param is the live request dictionary, so these keys go out with QuestStart. Calling this
		// twice on one request would throw, because Dictionary.Add rejects duplicate keys.
		param.Add("party_parameter", partyParameter);
		param.Add("party_parameter2", partyParameter2);
		param.Add("unit_power", SVO.battle_party.TotalStrength);
	}

	#endregion
	//---------------------------------------------------------------------
	/// <summary>
	/// レスポンス部分のデシリアライズ
	/// <returns>レスポンスの構造体</returns>
	/// </summary>
	//---------------------------------------------------------------------
	private static QuestStartResponseVO DeserializeQuestStartResponse(Dictionary<string, object> a_response)
	{
		//EXPブースト
		var l_exp_boost			= DictionaryUtil.GetDictionary (a_response, "exp_boost");
		//プレイ権
		var l_quest_key			= DictionaryUtil.GetDictionary (a_response, "quest_key");
		//クエスト番号
		var l_quest_no			= DictionaryUtil.GetString (a_response, "quest_no");
		//レアリティ
		var l_rarity			    = DictionaryUtil.GetInt (a_response, "rarity");

		//ドロップトークンリスト
		var l_drop_tokenList		= DictionaryUtil.GetListDictionary (a_response, "drop");

		//ヘルパーキャラ情報
		var l_helper_chara = DictionaryUtil.GetDictionary (a_response, "helper_chara");

		// Builds the response VO from exp_boost, quest_key, quest_no, rarity and the drop list.
		// Missing exp_boost or quest_key blocks become null MandateVOs.
		QuestStartResponseVO l_returnValue = new QuestStartResponseVO(
			DeserializeMandateVO (l_exp_boost),
			DeserializeMandateVO (l_quest_key),
			l_quest_no,
			l_rarity,
			DeserializeDropVO(l_drop_tokenList));

		// When the server returns helper_chara, the helper character in SVO.battle_helper is
		// overwritten in place with the server values. This requires battle_helper to be set
		// whenever helper_chara is present.
		if (l_helper_chara != null) {
			SVO.battle_helper.m_HelperChara.level = DictionaryUtil.GetInt (l_helper_chara, "level");
			SVO.battle_helper.m_HelperChara.max_level = DictionaryUtil.GetInt (l_helper_chara, "max_level");
			SVO.battle_helper.m_HelperChara.trust_state = DictionaryUtil.GetInt (l_helper_chara, "trust_state");
			SVO.battle_helper.m_HelperChara.chara_id = DictionaryUtil.GetString (l_helper_chara, "chara_id");
			SVO.battle_helper.m_HelperChara.chara_group_id = DictionaryUtil.GetString (l_helper_chara, "chara_group_id");
			SVO.battle_helper.m_HelperChara.chara_rank = DictionaryUtil.GetInt (l_helper_chara, "rank");
			SVO.battle_helper.m_HelperChara.trust_level = DictionaryUtil.GetInt (l_helper_chara, "trust_level");
			SVO.battle_helper.m_HelperChara.costume_id = DictionaryUtil.GetString (l_helper_chara, "costume_id");	
			// release_soul_id is stored as a list of strings read straight from the response.
			SVO.battle_helper.m_HelperChara.release_soul_id = DictionaryUtil.GetListString (l_helper_chara, "release_soul_id");

			// Slots are rebuilt from scratch, so none of the helper's earlier slots survive.
			SVO.battle_helper.m_HelperChara.slot = new System.Collections.Generic.List<CharaSlotVO>();
			var l_slot = DictionaryUtil.GetListDictionary (l_helper_chara, "slot");
			for (int i = 0; i < l_slot.Count; ++i) {
				CharaSlotVO l_vo = new CharaSlotVO ();
				l_vo.no = DictionaryUtil.GetInt (l_slot [i], "no");
				l_vo.limit_over = DictionaryUtil.GetInt (l_slot [i], "limit_over");
				l_vo.level = DictionaryUtil.GetInt (l_slot [i], "level");
				l_vo.accessory_id = DictionaryUtil.GetString (l_slot [i], "accessory_id");
				l_vo.type = DictionaryUtil.GetString (l_slot [i], "type");
				// Each slot runs GetClientMaster before it is added. The character runs its own
				// GetClientMaster only after all slots are in place.
				l_vo.GetClientMaster ();
				SVO.battle_helper.m_HelperChara.slot.Add (l_vo);
			}

			SVO.battle_helper.m_HelperChara.GetClientMaster ();
		}
		// The helper update is a side effect on SVO, and the returned VO does not carry it.
		return l_returnValue;
	}
	//---------------------------------------------------------------------
	/// <summary>
	/// クエストスタートのレスポンス部分のデシリアライズ（EXPブースト、プレイ権）
	/// </summary>
	//---------------------------------------------------------------------
	private static MandateVO DeserializeMandateVO(Dictionary<string, object> a_response)
	{
		// A missing block yields null rather than a zeroed MandateVO. This is what lets QuestStart
		// keep the previous exp_boost.
		if(a_response == null)
		{
			return null;
		}
		// Constructor arguments are positional: curr, max, recovery_speed, and then
		// first_recovery_time as a long.
		MandateVO l_returnValue = new MandateVO (
			DictionaryUtil.GetInt (a_response, "curr"),
			DictionaryUtil.GetInt (a_response, "max"),
			DictionaryUtil.GetInt (a_response, "recovery_speed"),
			DictionaryUtil.GetLong (a_response, "first_recovery_time")
		);
		return l_returnValue;
	}
	//---------------------------------------------------------------------
	/// <summary>
	/// クエストスタートのレスポンス部分のデシリアライズ（ドロップトークンリスト）
	/// </summary>
	//---------------------------------------------------------------------
	private static List<DropVO> DeserializeDropVO(List<Dictionary<string, object>> a_response)
	{
		// One DropVO per entry, in response order. The integer rarity is cast directly to
		// BoxRarity, so a number with no matching member still passes through as a raw enum value.
		List<DropVO> l_returnValue = new List<DropVO> ();
		foreach (Dictionary<string, object> l_dropVO in a_response) {
			l_returnValue.Add(
				new DropVO (
					(BoxRarity)DictionaryUtil.GetInt(l_dropVO, "rarity"),
					DictionaryUtil.GetString(l_dropVO, "drop_token"),
					DictionaryUtil.GetString(l_dropVO, "chest_id"),
					DictionaryUtil.GetString(l_dropVO, "reward_id"),
					DictionaryUtil.GetString(l_dropVO, "reward_type")
				)
			);
		}
		// GetQuestRegisterParam later reads drop_token from these entries in this same order.
		return l_returnValue;
	}

	#endregion

	#region クエスト走破の登録

	//-------------------------------------------------------------
	/// <summary>
	/// クエスト走破の登録
	/// </summary>
	/// <remarks>
	/// クエストのバトルから戻ったときに呼ぶ。
	/// ゲームフローに登録する場合はバトルのSceneから遷移した次のSceneで呼ぶ。
	/// </remarks>
	//-------------------------------------------------------------
	public static void QuestRegister()
	{
		//リクエストパラメータの作成（テスト環境なら不要）
		Dictionary<string, object> request = null;
		// In dummy mode, request stays null and is passed to Call as it is.
		if (!SVO.IsDummyProxy)
		{
			//SVOから詰め替え
			request = GetQuestRegisterParam();
		}

		//通信開始
		m_QuestRegister.Call ("QuestResult", request, (Dictionary<string, object> response) => {
			
			if (SVO.IsDummyProxy)
			{
				//ダミーレスポンスを設定する
				response = MiniJSON.Json.Deserialize(QuestRegister_DummyResponse) as Dictionary<string, object>;
			}
	
			//レスポンスをSVOに格納する
			SVO.m_QuestRegisterResponseVO = QuestRegisterDeserialize (response);
			// Player growth and stamina values are copied back only for a "clear" result, and for
			// other results these user fields keep their pre-battle values. The result string
			// comes from the local battle VO, not from the response.
			if( SVO.m_QuestRegisterBattleVO.m_QuestResult == "clear" )
			{
				SVO.user_data.rank		= SVO.m_QuestRegisterResponseVO.rank_after;
				SVO.user_data.exp		= SVO.m_QuestRegisterResponseVO.exp_after;
				SVO.user_data.exp_table	= SVO.m_QuestRegisterResponseVO.exp_table;
				SVO.user_data.exp_boost = SVO.m_QuestRegisterResponseVO.exp_boost;
				SVO.user_data.quest_key = SVO.m_QuestRegisterResponseVO.quest_key;
				SVO.user_data.event_key = SVO.m_QuestRegisterResponseVO.event_key;
				// These two values are read straight from the response rather than through the
				// response VO.
				SVO.user_data.max_party_cnt = DictionaryUtil.GetInt (response, "max_party_cnt_after");
				SVO.user_data.max_salvage_cnt = DictionaryUtil.GetInt (response, "max_salvage_cnt_after");
				SVO.user_data.curr_follow_cnt = SVO.m_QuestRegisterResponseVO.curr_follow_cnt;
				SVO.user_data.max_follow_cnt = SVO.m_QuestRegisterResponseVO.max_follow_cnt;
				
				//プレイ権にプッシュ通知登録
				SVO.user_data.quest_key.AddRecoverPushNotification("ID_ACTION_RECOVER");
			}

			//next_quest_idはノーマルのみ使用する
			if(SVO.battle_quest.chapter_type == "N")
			{
				// Event and special chapters leave next_quest_id as it was.
				SVO.user_data.next_quest_id = SVO.m_QuestRegisterResponseVO.next_quest_id;
			}

			//ドロップリワードのNewフラグ情報
			SVO.m_IsNewRewardItems.Clear();
			// Rebuilt in the same order as drop_reward, so index i of m_IsNewRewardItems describes
			// reward i.
			for(int i = 0; i < SVO.m_QuestRegisterResponseVO.drop_reward.Count; ++i)
			{
				SVO.m_IsNewRewardItems.Add(SVO.m_QuestRegisterResponseVO.drop_reward[i].m_IsNew);
			}
			
			//アイテム欄：キャラ入手順に並べる = キャラが増えるのでキャラから初期化
			PresentBoxProxy.AccessoryListDeserialize(response);
			// These present box lists are refreshed for every result, cleared or not, because they
			// sit outside the "clear" check.
			PresentBoxProxy.CharaListDeserialize (response);
			PresentBoxProxy.ItemListDeserialize (response);
			PresentBoxProxy.CharaStoryListDeserialize(response);

			//コインなどを更新する
			ItemBoxProxy.SyncUserdataFromReward(response);
			//挑戦券を消費したので減らす
			SVO.user_data.challenge_ticket = SVO.m_QuestRegisterResponseVO.challenge_ticket_after;
			// Only items whose id matches consume_item_id get their count replaced with the
			// server's after-count. The loop does not break, so every matching entry in the list
			// is updated.
			if(!string.IsNullOrEmpty(SVO.m_QuestRegisterResponseVO.consume_item_id))
			{
				for(int i = 0; i < SVO.item_list.items.Count; ++i)
				{
					if(SVO.item_list.items[i].item_id == SVO.m_QuestRegisterResponseVO.consume_item_id)
					{
						SVO.item_list.items[i].cnt = SVO.m_QuestRegisterResponseVO.consume_item_after_cnt;
					}
				}
			}
			

			//受信成功したのでフラグを立てる
			m_QuestRegister.m_callback_task_finish = true;

		}, (Dictionary<string, object> response) => {
			//受信成功したのでフラグを立てる
			m_QuestRegister.m_callback_task_finish = true;
		});
	}

	//-------------------------------------------------------------
	//レスポンス例
	//-------------------------------------------------------------
	private const string QuestRegister_DummyResponse =
		"{ \"fastest_clear_time_before\": 0, \"fastest_clear_time_after\": 1234567, \"highest_max_combo_before\": 0, \"highest_max_combo_after\": 80, \"helper_can_follow\": true, \"reward_order\": [ \"drop_reward\", \"first_clear_reward\", \"mission_reward\" ], \"drop_reward\": [ { \"reward_type\": \"accessory\",\"present\": true,    \"box_rarity\": 2,\"accessory_id\": \"r00020\" },{\"reward_type\":\"item\",\"present\": true,      \"box_rarity\": 3,\"item_id\": \"i20001\",         \"item_type\": \"mat\",\"param\": 0,\"cnt\": 2},{            \"reward_type\": \"item\",\"present\": true,          \"box_rarity\": 1,\"item_id\": \"itm14002\",         \"item_type\": \"gft\",\"param\": 0,\"cnt\": 2} ],\"drop_copper_coin\": 120, \"first_clear_reward\": { }, \"mission_reward\": { }, \"rank_before\":1, \"rank_after\":2, \"exp_before\":8, \"exp_after\":23, \"exp_table\": [5, 10, 30], \"exp_boost\": { \"curr\": 28, \"max\": 20, \"recovery_speed\": 10, \"first_recovery_time\": 1377845629529 }, \"quest_key\": { \"curr\": 28, \"max\": 20, \"recovery_speed\": 10, \"first_recovery_time\": 1377845629529 }, \"event_key\": { \"curr\": 28, \"max\": 20, \"recovery_speed\": 10, \"first_recovery_time\": 1377845629529 }, \"chara_burnish\": { \"curr\": 28, \"max\": 20, \"recovery_speed\": 10, \"first_recovery_time\": 1377845629529 }, \"next_quest_id\": \"1-1\", \"party\": [ { \"chara_id\": \"c00270\", \"level_before\": 12, \"level_after\": 13, \"exp_before\": 888, \"exp_after\": 999, \"exp_table\": [777, 999, 1111], \"trust_level_before\": 2, \"trust_level_after\": 2, \"trust_exp_before\": 15, \"trust_exp_after\": 30, \"trust_exp_table\": [15, 33], \"cs_open_before\": [1, 2], \"cs_open_after\": [1, 2, 3] }, { \"chara_id\": \"c00460\", \"level_before\": 12, \"level_after\": 13, \"exp_before\": 888, \"exp_after\": 999, \"exp_table\": [777, 999, 1111], \"trust_level_before\": 2, \"trust_level_after\": 2, \"trust_exp_before\": 15, \"trust_exp_after\": 30, \"trust_exp_table\": [15, 33], \"cs_open_before\": [1, 2], \"cs_open_after\": [1, 2, 3] }, { \"chara_id\": \"c00550\", \"level_before\": 12, \"level_after\": 13, \"exp_before\": 888, \"exp_after\": 999, \"exp_table\": [777, 999, 1111], \"trust_level_before\": 2, \"trust_level_after\": 2, \"trust_exp_before\": 15, \"trust_exp_after\": 30, \"trust_exp_table\": [15, 33], \"cs_open_before\": [1, 2], \"cs_open_after\": [1, 2, 3] } ] }";

	//-------------------------------------------------------------
	/// <summary>
	/// クエスト走破の登録（レスポンス部分）
	/// </summary>
	/// <returns>レスポンスの構造体</returns>
	//-------------------------------------------------------------
	private static QuestRegisterResponseVO QuestRegisterDeserialize(Dictionary<string, object> a_response)
	{
		//パーティ情報
		var l_party_listdic			= DictionaryUtil.GetListDictionary (a_response, "party");

		//獲得報酬リスト（通常）
		var l_drop_reward			= DictionaryUtil.GetListDictionary (a_response, "drop_reward");
		//獲得報酬リスト（初回）
		var l_first_clear_reward	= DictionaryUtil.GetListDictionary (a_response, "first_clear_reward");
		//獲得報酬リスト（ミッション）
		var l_mission_reward		= DictionaryUtil.GetListDictionary (a_response, "mission_reward");
		//獲得報酬リスト（スピリットポイント）
		var l_event_reward		= DictionaryUtil.GetListDictionary (a_response, "event_point_reward");

		//EXPブースト
		var l_exp_boost				= DictionaryUtil.GetDictionary (a_response, "exp_boost");
		//プレイ権
		var l_quest_key				= DictionaryUtil.GetDictionary (a_response, "quest_key");
		//イベント権
		var l_event_key				= DictionaryUtil.GetDictionary (a_response, "event_key");
		//着替え
		var l_chara_burnish			= DictionaryUtil.GetDictionary (a_response, "chara_burnish");

		//挑戦券枚数
		int l_challenge_ticket_before = DictionaryUtil.GetInt (a_response, "challenge_ticket_before");
		// The before and after ticket counts are read once here and passed into the VO.
		// QuestRegister then copies the after value into the user data.
		int l_challenge_ticket_after = DictionaryUtil.GetInt (a_response, "challenge_ticket_after");

		//ハントボーナス用のアイテム
		var l_item_dic = DictionaryUtil.GetDictionary (a_response, "item");

		//レスポンス
		var l_response				= new QuestRegisterResponseVO (
			DictionaryUtil.GetLong (a_response, "fastest_clear_time_before"),
			DictionaryUtil.GetLong (a_response, "fastest_clear_time_after"),
			DictionaryUtil.GetInt (a_response, "highest_max_combo_before"),
			DictionaryUtil.GetInt (a_response, "highest_max_combo_after"),
			DictionaryUtil.GetLong (a_response, "highest_score_before"),
			DictionaryUtil.GetLong (a_response, "highest_score_after"),
			DictionaryUtil.GetBool (a_response, "helper_can_follow"),
			DictionaryUtil.GetListString (a_response, "reward_order"),
			ItemBoxProxy.DeserializeRewardList(l_drop_reward, true),
			DictionaryUtil.GetLong (a_response, "drop_copper_coin"),
			DictionaryUtil.GetLong (a_response, "drop_copper_coin_buff"),
			DictionaryUtil.GetBool (a_response, "first_clear"),
			ItemBoxProxy.DeserializeRewardList(l_first_clear_reward),
			ItemBoxProxy.DeserializeRewardList(l_mission_reward),
			ItemBoxProxy.DeserializeRewardList(l_event_reward, true, false, false),
			
			//プレイヤーランク・プレイヤー経験値
			DictionaryUtil.GetInt (a_response, "rank_before"),
			DictionaryUtil.GetInt (a_response, "rank_after"),
			//新人プレイヤー経験値（新人がランク5になったならスペシャルミッションが表示される）
			DictionaryUtil.GetLong (a_response, "exp"),
			DictionaryUtil.GetLong (a_response, "exp_before"),
			DictionaryUtil.GetLong (a_response, "exp_after"),
			DictionaryUtil.GetListLong(a_response, "exp_table"),
			DictionaryUtil.GetInt (a_response, "max_party_cnt_before"),
			DictionaryUtil.GetInt (a_response, "max_party_cnt_after"),
			DictionaryUtil.GetInt (a_response, "max_salvage_cnt_before"),
			DictionaryUtil.GetInt (a_response, "max_salvage_cnt_after"),
			DictionaryUtil.GetInt (a_response, "event_point_before"),
			DictionaryUtil.GetInt (a_response, "event_point_after"),
			DictionaryUtil.GetInt (a_response, "general_event_point"),
			DictionaryUtil.GetInt (a_response, "special_effect_event_point"),
			DictionaryUtil.GetInt (a_response, "add_round_cnt"),
			DictionaryUtil.GetInt (a_response, "curr_follow_cnt"),
			DictionaryUtil.GetInt (a_response, "max_follow_cnt"),
			DeserializeMandateVO (l_exp_boost),
			DeserializeMandateVO (l_quest_key),
			DeserializeMandateVO (l_event_key),
			DeserializeMandateVO (l_chara_burnish),
			DictionaryUtil.GetString (a_response, "next_quest_id"),
			DeserializeCharaGrowthPatternResonse(l_party_listdic),
			DictionaryUtil.GetListDictionary(a_response, "chara_story_open"),
			l_challenge_ticket_before,
			l_challenge_ticket_after,
			l_item_dic
			);
		// The argument list above is positional, so adding or moving a field must follow the
		// QuestRegisterResponseVO constructor order exactly. Several neighbouring arguments share
		// a type, so a swap would compile without complaint.
		return l_response;
	}
	//---------------------------------------------------------------------
	/// <summary>
	/// クエスト走破の登録のレスポンス部分のデシリアライズ
	/// キャラクターの成長情報部分のデシリアライズ
	/// </summary>
	//---------------------------------------------------------------------
	private static List<CharaGrowthPatternResponseVO> DeserializeCharaGrowthPatternResonse(List<Dictionary<string, object>> a_response)
	{
		// Maps each party entry to a CharaGrowthPatternResponseVO in response order. The trailing
		// five arguments are fixed as 0, 0, 0L, 0L and null rather than taken from the response.
		List<CharaGrowthPatternResponseVO> l_returnValue = new List<CharaGrowthPatternResponseVO>();
		foreach (Dictionary<string, object> l_charaVO in a_response) {
			l_returnValue.Add(
				new CharaGrowthPatternResponseVO (
					DictionaryUtil.GetString(l_charaVO, "chara_id"),
					DictionaryUtil.GetString(l_charaVO, "chara_group_id"),
					DictionaryUtil.GetInt(l_charaVO, "level_before"),
					DictionaryUtil.GetInt(l_charaVO, "level_after"),
					DictionaryUtil.GetLong(l_charaVO, "exp"),
					DictionaryUtil.GetLong(l_charaVO, "exp_boost_effect"),
					DictionaryUtil.GetLong(l_charaVO, "exp_buff"),
					DictionaryUtil.GetLong(l_charaVO, "exp_buff_boost_effect"),
					DictionaryUtil.GetLong(l_charaVO, "exp_before"),
					DictionaryUtil.GetLong(l_charaVO, "exp_after"),
					DictionaryUtil.GetListLong(l_charaVO, "exp_table"),
					0,
					0,
					0L,
					0L,
					null
				)
			);
		}
		return l_returnValue;
	}

	//---------------------------------------------------------------------
	/// <summary>
	/// クエスト走破リクエストパラメータ作成
	/// </summary>
	//---------------------------------------------------------------------
	private static Dictionary<string, object> GetQuestRegisterParam()
	{
		// Assembles the result request from the start response (quest_no and drop tokens) and the
		// battle record in SVO.m_QuestRegisterBattleVO. Several keys depend on the result string:
		// score is sent only for "clear", and retire_wave only for "abort".
		var l_request = new Dictionary<string, object> ();

		//ドロップトークン詰め替え
		var l_drop_token = new List<string> ();
		// Only the token strings are sent, in the order the start response listed them.
		foreach (DropVO l_token in SVO.m_QuestStartResponseVO.drop) {
			l_drop_token.Add (l_token.drop_token);
		}

		List<bool> l_miss_clear;
		// Any result other than "clear" reports three false mission flags, regardless of what the
		// battle recorded.
		if(SVO.m_QuestRegisterBattleVO.m_QuestResult == "clear")
		{
			//クリア条件達成
			l_miss_clear = SVO.m_QuestRegisterBattleVO.m_MissionClear;
		}
		else
		{
			//クリアしてない
			l_miss_clear = new List<bool>();
			l_miss_clear.Add(false);
			l_miss_clear.Add(false);
			l_miss_clear.Add(false);
		}

		l_request.Add ("quest_no", SVO.m_QuestStartResponseVO.quest_no);			//クエスト番号
		l_request.Add ("result", SVO.m_QuestRegisterBattleVO.m_QuestResult);					//クエスト結果
		l_request.Add ("mission_clear", l_miss_clear);		//ミッションクリア状態
		l_request.Add ("continue", SVO.m_QuestRegisterBattleVO.m_QuestContinue);				//コンティニュー回数
		l_request.Add ("drop_token", l_drop_token);				//ドロップトークン群
		l_request.Add ("enemy", SVO.m_QuestRegisterBattleVO.m_Enemy);						//討伐対象数
		l_request.Add ("party", SVO.m_QuestRegisterBattleVO.m_Party);						//パーティメンバーのIDリスト
		l_request.Add ("mvp_chara_id", SVO.m_QuestRegisterBattleVO.m_MvpCharaId);					//MVPキャラ
		l_request.Add ("clear_time", SVO.m_QuestRegisterBattleVO.m_ClearTime);					//かかった時間
		l_request.Add ("clear_rank", SVO.m_QuestRegisterBattleVO.m_ClearRank);					//クリアランク
		l_request.Add ("max_combo", SVO.m_QuestRegisterBattleVO.m_MaxCombo);					//最大コンボ数
		if (SVO.m_QuestRegisterBattleVO.m_QuestResult == "clear") {
			// score is added only for "clear", so the server sees no score key on other results.
			l_request.Add ("score", SVO.m_QuestRegisterBattleVO.m_Score);					//得点（クリア時のみ）
		}
		if( SVO.m_QuestRegisterBattleVO.m_QuestResult == "abort" )
		{
			// retire_wave is added only for "abort". A "clear" result never carries it.
			l_request.Add ("retire_wave", SVO.m_QuestRegisterBattleVO.m_ReachWaveNum );	//到達したウェーブ
		}
		l_request.Add ("ttl_damage", (int)SVO.m_QuestRegisterBattleVO.m_GaveDamage);			//累計与えたダメージ HPが無限に増えるのでオーバーフロー検知
		l_request.Add ("ttl_damge_get", (int)SVO.m_QuestRegisterBattleVO.m_ReceiveDamage);		//累計受けたダメージ HPが無限に増えるのでオーバーフロー検知

		//戦闘終了後パーティーキャラクターHPの連結
		StringBuilder build = new StringBuilder();
		// Rest HP is sent as space-separated "key:value" pairs in dictionary enumeration order.
		// For example, entries c001 with 120 and c002 with 0 give "c001:120 c002:0". With no
		// dictionary, the value is an empty string.
		if (SVO.m_QuestRegisterBattleVO.m_PartyRestHP != null)
		{
			// Resetting Length lets the one builder be reused for the second string below.
			build.Length = 0;
			foreach (var l_keypair in SVO.m_QuestRegisterBattleVO.m_PartyRestHP)
			{
				if (0 < build.Length)
				{
					build.Append(" ");
				}
				build.Append(string.Format("{0}:{1}", l_keypair.Key, l_keypair.Value));
			}
		}
		l_request.Add ("party_hp_af", build.ToString());					

		if (SVO.m_QuestRegisterBattleVO.m_PartyRestHP != null)
		{
			// Use counts are joined into the same builder in the same "key:value" form, after its
			// Length is reset.
			build.Length = 0;
			foreach (var l_keypair in SVO.m_QuestRegisterBattleVO.m_PartyUseCount)
			{
				if (0 < build.Length)
				{
					build.Append(" ");
				}
				build.Append(string.Format("{0}:{1}", l_keypair.Key, l_keypair.Value));
			}
		}
		// With no rest-HP dictionary the builder was never filled, so chara_num goes out as an
		// empty string too.
		l_request.Add ("chara_num", build.ToString());
		// use_auto is sent as 1 or 0 rather than as a boolean.
		l_request.Add ("use_auto", SVO.m_QuestRegisterBattleVO.m_IsUseAutoMode ? 1 : 0);
		l_request.Add ("current_auto", SVO.m_QuestRegisterBattleVO.m_CurrentAutoMode);

		return l_request;
	}
	#endregion

	//クエストスタート処理のついでに入れておくか
	#region クエストシナリオのリード通信
	public static void ScenarioReadCall(string _chapter_id, string _scenario_id, Action _callback = null, Action _error_callback = null)
	{
		//リクエストパラメータの作成
		var request = new Dictionary<string, object> ();
		//ここにリクエストの内容を設定する
		request.Add("chapter_id", _chapter_id);
		// Only the chapter and scenario ids are sent. The success lambda stores nothing and only
		// signals completion.
		request.Add("scenario_id", _scenario_id);

		//通信開始
		m_ScenarioReadCall.Call ("QuestScenarioRead", request, (Dictionary<string, object> response) => {

			//受信成功したのでフラグを立てる
			m_ScenarioReadCall.m_callback_task_finish = true;
			// Both callbacks are optional and are called only after the finish flag is set.
			if( _callback != null)
			{
				_callback ();
			}
		}, (Dictionary<string, object> response) => {
			//受信成功したのでフラグを立てる
			m_ScenarioReadCall.m_callback_task_finish = true;
			if( _error_callback != null)
			{
				_error_callback ();
			}
		});
	}
	#endregion
	#region ビューしたイベントIDを取得、保存
	/// <summary>
	/// Reads the ids written by Save_ViewedEventIds and splits them on ';'. An absent or empty
	/// value gives an empty list, and "ev1;ev2" gives two entries.
	/// </summary>
	public static List<string> Load_ViewedEventIds()
	{
		List<string> ViewedEventIdList = new List<string>();
		string idStrings = PlayerPrefs.GetString("ViewedEventIds", string.Empty);
		if(string.IsNullOrEmpty(idStrings))
		{
			return ViewedEventIdList;
		}
		// Split keeps empty pieces, so a stored ";" would come back as two empty strings.
		string[] split = idStrings.Split(new char[]{';'});
		
		for(int i = 0; i < split.Length; ++i)
		{

			ViewedEventIdList.Add(split[i]);
		}
		return ViewedEventIdList;
	}
	
	/// <summary>
	/// Joins the ids with ';' and no trailing separator, so ["ev1","ev2"] becomes "ev1;ev2". An
	/// empty list stores an empty string, which Load_ViewedEventIds reads back as an empty list. An
	/// id containing ';' would come back as several ids.
	/// </summary>
	public static void Save_ViewedEventIds(List<string> a_Ids)
	{
		m_EventIds.Length = 0;
		for(int i = 0; i < a_Ids.Count; ++i)
		{
			m_EventIds.Append(a_Ids[i].ToString());
			if(i != a_Ids.Count - 1)
			{
				m_EventIds.Append(";");
			}
		}
		PlayerPrefs.SetString("ViewedEventIds", m_EventIds.ToString());
		// PlayerPrefs.Save writes the value out now instead of waiting for the application to
		// quit.
		PlayerPrefs.Save ();
	}
	#endregion
	#region スピリットポイント報酬の取得

	//-------------------------------------------------------------
	/// <summary>
	/// スピリットポイント報酬の取得
	/// </summary>
	//-------------------------------------------------------------
	public static void EventRewardListCall(string event_id)
	{
		//リクエストパラメータの作成
		var request = new Dictionary<string, object> ();
		//ここにリクエストの内容を設定する
		request.Add ("event_id", event_id);
		//通信開始
		m_EventRewardListCall.Call ("QuestEventRewardList", request, (Dictionary<string, object> response) => {
			
			
			//レスポンスをSVOに格納する
			DeserializeEventRewardList (response);
			
			//受信成功したのでフラグを立てる
			m_EventRewardListCall.m_callback_task_finish = true;

		}, (Dictionary<string, object> response) => {
			//受信成功したのでフラグを立てる
			m_EventRewardListCall.m_callback_task_finish = true;
		});
	}

	//-------------------------------------------------------------
	/// <summary>
	/// スピリットポイントの取得のレスポンス部分のデシリアライズ
	/// </summary>
	//-------------------------------------------------------------
	private static void DeserializeEventRewardList(Dictionary<string, object> a_response)
	{
		// The reward list is matched by event_id to an event chapter that is already loaded, so
		// the quest list must have been fetched first. If no chapter matches, the response is
		// discarded.
		string event_id = DictionaryUtil.GetString (a_response,"event_id");
		int total_event_point = DictionaryUtil.GetInt (a_response, "total_event_point");
		var l_rewardList		= DictionaryUtil.GetListDictionary (a_response, "point");

		for(int i = 0; i < SVO.event_chapters.Count; ++i)
		{
			if(SVO.event_chapters[i].event_id == event_id)
			{
				SVO.event_chapters[i].total_event_point = total_event_point;
				SVO.event_chapters[i].event_point_rewards = DeserializeEventReward(l_rewardList);
				// Stops at the first match, so a second chapter entry with the same event id would
				// not be updated.
				return;
			}
		}

	}

	/// <summary>
	/// Each point threshold becomes a ScenarioEventPointRewardVO, with its rewards deserialized
	/// through ItemBoxProxy, in response order.
	/// </summary>
	private static List<ScenarioEventPointRewardVO> DeserializeEventReward(List<Dictionary<string, object>> a_rewardList)
	{
		List<ScenarioEventPointRewardVO> l_returnValue = new List<ScenarioEventPointRewardVO>();
		for (int i = 0; i < a_rewardList.Count; ++i)
		{
			ScenarioEventPointRewardVO l_vo = new ScenarioEventPointRewardVO();
			l_vo.event_point = DictionaryUtil.GetInt (a_rewardList[i],"event_point");
			l_vo.reward_order = DictionaryUtil.GetListString (a_rewardList[i],"reward_order");
			l_vo.reward = ItemBoxProxy.DeserializeRewardList(DictionaryUtil.GetListDictionary (a_rewardList[i], "reward"));
			l_vo.received = DictionaryUtil.GetBool (a_rewardList[i],"received");
			l_returnValue.Add(l_vo);
		}	
		return l_returnValue;
	}

	#endregion

	#region クエスト画面階層用処理
	/// <summary>
	/// Restores the quest page position that SaveQuestPageHierarchy wrote as "category-part-count".
	/// For example, "2-0-5" sets category 2, part 0 and page count 5. Empty storage, or a string
	/// with too few pieces, resets the position through SVO.ResetJumpQuestPageHierarchy.
	/// </summary>
	public static void LoadQuestPageHierarchy()
	{
		//設定情報をロードする
		string saveJson = PlayerPrefs.GetString(OutGameConst.key_SaveQuestPageHierarchy, string.Empty);
		if(StringExtension.IsNullOrNullStringOrEmpty(saveJson))
		{
			//何も保存されていなかったので初期化して帰る
			SVO.ResetJumpQuestPageHierarchy();
			return;
		}
		
		//分割
		string[] split = saveJson.Split('-');
		// The piece count is checked against NormalQuestPageCntIndex before any piece is indexed.
		if(split.Length <= (int)SelectHierarchyEnum.NormalQuestPageCntIndex)
		{
			new BaseDebug().LogErrorFormat("保存した階層情報を分割できませんでした data:{0}", saveJson);
			SVO.ResetJumpQuestPageHierarchy();
			return;
		}
		
		// Each piece must be an integer, as SaveQuestPageHierarchy writes them, because int.Parse
		// throws a FormatException otherwise.
		SVO.m_SelectChapterCategoryId = int.Parse(split[(int)SelectHierarchyEnum.ChapterCategoryIdIndex]);
		SVO.m_SelectQuestPartNo = int.Parse(split[(int)SelectHierarchyEnum.QuestPartIndex]);
		SVO.m_MoveNormalQuestPartCount = int.Parse(split[(int)SelectHierarchyEnum.NormalQuestPageCntIndex]);	
	}

	/// <summary>
	/// Writes the current category, part and page count as one '-' separated string for
	/// LoadQuestPageHierarchy.
	/// </summary>
	public static void SaveQuestPageHierarchy()
	{
		//ノーマルエピソード以外を選択している場合はパートNoを保存しない
		if (SVO.m_SelectChapterCategoryId != (int)ChapterCategoryEnum.NORMAL_CHAPTER) {
			// For categories other than normal, the part number is zeroed in SVO itself, not only
			// in the saved string.
			SVO.m_SelectQuestPartNo = 0;
		}

		//特定のフォーマットでまとめる
		string saveString = string.Format("{0}-{1}-{2}", SVO.m_SelectChapterCategoryId, SVO.m_SelectQuestPartNo, SVO.m_MoveNormalQuestPartCount);
		//設定情報をセーブする
		PlayerPrefs.SetString(OutGameConst.key_SaveQuestPageHierarchy, saveString);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Same scheme as the viewed ids, but with its own key and ':' as the separator. "ev1:ev2"
	/// yields two ids, and empty storage yields an empty list.
	/// </summary>
	public static List<string> LoadQuestPageOpenEventIds()
	{
		List<string> returnList = new List<string>();
		string idStrings = PlayerPrefs.GetString(OutGameConst.key_SaveQuestPageOpenEventIds, string.Empty);
		if(StringExtension.IsNullOrNullStringOrEmpty(idStrings))
		{
			return returnList;
		}

		string[] split = idStrings.Split(':');
		for(int i = 0; i < split.Length; ++i)
		{
			returnList.Add(split[i]);
		}
		return returnList;
	}
	
	/// <summary>
	/// Joins the ids with ':' and no trailing separator. It uses a fresh StringBuilder on every
	/// call instead of the shared m_EventIds.
	/// </summary>
	public static void SaveQuestPageOpenEventIds(List<string> eventIdList)
	{
		StringBuilder eventIds = new StringBuilder();
		for(int i = 0; i < eventIdList.Count; ++i)
		{
			eventIds.Append(eventIdList[i]);
			if(i != eventIdList.Count - 1)
			{
				eventIds.Append(':');
			}
		}
		PlayerPrefs.SetString(OutGameConst.key_SaveQuestPageOpenEventIds, eventIds.ToString());
		PlayerPrefs.Save ();
	}
	#endregion

	#region クリア済みのクエストリスト取得API
	/// <summary>
	/// アーカイブで使用するクリア済みのストーリークエストの情報を取得する
	/// </summary>
	/// <param name="successCallback">正常に終了したときのコールバックメソッド</param>
	public static void ArchiveCleardScenarioQuestListCall(Action<List<ArchivePartVO>, List<ArchiveEventVO>> successCallback)
	{
		// The archive request carries no parameters.
		var request = new Dictionary<string, object>();

		// successCallback is invoked without a null check, so it is required. It runs before the
		// finish flag is set and only on success, while the error path sets the flag and calls
		// nothing back.
		m_ArchiveCleardScenarioQuestListProxy.Call("CleardScenarioQuestList", request, response =>
		{
			if (SVO.IsDummyProxy)
			{
				// test
				response = MiniJSON.Json.Deserialize(CleardList_DummyResponse) as Dictionary<string, object>;
			}

			// Main parts and events are parsed separately, each into its own sorted list.
			var normalStoryList = NormalQuestDeserialize(DictionaryUtil.GetListDictionary(response, "main"));
			var eventStoryList = EventQuestDeserialize(DictionaryUtil.GetListDictionary(response, "event"));

			successCallback(normalStoryList, eventStoryList);

			//受信成功したのでフラグを立てる
			m_ArchiveCleardScenarioQuestListProxy.m_callback_task_finish = true;
		}, response =>
		{
			//受信成功したのでフラグを立てる
			m_ArchiveCleardScenarioQuestListProxy.m_callback_task_finish = true;
		});
	}

	#region レスポンス解析

	private const string CleardList_DummyResponse = "{\"main\":[{\"part_no\":1,\"part_image_url\":\"www/assets/images/quest/quest_banner_Chapter01.png\",\"moddt\":1500560732000,\"chapter\":[{\"chapter_id\":\"a00002\",\"quest_ids\":[\"q00001\",\"q00002\"]},{\"chapter_id\":\"a00003\",\"quest_ids\":[\"q00001\",\"q00002\",\"q00003\",\"q00004\",\"q00005\"]}]},{\"part_no\":2,\"part_image_url\":\"www/assets/images/quest/quest_banner_Chapter02.png\",\"moddt\":1500560732000,\"chapter\":[{\"chapter_id\":\"a00018\",\"quest_ids\":[\"q00001\"]}]}],\"event\":[{\"event_id\":\"ev170501\",\"chapter_image_url\":\"www/assets/images/event/chapter/ev170501_CP.png\",\"moddt\":1500560732000,\"chapter\":[{\"chapter_id\":\"e50011\",\"quest\":[{\"quest_id\":\"q00000\",\"clear_flag\":true},{\"quest_id\":\"q00001\",\"clear_flag\":true},{\"quest_id\":\"q00002\",\"clear_flag\":true},{\"quest_id\":\"q00003\",\"clear_flag\":true},{\"quest_id\":\"q00004\",\"clear_flag\":true},{\"quest_id\":\"q00005\",\"clear_flag\":true}]},{\"chapter_id\":\"e50012\",\"quest\":[{\"quest_id\":\"q00001\",\"clear_flag\":false},{\"quest_id\":\"q00002\",\"clear_flag\":false},{\"quest_id\":\"q00003\",\"clear_flag\":false},{\"quest_id\":\"q00004\",\"clear_flag\":false},{\"quest_id\":\"q00005\",\"clear_flag\":false}]}]},{\"event_id\":\"ev170502\",\"chapter_image_url\":\"www/assets/images/event/chapter/ev170502_CP.png\",\"moddt\":1500560732000,\"chapter\":[{\"chapter_id\":\"e30011\",\"quest\":[{\"quest_id\":\"q00000\",\"clear_flag\":true},{\"quest_id\":\"q00001\",\"clear_flag\":false}]}]}]}";

	/// <summary>
	/// ノーマルストーリーの情報を解析する
	/// </summary>
	/// <param name="responseList">クリア済みのパートの情報</param>
	/// <returns>ノーマルストーリーのクリア状況を格納したリスト</returns>
	private static List<ArchivePartVO> NormalQuestDeserialize(List<Dictionary<string, object>> responseList)
	{
		// Builds archive parts from "main". Entries with part_no 0 or less are skipped. Each kept
		// part gets its local button update time and its chapters from ChapterDeserialize, and the
		// result is sorted ascending by part number.
		var partList = new List<ArchivePartVO>();
		SVO.m_NormalQuestPartButtonDatas = LocalFileManager.LoadFromJson<LocalServerAssetData> ("Server_Asset/Json", "NormalQuestPart");

		for (int partIndex = 0; partIndex < responseList.Count; ++partIndex)
		{
			var partDic = responseList[partIndex];

			var partNumber = DictionaryUtil.GetInt(partDic, "part_no");
			var partImageUrl = DictionaryUtil.GetString(partDic, "part_image_url");
			var moddt = DictionaryUtil.GetLong (partDic, "moddt");

			var localLastUpdateTime = 0L;

			// MAIN QUESTのPART情報が無いのは通常ありえないが、念のためにチェックはしておく
			if (partNumber <= 0)
			{
				continue;
			}

			if (SVO.m_NormalQuestPartButtonDatas != null)
			{
				// パートの最終更新時間を取得
				for (int ii = 0; ii < SVO.m_NormalQuestPartButtonDatas.datas.Length; ++ii)
				{
					if (partNumber.ToString() == SVO.m_NormalQuestPartButtonDatas.datas[ii].id)
					{
						// Stays 0 when the asset file is missing or has no entry for this part
						// number.
						localLastUpdateTime = SVO.m_NormalQuestPartButtonDatas.datas[ii].lastUpdateTime;
						break;
					}
				}
			}

			// チャプター情報解析
			var chapterList = ChapterDeserialize(DictionaryUtil.GetListDictionary(partDic, "chapter"), true);

			// A part is added even when ChapterDeserialize returns no chapters.
			partList.Add(new ArchivePartVO(partNumber, partImageUrl, moddt, localLastUpdateTime, chapterList));
		}

		// PART No順で並び替え
		partList.Sort((a, b) =>
		{
			// Subtraction comparator: comparing part 2 with part 1 gives 1, so part 1 sorts first.
			return a.part_no - b.part_no;
		});

		return partList;
	}

	/// <summary>
	/// イベントストーリーの情報を解析する
	/// </summary>
	/// <param name="responseList">クリア済みのイベントストーリー情報</param>
	/// <returns>イベント情報を格納したリスト</returns>
	private static List<ArchiveEventVO> EventQuestDeserialize(List<Dictionary<string, object>> responseList)
	{
		// イベントリストを取得
		var eventList = new List<ArchiveEventVO>();
		// Keeps only events that have a non-empty id other than "0", an entry in the event control
		// master, and a type outside S, C, E3, E4 and E5. All others are dropped before any
		// chapter parsing.
		SVO.m_eventChapterImageDatas = LocalFileManager.LoadFromJson<LocalServerAssetData> ("Server_Asset/Json", "EventChapter");

		for (int eventIndex = 0; eventIndex < responseList.Count; ++eventIndex)
		{
			var eventDic = responseList[eventIndex];

			var eventId = DictionaryUtil.GetString(eventDic, "event_id");
			var eventImageUrl = DictionaryUtil.GetString(eventDic, "chapter_image_url");
			var moddt = DictionaryUtil.GetLong(eventDic, "moddt");

			var localLastUpdateTime = 0L;

			// event_mast自体におかしな値が入っている場合はリストに加えない
			if (StringExtension.IsNullOrNullStringOrEmpty(eventId) || eventId == "0")
			{
				continue;
			}
			
			// event_control_mastが無ければ想定外の値ということなので実装対象外
			var eventControlMaster = event_control_mast_Proxy.GetEventControlMastFromEventId(eventId);
			// An event id unknown to the control master is skipped.
			if (eventControlMaster == null)
			{
				continue;
			}
			
			// ストーリーミッションのみ表示の為、余分なイベントは外す
			if (eventControlMaster.event_type == "S" ||
			    eventControlMaster.event_type == "C" ||
			    eventControlMaster.event_type == "E3" ||
			    eventControlMaster.event_type == "E4" ||
			    eventControlMaster.event_type == "E5")
			{
				continue;
			}

			// イベントの最終更新時間を取得
			if (SVO.m_eventChapterImageDatas != null)
			{
				for (int ii = 0; ii < SVO.m_eventChapterImageDatas.datas.Length; ++ii)
				{
					if (eventId == SVO.m_eventChapterImageDatas.datas[ii].id)
					{
						//クエストイベントは起動時にダウンロード
						localLastUpdateTime = SVO.m_eventChapterImageDatas.datas[ii].lastUpdateTime;
						break;
					}
				}
			}

			// チャプター情報
			var chapterList = ChapterDeserialize(DictionaryUtil.GetListDictionary(eventDic, "chapter"), false);

			// The event's chapters come from ChapterDeserialize with isNormalQuest false, so clear
			// flags come from the response.
			eventList.Add(new ArchiveEventVO(eventId, eventImageUrl, moddt, localLastUpdateTime, chapterList));
		}

		// イベントIDの数字昇順で並び替え
		eventList.Sort((a, b) =>
		{
			// Sorts by the number after the first two characters, so "ev170502" becomes 170502 and
			// ev170501 comes before ev170502. Ids must have a two-character prefix followed by
			// digits for int.Parse to succeed.
			return int.Parse(a.event_id.Remove(0, 2)) - int.Parse(b.event_id.Remove(0, 2));
		});

		return eventList;
	}

	/// <summary>
	/// チャプターの情報を解析する
	/// </summary>
	/// <param name="responseList">チャプター情報</param>
	/// <param name="isNormalQuest">ノーマルストーリーか</param>
	/// <returns>チャプターの情報を格納したリスト</returns>
	private static List<ArchiveChapterVO> ChapterDeserialize(List<Dictionary<string, object>> responseList, bool isNormalQuest)
	{
		// Chapter "a00001" is left out. Chapters with no quest left after parsing are dropped, and
		// quests and chapters are each sorted numerically by id.
		var chapterList = new List<ArchiveChapterVO>();

		for (int chapterIndex = 0; chapterIndex < responseList.Count; ++chapterIndex)
		{
			var chapterDic = responseList[chapterIndex];
			var chapterId = DictionaryUtil.GetString(chapterDic, "chapter_id");

			// 対象外のチャプターは除外する
			if (chapterId == "a00001")
			{
				continue;
			}

			var questList = new List<ArchiveQuestVO>();

			//ノーマルクエストはレスポンスから入る値にクリアフラグが無いので独自で作成する
			if (isNormalQuest)
			{
				//クエストはリストとして返ってくるので、配列に入れる
				var questIdArray = DictionaryUtil.GetListString(chapterDic, "quest_ids");
				for (int ii = 0; ii < questIdArray.Count; ++ii)
				{
					//クリア済みのクエストのみ返ってくるので、全部クリア済みにする
					questList.Add(new ArchiveQuestVO(chapterId, questIdArray[ii], true));
				}
			}
			else
			{
				//クエスト情報
				questList = EventQuestListDeserialize(chapterId, DictionaryUtil.GetListDictionary(chapterDic, "quest"));
			}

			// ストーリーが無ければリストに載せない
			if (questList.Count <= 0)
			{
				continue;
			}

			// QUEST NO.の数字昇順で並び替え
			questList.Sort((a, b) =>
			{
				// Quest ids sort by the digits after the first letter, so "q00010" becomes 10 and
				// goes after "q00002".
				return int.Parse(a.quest_id.Remove(0, 1)) - int.Parse(b.quest_id.Remove(0, 1));
			});

			chapterList.Add(new ArchiveChapterVO(chapterId, questList));
		}

		// CHAPTER NO.の数字昇順で並び替え
		chapterList.Sort((a, b) =>
		{
			// Chapter ids sort the same way: "a00018" becomes 18 and "e50011" becomes 50011.
			return int.Parse(a.chapter_id.Remove(0, 1)) - int.Parse(b.chapter_id.Remove(0, 1));
		});

		return chapterList;
	}

	/// <summary>
	/// イベントストーリーのクエストリストを解析する
	/// </summary>
	/// <param name="chapterId">チャプターID</param>
	/// <param name="responseList">クリア済みのイベントチャプター情報</param>
	/// <returns>クエストの情報を格納したリスト</returns>
	private static List<ArchiveQuestVO> EventQuestListDeserialize(string chapterId, List<Dictionary<string, object>> responseList)
	{
		// An event quest is kept only if the battle quest master knows it and at least one of its
		// scenario_id entries is non-empty. Its clear_flag then comes from the response. A quest
		// whose scenario list is empty or all blank is skipped.
		var questList = new List<ArchiveQuestVO>();

		for (int questIndex = 0; questIndex < responseList.Count; ++questIndex)
		{
			var questDic = responseList[questIndex];

			var questId = DictionaryUtil.GetString(questDic, "quest_id");

			// クエスト情報を取得
			var battleQuestVO = battle_quest_mast_Proxy.Get_battle_quest_VO_From_id(chapterId, questId);

			// 想定外の値が来ていたらそのクエストは飛ばす
			if (battleQuestVO == null)
			{
				continue;
			}

			var storyList = battleQuestVO.scenario_id;

			// このQUESTにストーリーが無ければ飛ばす
			for (int jj = 0; jj < storyList.Count; ++jj)
			{
				// Blank ids are skipped. The first non-blank one adds the quest, and break keeps a
				// quest with several scenarios from being added more than once.
				if (StringExtension.IsNullOrNullStringOrEmpty(storyList[jj]))
				{
					continue;
				}

				var isClear = DictionaryUtil.GetBool(questDic, "clear_flag");

				// ストーリーあったらリストに情報を入れて抜ける
				questList.Add(new ArchiveQuestVO(chapterId, questId, isClear));
				break;
			}
		}

		return questList;
	}
	#endregion
	#endregion
}
