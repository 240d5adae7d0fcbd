/*
 * Wraps the member-related server requests (daily login, own and friend profiles,
 * name/base/profile edits, play record, tutorial progress and skip rewards, social link, my-page
 * data) and copies each reply into the shared SVO state. Each request method builds an input
 * dictionary and hands it to its own static BaseProxy along with two callbacks. In the first
 * callback it swaps in a canned JSON reply when SVO.IsDummyProxy is set, runs the matching
 * Deserialize method and raises that proxy's m_callback_task_finish flag; the second callback only
 * raises the flag. The Deserialize methods are public, so a reply can also be applied directly.
 * Daily-login parsing reads the login bonus master table, so mfLoadAsync must have completed
 * (mfIsLoadFinish true) before that reply is handled.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class MemberProxy
{    
	/// <summary>
	/// Tutorial steps stored as ints in user_data.tutorial_progress: START is 0 and each later step
	/// counts up by one to CLEAR_QUEST_1_4 at 10, CLEAR_ALL_TUTORIAL_QUEST shares that value 10,
	/// and TUTORIAL_END jumps to 99, so ordering by value puts the end marker after every numbered
	/// step.
	/// </summary>
	public enum TutorialStatus
	{
		START = 0,
		FINISH_ADV1,
		FINISH_MOVIE,
		FINISH_EMOTE_AND_TERMS_AND_ADV2,
		FINISH_INPUT_NAME,
		FINISH_ADV3,
		FINISH_ADV4,
		CLEAR_QUEST_1_1,
		CLEAR_QUEST_1_2,
		CLEAR_QUEST_1_3,
		CLEAR_QUEST_1_4,
		CLEAR_ALL_TUTORIAL_QUEST = CLEAR_QUEST_1_4,
		TUTORIAL_END = 99,
	};

    /// <summary>
    /// Login bonus master table, null until the mfLoadAsync callback runs; the GetLoginBonus
    /// lookups at the end of the class read its elements without a null check, so they throw if
    /// called before it is set.
    /// </summary>
    public static login_bonus_mast_VOs m_login_bonus_mast_VOs = null;
    /// <summary>
    /// Set true only inside the load callback and never reset, so once true it stays true for the
    /// life of the process.
    /// </summary>
    static private Boolean m_tIsLoadFinish = false;

    /// <summary>
    /// One BaseProxy per endpoint; each request method uses its own instance and sets that
    /// instance's m_callback_task_finish on both the reply and the failure path, so code waiting on
    /// a given request checks the flag of the matching field.
    /// </summary>
    public static BaseProxy m_DailyLogin = new BaseProxy();

	public static BaseProxy m_GetUserData = new BaseProxy();

	public static BaseProxy m_GetFriendData = new BaseProxy();

	public static BaseProxy m_SetName = new BaseProxy();

	public static BaseProxy m_SetBase = new BaseProxy();

	public static BaseProxy m_SetProfile = new BaseProxy();

	public static BaseProxy m_MemberRecordData = new BaseProxy();

	public static BaseProxy m_TutorialProgress = new BaseProxy();

	public static BaseProxy m_GetTutorialSkipReward = new BaseProxy();

	public static BaseProxy m_SNSLinkProxy = new BaseProxy();

	public static BaseProxy m_GetMypage = new BaseProxy();

	/// <summary>
	/// The table and the finish flag are assigned together in the same callback, so a true
	/// mfIsLoadFinish means m_login_bonus_mast_VOs already holds the loaded value.
	/// </summary>
	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<login_bonus_mast_VOs>("login_bonus_mast_VOs", (login_bonus_mast_VOs aValue) => {
			m_login_bonus_mast_VOs = aValue;
			m_tIsLoadFinish = true;
		});
	}

	public static Boolean mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}

	public static void Make()
	{
		if(m_login_bonus_mast_VOs == null)
		{
			return;
		}
	}

	#region DailyLogin

	/// <summary>
	/// Canned reply parsed in place of the real one when SVO.IsDummyProxy is set; it has no
	/// next_login_bonus_sheet or login_bonus_add_reward key, so with it the second pass of each
	/// loop in DailyLoginDeserialize finds nothing to read.
	/// </summary>
	readonly static string DailyLogin_DummyResponse = "{ \"chara_got\": [], \"accessory_got\": [], \"copper_coin_before\": 55551, \"gold_coin_before\": 29986, \"login_bonus_sheet\": { \"day6\": [{ \"reward_type\": \"item\", \"item_id\": \"i20102\", \"item_type\": \"material\", \"cnt\": 1 }], \"sheet_id\": \"201609_regular2\", \"day7\": [{ \"reward_type\": \"silver_coin\", \"silver_coin\": 3 }], \"day4\": [{ \"reward_type\": \"item\", \"item_id\": \"itm14032\", \"item_type\": \"gift\", \"cnt\": 5 }], \"day5\": [{ \"reward_type\": \"item\", \"item_id\": \"itm14042\", \"item_type\": \"gift\", \"cnt\": 5 }], \"day2\": [{ \"reward_type\": \"item\", \"item_id\": \"itm14012\", \"item_type\": \"gift\", \"cnt\": 5 }], \"progress\": \"day3\", \"day3\": [{ \"reward_type\": \"item\", \"item_id\": \"itm14022\", \"item_type\": \"gift\", \"cnt\": 5 }], \"day1\": [{ \"copper_coin\": 2500, \"reward_type\": \"copper_coin\" }] }, \"login_bonus_reward\": [{ \"reward_type\": \"item\", \"item_id\": \"itm14022\", \"item_type\": \"gift\", \"cnt\": 5, \"present\": true }], \"reward_order\": [\"login_bonus_reward\"], \"item_got\": [], \"copper_coin_after\": 55551, \"silver_coin_before\": 30006, \"gold_coin_after\": 29986, \"silver_coin_after\": 30006, \"today_fatigue_chara_id\": \"c00650\", \"today_left_chara_id\": \"c00570\" }";

	public static void DailyLogin()
	{
		Dictionary<string, object> tInputData = new Dictionary<string, object>();
		// The dummy swap sits inside the first callback, so it only replaces a reply that arrived
		// through that path; the second callback never parses anything.
		m_DailyLogin.Call("DailyLogin", tInputData, response => {
            if (SVO.IsDummyProxy)
            {
                response = MiniJSON.Json.Deserialize(DailyLogin_DummyResponse) as Dictionary<string, object>;
            }

			// An object with no keys means there is nothing to apply; the finish flag is still
			// raised so a waiter does not stall.
			if(response.Keys.Count == 0)
			{
				m_DailyLogin.m_callback_task_finish = true;
				return;
			}

			DailyLoginDeserialize(response);

			m_DailyLogin.m_callback_task_finish = true;


		},response => {
			m_DailyLogin.m_callback_task_finish = true;
		});

	}

	/// <summary>
	/// Fills SVO.user_data.loginBonusVo in stages: the current and next seven-day sheets, the
	/// rewards granted today and any add rewards, then the comeback bonus, then today's fatigued
	/// and left characters, and finally adds today's sheet entry count to present_cnt. Sheet
	/// entries are appended to the item_info_day lists and rewards merged into existing lists
	/// rather than replacing them, and some counts come from the master table, which must therefore
	/// be loaded.
	/// </summary>
	public static void DailyLoginDeserialize(Dictionary<string, object> response)
	{
		Dictionary<string, object> dictionaryItem = new Dictionary<string, object> ();
		// Pass 0 reads login_bonus_sheet into loginBonusSheet and pass 1 reads
		// next_login_bonus_sheet into nextLoginBonusSheet; a null lookup skips that pass entirely,
		// leaving that sheet's fields untouched.
		for (int j = 0; j < 2; j++) 
		{
			switch(j)
			{
				case 0:
					dictionaryItem = DictionaryUtil.GetDictionary(response,"login_bonus_sheet");
					break;

				case 1:
					dictionaryItem = DictionaryUtil.GetDictionary(response,"next_login_bonus_sheet");
					break;
			}

			if(dictionaryItem == null)
				continue;

			// The sheet id is stored before the day loop because the loop looks up the master
			// table by loginBonusSheet.sheet_id; reordering these steps would make the lookup use
			// the previous id.
			switch(j)
			{
				case 0:
					SVO.user_data.loginBonusVo.loginBonusSheet.sheet_id = DictionaryUtil.GetString(dictionaryItem,"sheet_id");
					SVO.user_data.loginBonusVo.loginBonusSheet.progress = DictionaryUtil.GetString(dictionaryItem,"progress");
					break;

				case 1:
					SVO.user_data.loginBonusVo.nextLoginBonusSheet.sheet_id = DictionaryUtil.GetString(dictionaryItem,"sheet_id");
					SVO.user_data.loginBonusVo.nextLoginBonusSheet.progress = DictionaryUtil.GetString(dictionaryItem,"progress");
					break;
			}

			// Days are fixed at 1 through 7, giving keys day1 to day7, each holding a list of
			// reward objects for that day; the same index selects the master column and the target
			// item_info_day list.
			for(int iDay = 1; iDay <= 7; iDay++)
			{
				string strKey = "day";
				strKey += iDay.ToString();

				List<Dictionary<string, object>> dayData = DictionaryUtil.GetListDictionary(dictionaryItem, strKey);

				int itemCount = 0;

				string strSheetInfo = string.Empty;
				string[] splitItemCount = null;
				switch(j)
				{
					case 0:
						strSheetInfo = MemberProxy.GetLoginBonusItemInfo(SVO.user_data.loginBonusVo.loginBonusSheet.sheet_id, iDay);
						splitItemCount = strSheetInfo.Split(':');
						break;

					case 1:
						strSheetInfo = MemberProxy.GetLoginBonusAddItemInfo(SVO.user_data.loginBonusVo.loginBonusSheet.sheet_id, iDay);
						splitItemCount = strSheetInfo.Split(':');
						break;
				}
				// The master string is split on colons with a type letter first: G, S and C carry
				// the count in field 1, while I, H and A carry it in field 2, so C:2500 gives
				// itemCount 2500 and I:x:5 gives 5. An empty string, returned when no master row
				// has the sheet id, or any other letter leaves itemCount at 0; a known letter with
				// too few fields or a non-numeric count throws.
				switch(splitItemCount[0])
				{
				case "G":
				case "S":
				case "C":
					itemCount = int.Parse(splitItemCount[1]);
					break;

				case "I":
				case "H":
				case "A":
					itemCount = int.Parse(splitItemCount[2]);
					break;
				}
			
				foreach (var loginBonus in dayData)
				{
					// One VO per server entry; cnt starts at the master count and is overwritten
					// from the reply for item and coin types, so chara, accessory and unrecognised
					// types keep the master figure.
					loginBonusRewardItemVO loginBonusReward = new loginBonusRewardItemVO ();

					loginBonusReward.reward_type = DictionaryUtil.GetString(loginBonus,"reward_type");

					loginBonusReward.cnt = itemCount;

					switch(loginBonusReward.reward_type)
					{
					case "item":
						{
							loginBonusReward.id = DictionaryUtil.GetString(loginBonus,"item_id");
							loginBonusReward.type = DictionaryUtil.GetString(loginBonus,"item_type");
							loginBonusReward.cnt = DictionaryUtil.GetInt(loginBonus,"cnt");

						}
						break;

					case "chara":
						{
							loginBonusReward.id = DictionaryUtil.GetString(loginBonus,"chara_id");

						}
						break;

					case "accessory":
						{
							loginBonusReward.id = DictionaryUtil.GetString(loginBonus,"accessory_id");

						}
						break;

					// Coin types are renamed to the OutGameConst values and read their amount from
					// the key named after the coin, so the dummy's day1 entry with copper_coin
					// 2500 gives cnt 2500.
					case "gold_coin":
						{
							loginBonusReward.reward_type = OutGameConst.gold_coin;
							loginBonusReward.cnt = DictionaryUtil.GetInt(loginBonus,"gold_coin");
						}
						break;

					case "silver_coin":
						{
							loginBonusReward.reward_type = OutGameConst.silver_coin;
							loginBonusReward.cnt = DictionaryUtil.GetInt(loginBonus,"silver_coin");
						}
						break;

					case "copper_coin":
						{
							loginBonusReward.reward_type = OutGameConst.copper_coin;
							loginBonusReward.cnt = DictionaryUtil.GetInt(loginBonus,"copper_coin");
						}
						break;
					}

					// Pass 0 appends to the current sheet's list for the day and pass 1 to the
					// next sheet's; entries are added to whatever those lists already hold.
					if(j == 0)
					{
						switch(iDay)
						{
						case 1:
							SVO.user_data.loginBonusVo.loginBonusSheet.item_info_day1.Add(loginBonusReward);
							break;

						case 2:
							SVO.user_data.loginBonusVo.loginBonusSheet.item_info_day2.Add(loginBonusReward);
							break;

						case 3:
							SVO.user_data.loginBonusVo.loginBonusSheet.item_info_day3.Add(loginBonusReward);
							break;

						case 4:
							SVO.user_data.loginBonusVo.loginBonusSheet.item_info_day4.Add(loginBonusReward);
							break;

						case 5:
							SVO.user_data.loginBonusVo.loginBonusSheet.item_info_day5.Add(loginBonusReward);
							break;
						
						case 6:
							SVO.user_data.loginBonusVo.loginBonusSheet.item_info_day6.Add(loginBonusReward);
							break;

						case 7:
							SVO.user_data.loginBonusVo.loginBonusSheet.item_info_day7.Add(loginBonusReward);
							break;
						}
					}
					else
					{
						switch(iDay)
						{
						case 1:
							SVO.user_data.loginBonusVo.nextLoginBonusSheet.item_info_day1.Add(loginBonusReward);
							break;

						case 2:
							SVO.user_data.loginBonusVo.nextLoginBonusSheet.item_info_day2.Add(loginBonusReward);
							break;

						case 3:
							SVO.user_data.loginBonusVo.nextLoginBonusSheet.item_info_day3.Add(loginBonusReward);
							break;

						case 4:
							SVO.user_data.loginBonusVo.nextLoginBonusSheet.item_info_day4.Add(loginBonusReward);
							break;

						case 5:
							SVO.user_data.loginBonusVo.nextLoginBonusSheet.item_info_day5.Add(loginBonusReward);
							break;
						
						case 6:
							SVO.user_data.loginBonusVo.nextLoginBonusSheet.item_info_day6.Add(loginBonusReward);
							break;

						case 7:
							SVO.user_data.loginBonusVo.nextLoginBonusSheet.item_info_day7.Add(loginBonusReward);
							break;
						}

					}
				}
			}
		}

		List<Dictionary<string, object>> backList = new List<Dictionary<string, object>> ();

		// Pass 0 reads login_bonus_reward into loginBonusReward and pass 1 reads
		// login_bonus_add_reward into loginBonusAddReward, using the same field mapping for both.
		for (int iReward = 0; iReward < 2; iReward++) 
		{
			switch(iReward)
			{
				case 0:
					backList = DictionaryUtil.GetListDictionary(response,"login_bonus_reward");
					break;
					
				case 1:
					backList = DictionaryUtil.GetListDictionary(response,"login_bonus_add_reward");
					break;
			}

			for(int i = 0; i < backList.Count; i++)
			{
				loginBonusRewardItemVO loginBonusReward = new loginBonusRewardItemVO ();

				loginBonusReward.reward_type = DictionaryUtil.GetString(backList[i],"reward_type");

				// Here coin rewards keep the server's reward_type string rather than the
				// OutGameConst value, and cnt is set only for item and coin types.
				switch(loginBonusReward.reward_type)
				{
				case "item":
					{
						loginBonusReward.id = DictionaryUtil.GetString(backList[i],"item_id");
						loginBonusReward.type = DictionaryUtil.GetString(backList[i],"item_type");
						loginBonusReward.cnt = DictionaryUtil.GetInt(backList[i],"cnt");

					}
					break;

				case "chara":
					{
						loginBonusReward.id = DictionaryUtil.GetString(backList[i],"chara_id");

					}
					break;

				case "accessory":
					{
						loginBonusReward.id = DictionaryUtil.GetString(backList[i],"accessory_id");

					}
					break;

				case "gold_coin":
					{
						loginBonusReward.cnt = DictionaryUtil.GetInt(backList[i],"gold_coin");
					}
					break;

				case "silver_coin":
					{
						loginBonusReward.cnt = DictionaryUtil.GetInt(backList[i],"silver_coin");
					}
					break;
				
				case "copper_coin":
					{
						loginBonusReward.cnt = DictionaryUtil.GetInt(backList[i],"copper_coin");
					}
					break;
				}

				// Rewards merge by id: if the list already has an entry with the same id, that
				// entry's cnt goes up by one and the new VO is dropped regardless of its own cnt;
				// otherwise the VO is appended. For example an existing itm14022 with cnt 5
				// becomes 6 when another itm14022 arrives.
				bool isExistReward = false;

				if(iReward == 0)
				{
					for(int j = 0; j < SVO.user_data.loginBonusVo.loginBonusReward.Count; j++)
					{
						if(SVO.user_data.loginBonusVo.loginBonusReward[j].id == loginBonusReward.id)
						{
							SVO.user_data.loginBonusVo.loginBonusReward[j].cnt++;
							isExistReward = true;
							break;
						}
					}

					if(isExistReward == false)
					{
						SVO.user_data.loginBonusVo.loginBonusReward.Add(loginBonusReward);
					}
				}
				else
				{
					for(int j = 0; j < SVO.user_data.loginBonusVo.loginBonusAddReward.Count; j++)
					{
						if(SVO.user_data.loginBonusVo.loginBonusAddReward[j].id == loginBonusReward.id)
						{
							SVO.user_data.loginBonusVo.loginBonusAddReward[j].cnt++;
							isExistReward = true;
							break;
						}
					}

					if(isExistReward == false)
					{
						SVO.user_data.loginBonusVo.loginBonusAddReward.Add(loginBonusReward);
					}
				}
			}
		}

		// Cleared first and then replaced as a whole list when comeback_bonus is present, so a
		// reply without that key leaves the list empty instead of holding the previous login's
		// rewards.
		SVO.user_data.loginBonusVo.comebackBonusReward.Clear ();
		backList = DictionaryUtil.GetListDictionary(response,"comeback_bonus");
		if (backList != null) {
			SVO.user_data.loginBonusVo.comebackBonusReward = ItemBoxProxy.DeserializeRewardList(backList,false,true,false);
		}
		
		// These ids are overwritten on every login reply, including with whatever the getter
		// returns when a key is absent, and the next step uses two of them to mark owned
		// characters.
		SVO.user_data.today_fatigue_chara_id 			= DictionaryUtil.GetString(response,"today_fatigue_chara_id");
		SVO.user_data.today_left_chara_id 				= DictionaryUtil.GetString(response,"today_left_chara_id");

		SVO.user_data.today_fatigue_chara_group_id		= DictionaryUtil.GetString(response,"today_fatigue_chara_group_id");
		SVO.user_data.today_left_chara_group_id			= DictionaryUtil.GetString(response,"today_left_chara_group_id");


		// A lookup that finds no owned character returns null and is skipped; a found character
		// has its status set to fatigue or left on the shared chara_list object.
		CharaVO charaVOFatigue = SVO.chara_list.GetCharaVOByCharaId(SVO.user_data.today_fatigue_chara_id);
		CharaVO charaVOExhaustion = SVO.chara_list.GetCharaVOByCharaId(SVO.user_data.today_left_chara_id);

        if (charaVOFatigue != null)
        {
            charaVOFatigue.status = "fatigue";
        }

        if (charaVOExhaustion != null)
        {
            charaVOExhaustion.status = "left";
        }
        
		// Counts the entries held for the current progress day, e.g. progress day3 with one entry
		// in item_info_day3 adds 1 to present_cnt. A progress value outside day1 to day7 adds 0,
		// and since the day lists are appended to, the count covers everything already in that
		// list.
		int tLoginBonus = 0;

		switch(SVO.user_data.loginBonusVo.loginBonusSheet.progress)
		{
		case "day1":
			tLoginBonus = SVO.user_data.loginBonusVo.loginBonusSheet.item_info_day1.Count;
			break;
			
		case "day2":
			tLoginBonus = SVO.user_data.loginBonusVo.loginBonusSheet.item_info_day2.Count;
			break;
			
		case "day3":
			tLoginBonus = SVO.user_data.loginBonusVo.loginBonusSheet.item_info_day3.Count;
			break;
			
		case "day4":
			tLoginBonus = SVO.user_data.loginBonusVo.loginBonusSheet.item_info_day4.Count;
			break;
			
		case "day5":
			tLoginBonus = SVO.user_data.loginBonusVo.loginBonusSheet.item_info_day5.Count;
			break;

		case "day6":
			tLoginBonus = SVO.user_data.loginBonusVo.loginBonusSheet.item_info_day6.Count;
			break;

		case "day7":
			tLoginBonus = SVO.user_data.loginBonusVo.loginBonusSheet.item_info_day7.Count;
			break;
		}

		SVO.user_data.present_cnt += tLoginBonus;

	}

	#endregion
    
	#region GetUserData

	readonly static string UserData_DummyResponse = "{\"user_id\":12345,\"user_uqid\":\"121120321935\",\"user_name\":\"けんだま\",\"user_profile\":\"フレンド申請大歓迎！（ひとこと）\",\"user_base\":\"東京（拠点名）\",\"last_play_time\":1377845629529,\"last_login_dt\":1377845629529,\"rank\":88,\"max_rank\":150,\"exp\":888,\"exp_table\":[777,999],\"gold_coin\":888,\"silver_coin\":8888888,\"copper_coin\":8888888,\"max_party_cnt\":3,\"curr_chara_cnt\":3,\"curr_skl_accessory_cnt\":16,\"max_skl_accessory_cnt\":20,\"max_skl_accessory_cnt_limit\":100,\"curr_equ_accessory_cnt\":16,\"max_equ_accessory_cnt\":20,\"max_equ_accessory_cnt_limit\":100,\"curr_follow_cnt\":1,\"max_follow_cnt\":20,\"curr_follower_cnt\":100,\"max_salvage_cnt\":3,\"exp_boost\":{\"curr\":28,\"max\":20,\"recovery_speed\":10,\"first_recovery_time\":1377845629529},\"quest_key\":{\"curr\":28,\"max\":20,\"recovery_speed\":10,\"first_recovery_time\":1377845629529},\"event_key\":{\"curr\":28,\"max\":20,\"recovery_speed\":10,\"first_recovery_time\":1377845629529},\"favorite_chara\":{\"chara_id\":\"a10001\",\"chara_rank\":1,\"max_chara_rank\":3,\"is_busy\":true,\"is_salvage\":true,\"get_time\":\"1412660094000\",\"level\":1,\"max_level\":15,\"exp\":8,\"exp_table\":[0,15],\"trust_level\":2,\"trust_state\":1,\"max_trust_level\":10,\"trust_exp\":15,\"trust_exp_table\":[15,33],\"release_soul_id\":[\"so0001\",\"so0002\"],\"status\":\"fatigue\",\"slot\":[{\"no\":1,\"type\":\"skl\",\"accessory_uqid\":123456,\"accessory_id\":\"z10001\",\"level\":2,\"limit_over\":0},{\"no\":2,\"type\":\"equ\",\"accessory_uqid\":null,\"accessory_id\":null,\"level\":null,\"limit_over\":null}],\"chara_story\":{\"main\":[{\"scenario_id\":\"c1130005\",\"open\":true,\"read\":true},{\"scenario_id\":\"c1130006\",\"open\":false,\"read\":false}],\"sub\":[{\"scenario_id\":\"c1130101\",\"read\":true}]},\"costume_id\":\"xxxxxx\",\"background\":\"bg1000001\"},\"substitute_chara\":{\"chara_id\":\"a10002\",\"level\":12,\"max_level\":70,\"trust_level\":10,\"trust_state\":1,\"rank\":1,\"costume_id\":\"c02350\"},\"present_cnt\":17,\"news_cnt\":11,\"daily_mission\":[\"noattain\",\"attained\",\"received\"],\"achievement_not_receive_cnt\":2,\"last_quest\":{\"quest_no\":\"N12345\",\"quest_id\":\"1-1\",\"status\":\"abort\",\"update_time\":\"1377845629529\"},\"next_quest_id\":\"1-1\",\"tutorial_progress\":{\"1\":1,\"2\":1,\"3\":1},\"play_time_sec\":123456,\"item\":[{\"item_id\":\"i00001\",\"param\":100,\"item_type\":\"quest_key\",\"cnt\":499}],\"member_account_ban\":{\"memid\":162952,\"title\":\"アカウント停止措置中\",\"status\":4,\"play_time_restriction_start\":\"00:00\",\"play_time_restriction_end\":\"23:59\",\"play_function_restriction\":1,\"message\":\"メッセージ\",\"reason\":\"理由\",\"regdt\":1484808438000,\"moddt\":1484815889000}}";

	public static void GetUserData()
	{
		Dictionary<string, object> tInputData = new Dictionary<string, object>();
		// No input is sent. Unlike DailyLogin, the reply is passed to UserDataDeserialize even
		// when it has no keys.
		m_GetUserData.Call("GetUserData", tInputData, response => {
            if (SVO.IsDummyProxy)
            {
                response = MiniJSON.Json.Deserialize(UserData_DummyResponse) as Dictionary<string, object>;
            }

			UserDataDeserialize(response);

			m_GetUserData.m_callback_task_finish = true;

		},response => {
			m_GetUserData.m_callback_task_finish = true;
		});
	}

	/// <summary>
	/// Overwrites the scalar fields of SVO.user_data, builds the three recovering counters, hands
	/// the favourite character to CharaProxy and rebuilds tutorial_progress. The substitute_chara,
	/// last_quest and member_account_ban blocks are applied only when present, so without them the
	/// previous values stay.
	/// </summary>
	public static void UserDataDeserialize(Dictionary<string, object> response)
	{
		SVO.user_data.user_id							= DictionaryUtil.GetLong(response,"user_id"); 
		SVO.user_data.user_uqid							= DictionaryUtil.GetString(response,"user_uqid"); 
		SVO.user_data.user_name							= DictionaryUtil.GetString(response,"user_name"); 
		SVO.user_data.user_profile						= DictionaryUtil.GetString(response,"user_profile"); 
		SVO.user_data.user_base							= DictionaryUtil.GetString(response,"user_base"); 
		SVO.user_data.last_play_time					= DictionaryUtil.GetLong(response,"last_play_time"); 
		SVO.user_data.last_login_time					= DictionaryUtil.GetLong(response,"last_login_dt"); 

		SVO.user_data.rank								= DictionaryUtil.GetInt(response,"rank");
		SVO.user_data.max_rank							= DictionaryUtil.GetInt(response,"max_rank");
		SVO.user_data.exp								= DictionaryUtil.GetLong(response,"exp");
		SVO.user_data.exp_table							= DictionaryUtil.GetListLong(response,"exp_table");
		SVO.user_data.gold_coin							= DictionaryUtil.GetInt(response,"gold_coin");
		SVO.user_data.silver_coin						= DictionaryUtil.GetInt(response,"silver_coin");
		SVO.user_data.copper_coin						= DictionaryUtil.GetLong(response,"copper_coin");
		SVO.user_data.soul								= DictionaryUtil.GetInt(response,"soul");
		SVO.user_data.max_party_cnt						= DictionaryUtil.GetInt(response,"max_party_cnt");
		SVO.user_data.curr_chara_cnt					= DictionaryUtil.GetInt(response,"curr_chara_cnt");
		SVO.user_data.curr_skl_accessory_cnt			= DictionaryUtil.GetInt(response,"curr_skl_accessory_cnt");
		SVO.user_data.max_skl_accessory_cnt				= DictionaryUtil.GetInt(response,"max_skl_accessory_cnt");
		SVO.user_data.max_skl_accessory_cnt_limit		= DictionaryUtil.GetInt(response,"max_skl_accessory_cnt_limit");
		SVO.user_data.curr_equ_accessory_cnt			= DictionaryUtil.GetInt(response,"curr_equ_accessory_cnt");
		SVO.user_data.max_equ_accessory_cnt				= DictionaryUtil.GetInt(response,"max_equ_accessory_cnt");
		SVO.user_data.max_equ_accessory_cnt_limit		= DictionaryUtil.GetInt(response,"max_equ_accessory_cnt_limit");
		SVO.user_data.curr_follow_cnt					= DictionaryUtil.GetInt(response,"curr_follow_cnt");
		SVO.user_data.max_follow_cnt					= DictionaryUtil.GetInt(response,"max_follow_cnt");
		SVO.user_data.curr_follower_cnt					= DictionaryUtil.GetInt(response,"curr_follower_cnt");
		SVO.user_data.max_salvage_cnt					= DictionaryUtil.GetInt(response,"max_salvage_cnt");
		SVO.user_data.exp_boost							= DeserializeMandateVO(DictionaryUtil.GetDictionary(response,"exp_boost"));
		SVO.user_data.quest_key							= DeserializeMandateVO(DictionaryUtil.GetDictionary(response,"quest_key"));
		SVO.user_data.event_key							= DeserializeMandateVO(DictionaryUtil.GetDictionary(response,"event_key"));
		// Registers a recovery notification on the quest key counter; the reply must contain
		// quest_key, because DeserializeMandateVO returns null for a missing block and this call
		// is made on its result.
		SVO.user_data.quest_key.AddRecoverPushNotification("ID_ACTION_RECOVER");
		CharaProxy.DeserializeFavoriteChara(SVO.user_data.favorite.chara_array, response);
		// 代理キャラ
		Dictionary<string, object> dictionaryItem = DictionaryUtil.GetDictionary(response,"substitute_chara");
		if(dictionaryItem != null)
		{
			SVO.user_data.substitute_chara_id			= DictionaryUtil.GetString(dictionaryItem,"chara_id");
			SVO.user_data.substitute_chara_group_id			= DictionaryUtil.GetString(dictionaryItem,"chara_group_id");
			SVO.user_data.substitute_chara_level		= DictionaryUtil.GetInt(dictionaryItem,	"level");			
			SVO.user_data.substitute_chara_trust_level	= DictionaryUtil.GetInt(dictionaryItem,	"trust_level");
			SVO.user_data.substitute_chara_trust_state	= DictionaryUtil.GetInt(dictionaryItem,	"trust_state");
			SVO.user_data.substitute_chara_costume_id	= DictionaryUtil.GetString(dictionaryItem,"costume_id");
			SVO.user_data.substitute_chara_status		= DictionaryUtil.GetString(dictionaryItem,"status");
		}


		// 最後にプレイしたquest
		dictionaryItem = DictionaryUtil.GetDictionary(response,"last_quest");

		if(dictionaryItem != null)
		{
			SVO.user_data.last_quest_no			= DictionaryUtil.GetString(dictionaryItem,"quest_no");
			SVO.user_data.last_quest_id 		= DictionaryUtil.GetString(dictionaryItem,"quest_id");
			SVO.user_data.last_quest_status 	= DictionaryUtil.GetString(dictionaryItem,"status");
			SVO.user_data.last_quest_update_time= DictionaryUtil.GetLong(dictionaryItem,  "update_time"); 
		}

		SVO.user_data.next_quest_id		 				= DictionaryUtil.GetString(response,"next_quest_id");

		// Every TutorialManager.CATEGORY value is reset to START (0) first, so categories missing
		// from the reply read as not started instead of keeping older values.
		SVO.user_data.tutorial_progress.Clear();
		Array tTutorialTypeArray = Enum.GetValues(typeof(TutorialManager.CATEGORY));
		for(int i = 0 ; i < tTutorialTypeArray.Length ; i++)
		{
			SVO.user_data.tutorial_progress.Add( (int)tTutorialTypeArray.GetValue(i) , (int)TutorialStatus.START );
		}

		Dictionary<string,object> tTutorialData = DictionaryUtil.GetDictionary(response,"tutorial_progress");
		if(tTutorialData != null)
		{
			foreach(string i in tTutorialData.Keys)
			{
				int tKey;
				// Reply keys are category numbers as strings; a key that does not parse as an int
				// or is not a known category is ignored. E.g. "2":1 sets category 2 to FINISH_ADV1
				// when 2 is a CATEGORY value.
				if(int.TryParse(i , out tKey)  &&  SVO.user_data.tutorial_progress.ContainsKey(tKey))
				{
					SVO.user_data.tutorial_progress[tKey] = DictionaryUtil.GetInt(tTutorialData,i);
				}
			}
		}
		
		SVO.user_data.play_time_sec						= DictionaryUtil.GetInt(response,"play_time_sec");
		Dictionary<string, object> tMemberAccountBan	= DictionaryUtil.GetDictionary(response, "member_account_ban");
		if(tMemberAccountBan != null)
		{
			// A new AccountBanVO is built only when the block exists; otherwise accountBanVo keeps
			// its current value.
			SVO.user_data.accountBanVo = new AccountBanVO(tMemberAccountBan);
		}
	}

	/// <summary>
	/// Builds a counter from curr, max, recovery_speed and first_recovery_time; a null block gives
	/// null, so callers must check before using the result.
	/// </summary>
	public static MandateVO DeserializeMandateVO(Dictionary<string, object> a_response)
	{
		if(a_response == null)
		{
			return null;
		}

		MandateVO tResult = new MandateVO(DictionaryUtil.GetInt(a_response,"curr"),
		                                  DictionaryUtil.GetInt(a_response,"max"),
		                                  DictionaryUtil.GetInt(a_response,"recovery_speed"), 
		                                  DictionaryUtil.GetLong(a_response,"first_recovery_time"));
		return tResult;
	}

	#endregion

	#region GetFriendData

	readonly static string FriendData_DummyResponse = "{\"user_id\":12345,\"user_uqid\":\"121120321935\",\"user_name\":\"けんだま\",\"user_profile\":\"フレンド申請大歓迎！（ひとこと）\",\"user_base\":\"東京（拠点名）\",\"last_play_time\":1377845629529,\"rank\":88,\"max_rank\":150,\"exp\":888,\"exp_table\":[777,999],\"curr_chara_cnt\":3,\"curr_accessory_cnt\":16,\"max_accessory_cnt\":20,\"curr_follow_cnt\":1,\"max_follow_cnt\":20,\"curr_follower_cnt\":100,\"favorite_chara\":{\"chara_id\":\"a10001\",\"chara_rank\":1,\"max_chara_rank\":3,\"is_busy\":true,\"is_salvage\":true,\"get_time\":\"1412660094000\",\"level\":1,\"max_level\":15,\"exp\":8,\"exp_table\":[0,15],\"trust_level\":2,\"trust_state\":1,\"max_trust_level\":10,\"trust_exp\":15,\"trust_exp_table\":[15,33],\"release_soul_id\":[\"so0001\",\"so0002\"],\"status\":\"fatigue\",\"slot\":[{\"no\":1,\"type\":\"skl\",\"accessory_uqid\":123456,\"accessory_id\":\"z10001\",\"level\":2,\"limit_over\":0},{\"no\":2,\"type\":\"equ\",\"accessory_uqid\":null,\"accessory_id\":null,\"level\":null,\"limit_over\":null}],\"chara_story\":{\"main\":[{\"scenario_id\":\"c1130005\",\"open\":true,\"read\":true},{\"scenario_id\":\"c1130006\",\"open\":false,\"read\":false}],\"sub\":[{\"scenario_id\":\"c1130101\",\"read\":true}]},\"costume_id\":\"xxxxxx\",\"background\":\"bg1000001\"}}";

	/// <summary>
	/// Sends the user id of the player to look up; every reply overwrites the single
	/// SVO.friend_data slot, so only the most recent lookup is held.
	/// </summary>
	public static void GetFriendData(long lUserID)
	{
		Dictionary<string, object> tInputData = new Dictionary<string, object>();
		tInputData.Add("user_id",lUserID);
		m_GetFriendData.Call("GetFriendData", tInputData, response => {
            if (SVO.IsDummyProxy)
            {
                response = MiniJSON.Json.Deserialize(FriendData_DummyResponse) as Dictionary<string, object>;
            }

			FriendDataDeserialize(response);

			m_GetFriendData.m_callback_task_finish = true;

		},response => {
			m_GetFriendData.m_callback_task_finish = true;
		});
	}

	/// <summary>
	/// Reads the profile keys shared with UserDataDeserialize minus currencies and counters, plus
	/// relation, block and last_login_dt; each field is overwritten with whatever the getter
	/// returns, even for keys the reply lacks.
	/// </summary>
	public static void FriendDataDeserialize(Dictionary<string, object> response)
	{
		SVO.friend_data.user_id							= DictionaryUtil.GetLong(response,"user_id"); 
		SVO.friend_data.user_uqid						= DictionaryUtil.GetString(response,"user_uqid"); 
		SVO.friend_data.user_name						= DictionaryUtil.GetString(response,"user_name"); 
		SVO.friend_data.user_profile					= DictionaryUtil.GetString(response,"user_profile"); 
		SVO.friend_data.user_base						= DictionaryUtil.GetString(response,"user_base"); 
		SVO.friend_data.last_play_time					= DictionaryUtil.GetLong(response,"last_play_time"); 

		SVO.friend_data.rank							= DictionaryUtil.GetInt(response,"rank");
		SVO.friend_data.max_rank						= DictionaryUtil.GetInt(response,"max_rank");
		SVO.friend_data.exp								= DictionaryUtil.GetLong(response,"exp");
		SVO.friend_data.exp_table						= DictionaryUtil.GetListLong(response,"exp_table");
		SVO.friend_data.curr_chara_cnt					= DictionaryUtil.GetInt(response,"curr_chara_cnt");
		SVO.friend_data.curr_accessory_cnt				= DictionaryUtil.GetInt(response,"curr_accessory_cnt");
		SVO.friend_data.max_accessory_cnt				= DictionaryUtil.GetInt(response,"max_accessory_cnt");
		SVO.friend_data.curr_skl_accessory_cnt			= DictionaryUtil.GetInt(response,"curr_skl_accessory_cnt");
		SVO.friend_data.max_skl_accessory_cnt_limit		= DictionaryUtil.GetInt(response,"max_skl_accessory_cnt");
		SVO.friend_data.curr_equ_accessory_cnt			= DictionaryUtil.GetInt(response,"curr_equ_accessory_cnt");
		SVO.friend_data.max_equ_accessory_cnt_limit		= DictionaryUtil.GetInt(response,"max_equ_accessory_cnt");
		SVO.friend_data.curr_follow_cnt					= DictionaryUtil.GetInt(response,"curr_follow_cnt");
		SVO.friend_data.max_follow_cnt					= DictionaryUtil.GetInt(response,"max_follow_cnt");
		SVO.friend_data.curr_follower_cnt				= DictionaryUtil.GetInt(response,"curr_follower_cnt");
		CharaProxy.DeserializeFavoriteChara(SVO.friend_data.favorite.chara_array , response);
		SVO.friend_data.relation                        = DictionaryUtil.GetInt(response,"relation");
		SVO.friend_data.is_blacklisted_user             = DictionaryUtil.GetBool(response, "block");
		SVO.friend_data.last_login_dt                   = DictionaryUtil.GetLong(response,"last_login_dt"); 
	}


	#endregion

	#region SetName

	readonly static string SetName_DummyResponse = "{\"user_name\":\"user_name1\"}";

	/// <summary>
	/// The local name is taken from the reply's echoed user_name, not from a_UserName, so a value
	/// changed by the server is what ends up stored.
	/// </summary>
	public static void SetName(string a_UserName)
	{
		Dictionary<string, object> tInputData = new Dictionary<string, object>();
		tInputData.Add("user_name", a_UserName);
		m_SetName.Call("SetName", tInputData, response => {
            if (SVO.IsDummyProxy)
            {
                response = MiniJSON.Json.Deserialize(SetName_DummyResponse) as Dictionary<string, object>;
            }
			SetNameDeserialize(response);

			m_SetName.m_callback_task_finish = true;

		},response => {
			m_SetName.m_callback_task_finish = true;
		});
	}

	/// <summary>
	/// Copies the echoed name into user_data and both user-info data objects so every holder shows
	/// the same value.
	/// </summary>
	public static void SetNameDeserialize(Dictionary<string, object> response)
	{
		SVO.user_data.user_name = DictionaryUtil.GetString(response,"user_name");
		SVO.m_UserInfoPageData.user_name = SVO.user_data.user_name;
		SVO.m_UserInfoViewData.user_name = SVO.user_data.user_name;
	}

	#endregion

	#region SetBase

	readonly static string SetBase_DummyResponse = "{\"user_base\":\"user_base1\"}";

	/// <summary>
	/// Same pattern as SetName: local state takes the echoed user_base, not the argument.
	/// </summary>
	public static void SetBase(string a_UserBase)
	{
		Dictionary<string, object> tInputData = new Dictionary<string, object>();
		tInputData.Add("user_base", a_UserBase);
		m_SetBase.Call("SetBase", tInputData, response => {
            if (SVO.IsDummyProxy)
            {
                response = MiniJSON.Json.Deserialize(SetBase_DummyResponse) as Dictionary<string, object>;
            }
			SetBaseDeserialize(response);

			m_SetBase.m_callback_task_finish = true;

		},response => {
			m_SetBase.m_callback_task_finish = true;
		});
	}

	/// <summary>
	/// Keeps user_data and the two user-info objects in step, as SetNameDeserialize does for the
	/// name.
	/// </summary>
	public static void SetBaseDeserialize(Dictionary<string, object> response)
	{
		SVO.user_data.user_base = DictionaryUtil.GetString(response,"user_base");
		SVO.m_UserInfoPageData.user_base = SVO.user_data.user_base;
		SVO.m_UserInfoViewData.user_base= SVO.user_data.user_base;
	}

	#endregion

	#region SetProfile

	readonly static string SetProfile_DummyResponse = "{\"user_profile\":\"user_profile1\"}";

	/// <summary>
	/// Same pattern again, for the profile text.
	/// </summary>
	public static void SetProfile(string a_UserProfile)
	{
		Dictionary<string, object> tInputData = new Dictionary<string, object>();
		tInputData.Add("user_profile", a_UserProfile);
		m_SetProfile.Call("SetProfile", tInputData, response => {
            if (SVO.IsDummyProxy)
            {
                response = MiniJSON.Json.Deserialize(SetProfile_DummyResponse) as Dictionary<string, object>;
            }
			SetProfileDeserialize(response);

			m_SetProfile.m_callback_task_finish = true;

		},response => {
			m_SetProfile.m_callback_task_finish = true;
		});
	}

	public static void SetProfileDeserialize(Dictionary<string, object> response)
	{
		SVO.user_data.user_profile = DictionaryUtil.GetString(response,"user_profile");
		SVO.m_UserInfoPageData.user_profile = SVO.user_data.user_profile;
		SVO.m_UserInfoViewData.user_profile = SVO.user_data.user_profile;
	}

	#endregion

	#region MemberRecord

	readonly static string MemberRecord_DummyResponse = "{\"play_days\": 18,\"max_continuous_login_days\": 3,\"battle_clear_cnt_normal\": 21,\"battle_clear_cnt_event\": 0,\"coop_owner_cnt\": 0,\"coop_play_cnt\": 0,\"battle_help_cnt\": 0,\"request_clear_cnt\": 1,\"chara_total_level\": 5,\"chara_total_trust_level\": 25,\"gift_cnt\": 0,\"gift_return_cnt\": 0,\"burnish_cnt\": 0,\"skill_powerup_cnt\": 0,\"skill_limitover_cnt\": 0,\"equip_powerup_cnt\": 0,\"equip_limitover_cnt\": 0,\"chara_cnt\": 55,\"skill_total_num\": 4,\"equip_total_num\": 6,\"chara_story_open_cnt\": 0}";

	/// <summary>
	/// The default -1 sends no user_id at all; any other value is sent as user_id. The log lines
	/// trace the start, success and failure of the request.
	/// </summary>
	public static void GetMemberRecordData(long lUserID = -1)
	{
		Dictionary<string, object> tInputData = new Dictionary<string, object>();
		if(lUserID != -1)
		{
			tInputData.Add("user_id",lUserID);
		}
		Debug.Log("戦績開始");
		m_MemberRecordData.Call("Record", tInputData, response => {
            if (SVO.IsDummyProxy)
            {
                response = MiniJSON.Json.Deserialize(MemberRecord_DummyResponse) as Dictionary<string, object>;
            }
			Debug.Log("戦績成功");
			MemberRecordDeserialize(response);

			m_MemberRecordData.m_callback_task_finish = true;

		},response => {
			Debug.Log("戦績失敗");
			m_MemberRecordData.m_callback_task_finish = true;
		});
	}

	/// <summary>
	/// A fresh MemberRecordVO replaces the old one on each call, so code still holding the previous
	/// instance keeps the old numbers.
	/// </summary>
	public static void MemberRecordDeserialize(Dictionary<string, object> response)
	{
		SVO.m_MemberRecord = new MemberRecordVO();

		SVO.m_MemberRecord.play_days = DictionaryUtil.GetInt(response,"play_days");
		SVO.m_MemberRecord.max_continuous_login_days = DictionaryUtil.GetInt(response,"max_continuous_login_days");
		SVO.m_MemberRecord.battle_clear_cnt_normal = DictionaryUtil.GetInt(response,"battle_clear_cnt_normal");
		SVO.m_MemberRecord.battle_clear_cnt_event = DictionaryUtil.GetInt(response,"battle_clear_cnt_event");
		SVO.m_MemberRecord.coop_owner_cnt = DictionaryUtil.GetInt(response,"coop_owner_cnt");
		SVO.m_MemberRecord.coop_play_cnt = DictionaryUtil.GetInt(response,"coop_play_cnt");
		SVO.m_MemberRecord.battle_help_cnt = DictionaryUtil.GetInt(response,"battle_help_cnt");
		SVO.m_MemberRecord.request_clear_cnt = DictionaryUtil.GetInt(response,"request_clear_cnt");
		SVO.m_MemberRecord.chara_total_level = DictionaryUtil.GetInt(response,"chara_total_level");
		SVO.m_MemberRecord.chara_total_trust_level = DictionaryUtil.GetInt(response,"chara_total_trust_level");
		SVO.m_MemberRecord.gift_cnt = DictionaryUtil.GetInt(response,"gift_cnt");
		SVO.m_MemberRecord.gift_return_cnt = DictionaryUtil.GetInt(response,"gift_return_cnt");
		SVO.m_MemberRecord.burnish_cnt = DictionaryUtil.GetInt(response,"burnish_cnt");
		SVO.m_MemberRecord.skill_powerup_cnt = DictionaryUtil.GetInt(response,"skill_powerup_cnt");
		SVO.m_MemberRecord.skill_limitover_cnt = DictionaryUtil.GetInt(response,"skill_limitover_cnt");
		SVO.m_MemberRecord.equip_powerup_cnt = DictionaryUtil.GetInt(response,"equip_powerup_cnt");
		SVO.m_MemberRecord.equip_limitover_cnt = DictionaryUtil.GetInt(response,"equip_limitover_cnt");
		SVO.m_MemberRecord.chara_cnt = DictionaryUtil.GetInt(response,"chara_cnt");
		SVO.m_MemberRecord.skill_total_num = DictionaryUtil.GetInt(response,"skill_total_num");
		SVO.m_MemberRecord.equip_total_num = DictionaryUtil.GetInt(response,"equip_total_num");
		SVO.m_MemberRecord.chara_story_open_cnt = DictionaryUtil.GetInt(response,"chara_story_open_cnt");
	}
	#endregion

	#region TutorialProgress

	readonly static string TutorialProgress_DummyResponse = "{\"tutorial_status\":1}";

	/// <summary>
	/// The optional callbackResult gets true after the reply is applied and false on failure, each
	/// time after the finish flag is already set.
	/// </summary>
	public static void TutorialProgress(int a_Category,int a_Status,Action<bool> callbackResult = null)
	{
		Dictionary<string, object> tInputData = new Dictionary<string, object>();
		tInputData.Add("tutorial_category", a_Category);
		tInputData.Add("tutorial_status", a_Status);
		m_TutorialProgress.Call("TutorialProgress", tInputData, response => {
            if (SVO.IsDummyProxy)
            {
                response = MiniJSON.Json.Deserialize(TutorialProgress_DummyResponse) as Dictionary<string, object>;
            }

			TutorialProgressDeserialize(response);

			m_TutorialProgress.m_callback_task_finish = true;

			if(callbackResult != null)
			{
				callbackResult(true);
			}

		},response => {
			m_TutorialProgress.m_callback_task_finish = true;
			if(callbackResult != null)
			{
				callbackResult(false);
			}
		});
	}

	/// <summary>
	/// The indexer adds the category if it is not yet present. Assigning the same dictionary
	/// instance to m_UserInfoPageData means later changes to user_data.tutorial_progress show
	/// through both.
	/// </summary>
	public static void TutorialProgressDeserialize(Dictionary<string, object> response)
	{
		int tCategory	= DictionaryUtil.GetInt(response,"tutorial_category");
		int tStatus		= DictionaryUtil.GetInt(response,"tutorial_status");

		SVO.user_data.tutorial_progress[tCategory] = tStatus;
		SVO.m_UserInfoPageData.tutorial_progress = SVO.user_data.tutorial_progress;
	}
	#endregion
	#region GetTutorialSkipReward

	readonly static string Skip_DummyResponse = "{\"reward_order\":[\"tutorial\"],\"tutorial\":[{\"reward_type\":\"chara\",\"present\":true,\"box_rarity\":1,\"chara_id\":\"c00570\",\"got_method\":\"new\",\"chara_rank_before\":1,\"chara_rank_after\":1},{\"reward_type\":\"accessory\",\"present\":true,\"box_rarity\":1,\"accessory_id\":\"r10140166\",},{\"reward_type\":\"item\",\"present\":true,\"box_rarity\":1,\"item_id\":\"i20011\",\"item_type\":\"gift\",\"param\":0,\"cnt\":2},{\"reward_type\":\"gold_coin\",\"present\":true,\"box_rarity\":1,\"gold_coin\":1000,},{\"reward_type\":\"silver_coin\",\"present\":true,\"box_rarity\":1,\"gold_coin\":500,},{\"reward_type\":\"copper_coin\",\"present\":true,\"box_rarity\":1,\"copper_coin\":10,}]}";

	/// <summary>
	/// reward_order lists the reply keys that hold reward lists; each list is turned into
	/// RewardBase objects and appended in that order. With the dummy reply the order is just
	/// tutorial, and its six entries are read.
	/// </summary>
	public static void GetTutorialSkipReward()
	{
		Dictionary<string, object> tInputData = new Dictionary<string, object>();

		m_GetTutorialSkipReward.Call("GetTutorialSkipReward", tInputData, response => {
            if (SVO.IsDummyProxy)
            {
                response = MiniJSON.Json.Deserialize(Skip_DummyResponse) as Dictionary<string, object>;
            }
        
			// Cleared first so a repeated call does not add the same rewards twice.
			SVO.m_TutorialRewardList.Clear();

			List<string> pickRewardOrder = DictionaryUtil.GetListString(response, "reward_order");

			for(int i = 0; i < pickRewardOrder.Count; i++)
			{
				List<Dictionary<string, object>> listDic = DictionaryUtil.GetListDictionary(response, pickRewardOrder[i]);
				List<RewardBase> rewardList = ItemBoxProxy.DeserializeRewardList(listDic, false, true, false);
				for(int j = 0; j < rewardList.Count; j++)
				{
					SVO.m_TutorialRewardList.Add(rewardList[j]);
				}
			}
			
			m_GetTutorialSkipReward.m_callback_task_finish = true;
			
		},response => {
			m_GetTutorialSkipReward.m_callback_task_finish = true;
		});
	}
	#endregion

	#region SNSLink

	readonly static string SNSLink_DummyResponse = "test";

	/// <summary>
	/// Sends only sns_type and applies nothing from the reply; the finish flag is the only state
	/// this request changes.
	/// </summary>
	public static void SNSLinkCall(int snsType)
	{
		Dictionary<string, object> tInputData = new Dictionary<string, object>();
		tInputData.Add("sns_type", snsType);

		m_SNSLinkProxy.Call("SNSLink", tInputData, response => {
            if (SVO.IsDummyProxy)
            {
                response = MiniJSON.Json.Deserialize(SNSLink_DummyResponse) as Dictionary<string, object>;
            }
			m_SNSLinkProxy.m_callback_task_finish = true;

		},response => {
			m_SNSLinkProxy.m_callback_task_finish = true;
		});

	}
	#endregion

	#region GetMypageData

	readonly static string GetMypageData_DummyResponse = "{\"achievement_not_receive_cnt\": 5,\"daily_mission_attained_cnt\": 0,\"marquees\": [{\"achievement_id\": \"ac11001\",\"type\": \"achievement\",\"priority\": 0}],\"news_cnt\": 33,\"present_cnt\": 1,\"event_scenario_unread_list\": [{\"event_id\": \"ev170504\",\"opening_scenario_id\": \"ev170504000\"}],\"banners\": [{\"moddt\": 1496376964000,\"banner_id\": 19,\"gacha_control_id\": \"p1710\",\"image_url\": \"www/assets/images/banner/p1710/p1710.png\",\"priority\": 103,\"url\": \"\",\"event_id\": \"\",\"banner_type\": 1,\"image_path\": \"p1710\",\"quest_id\": \"\",\"chapter_id\": \"\",\"chapter_type\": \"\"}, {\"moddt\": 1496377032000,\"banner_id\": 20,\"gacha_control_id\": \"p1711\",\"image_url\": \"www/assets/images/banner/p1711/p1711.png\",\"priority\": 104,\"url\": \"\",\"event_id\": \"\",\"banner_type\": 1,\"image_path\": \"p1711\",\"quest_id\": \"\",\"chapter_id\": \"\",\"chapter_type\": \"\"}, {\"moddt\": 1496559098000,\"banner_id\": 16,\"gacha_control_id\": \"p1709\",\"image_url\": \"www/assets/images/banner/p1709/p1709_L2.png\",\"priority\": 200,\"url\": \"\",\"event_id\": \"\",\"banner_type\": 1,\"image_path\": \"p1709\",\"quest_id\": \"\",\"chapter_id\": \"\",\"chapter_type\": \"\"}, {\"moddt\": 1495799468000,\"banner_id\": 2,\"image_url\": \"www/assets/images/banner/ev170401/ev170401_L.png\",\"dificality\": 0,\"priority\": 900,\"url\": \"\",\"event_id\": \"ev170401\",\"banner_type\": 2,\"image_path\": \"ev170401\",\"quest_id\": \"f00001\",\"chapter_id\": \"e10011\",\"chapter_type\": \"S\"}, {\"moddt\": 1496654139000,\"banner_id\": 21,\"gacha_control_id\": \"\",\"image_url\": \"\",\"priority\": 1000,\"url\": \"https://game.example/\",\"event_id\": \"\",\"banner_type\": 9,\"image_path\": \"b1706\",\"quest_id\": \"\",\"chapter_id\": \"\",\"chapter_type\": \"\"}]}";

	/// <summary>
	/// Requests the my-page summary under the endpoint name Mypage and applies it through
	/// DeserializeMypageData.
	/// </summary>
	public static void GetMypageData()
	{
		Dictionary<string, object> tInputData = new Dictionary<string, object>();
		
		m_GetMypage.Call("Mypage", tInputData, response => {
            if (SVO.IsDummyProxy)
            {
                response = MiniJSON.Json.Deserialize(GetMypageData_DummyResponse) as Dictionary<string, object>;
            }
            DeserializeMypageData(response);
            
            m_GetMypage.m_callback_task_finish = true;
            
        },response => {
            m_GetMypage.m_callback_task_finish = true;
        });
	}

	/// <summary>
	/// The three lists are cleared before refilling, so each call reflects only the latest reply;
	/// the counters are overwritten rather than added to.
	/// </summary>
	public static void DeserializeMypageData(Dictionary<string, object> response)
	{
		SVO.mypageDataVo.marqueeDatas.Clear();
		SVO.mypageDataVo.bannerDatas.Clear();
		SVO.mypageDataVo.UnReadOpeningEventDatas.Clear();

		SVO.m_NewsCnt						= DictionaryUtil.GetInt(response,"news_cnt");
		int itemNotReceiveCnt				= DictionaryUtil.GetInt(response,"achievement_not_receive_cnt");
		int itemAttainedCnt					= DictionaryUtil.GetInt(response,"daily_mission_attained_cnt");
		// This overwrites present_cnt, whereas DailyLoginDeserialize adds to it, so whichever
		// reply is applied last decides the value.
		SVO.user_data.present_cnt			= DictionaryUtil.GetInt(response,"present_cnt");
		// The badge count sums two server counts, e.g. 5 unclaimed achievements and 0 attained
		// daily missions give 5.
		SVO.m_AchievementNotReceiveCnt		= itemNotReceiveCnt + itemAttainedCnt;

		//マーキー情報取得
		List<Dictionary<string, object>> marqueeList	= DictionaryUtil.GetListDictionary(response,"marquees");
		
		for(int i = 0; i < marqueeList.Count; i++)
		{
			MarqueeData tMarqueeData = new MarqueeData();
			
			tMarqueeData.marqueetype	= DictionaryUtil.GetString(marqueeList[i],"type");

			// Only type info carries its own id and text. Every other type is treated as an
			// achievement whose message fills the localised MARQUEE_MESSAGE_ACHIEVEMENT template
			// with the master's desc, so its achievement id must exist in that master.
			if(tMarqueeData.marqueetype == "info")
			{
				tMarqueeData.achievement_id	= string.Empty;
				tMarqueeData.marquee_id		= DictionaryUtil.GetInt(marqueeList[i],"marquee_id");
				tMarqueeData.message		= DictionaryUtil.GetString(marqueeList[i],"message");
				tMarqueeData.priority		= DictionaryUtil.GetInt(marqueeList[i],"priority");
			}
			else
			{
				tMarqueeData.achievement_id = DictionaryUtil.GetString(marqueeList[i],"achievement_id");

				achievement_mast_VO tTargetAchievementMast = achievement_mast_proxy.GetById(tMarqueeData.achievement_id);
				tMarqueeData.marquee_id		= 0;
				tMarqueeData.message		= string.Format(text_mast_Proxy.Get_string("MARQUEE_MESSAGE_ACHIEVEMENT"), tTargetAchievementMast.desc);
				tMarqueeData.priority		= DictionaryUtil.GetInt(marqueeList[i],"priority");
			}

			SVO.mypageDataVo.marqueeDatas.Add(tMarqueeData);
		}	

		//バナー情報取得
		List<Dictionary<string, object>> bannerList		= DictionaryUtil.GetListDictionary(response,"banners");
		
		for(int i = 0; i < bannerList.Count; i++)
		{
			BannerData tBannerData = new BannerData();

			tBannerData.banner_id				= DictionaryUtil.GetInt   (bannerList[i],"banner_id");
			tBannerData.banner_type				= DictionaryUtil.GetString(bannerList[i],"banner_type");
			tBannerData.image_path				= DictionaryUtil.GetString(bannerList[i],"image_path");
			tBannerData.chapter_id				= DictionaryUtil.GetString(bannerList[i],"chapter_id");
			tBannerData.chapter_type			= DictionaryUtil.GetString(bannerList[i],"chapter_type");
			tBannerData.difficulty				= DictionaryUtil.GetInt   (bannerList[i],"dificality");
			tBannerData.gacha_control_id		= DictionaryUtil.GetString(bannerList[i],"gacha_control_id");
			
			// The download URL is the asset base URL held on SVO followed by the relative
			// image_url from the reply.
			tBannerData.server_url				= SVO.m_SakashoAssetBaseUrl + DictionaryUtil.GetString(bannerList[i],"image_url");
			tBannerData.url						= DictionaryUtil.GetString(bannerList[i],"url");
			tBannerData.priority				= DictionaryUtil.GetInt(bannerList[i],"priority");
			tBannerData.updateTime				= DictionaryUtil.GetLong(bannerList[i],"moddt");
			
			//image_urlからファイル名取得
			string[] splStrings = tBannerData.server_url.Split('/');
			string[] splStrFileName = splStrings[splStrings.Length-1].Split('.');
			tBannerData.fileName = splStrFileName[0] + ".bytes";

			SVO.mypageDataVo.bannerDatas.Add(tBannerData);

		}

		// Sorts by ascending priority, so 103 comes before 900; List.Sort is not stable, so
		// banners with equal priority may come out in any order.
		if( SVO.mypageDataVo.bannerDatas.Count > 1 )
		{
			SVO.mypageDataVo.bannerDatas.Sort((BannerData a, BannerData b) => { return
					(a.priority - b.priority);
			});

		}

		//未読イベントのオープニングシナリオリスト情報取得
		List<Dictionary<string, object>> eventOpeningScenarios	= DictionaryUtil.GetListDictionary(response, "event_scenario_unread_list");
		// Each unread event contributes its event id and opening scenario id, appended in reply
		// order.
		for(int i = 0; i < eventOpeningScenarios.Count; i++)
		{
			UnReadOpeningEventData tEventOpeningData = new UnReadOpeningEventData();

			tEventOpeningData.event_id				= DictionaryUtil.GetString(eventOpeningScenarios[i],"event_id");
			tEventOpeningData.opening_scenario_id	= DictionaryUtil.GetString(eventOpeningScenarios[i],"opening_scenario_id");

			SVO.mypageDataVo.UnReadOpeningEventDatas.Add(tEventOpeningData);
		}

	}

	#endregion

	#region ログインボーナス 静的データ取得

	/// <summary>
	/// Linear scan of the master for the first element with this sheet_id, returning its bonus_name
	/// or an empty string when nothing matches; the other lookups in this region follow the same
	/// rule.
	/// </summary>
	public static string GetLoginBonusName(string id)
	{
		for(int i = 0; i < m_login_bonus_mast_VOs.elements.Count; i++)
		{
			if(id == m_login_bonus_mast_VOs.elements[i].sheet_id)
			{
				return m_login_bonus_mast_VOs.elements[i].bonus_name;
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Same scan, returning campaign_name.
	/// </summary>
	public static string GetLoginBonusCampaignName(string id)
	{
		for(int i = 0; i < m_login_bonus_mast_VOs.elements.Count; i++)
		{
			if(id == m_login_bonus_mast_VOs.elements[i].sheet_id)
			{
				return m_login_bonus_mast_VOs.elements[i].campaign_name;
			}
		}
		
		return string.Empty;
	}

	/// <summary>
	/// Returns the master's info string for the given day of the matching sheet; a day outside 1 to
	/// 7 throws KeyNotFoundException, while an unknown sheet id returns an empty string, which
	/// DailyLoginDeserialize turns into a count of 0.
	/// </summary>
	public static string GetLoginBonusItemInfo(string id, int day)
	{
		for(int i = 0; i < m_login_bonus_mast_VOs.elements.Count; i++)
		{
			if(id == m_login_bonus_mast_VOs.elements[i].sheet_id)
			{
				Dictionary<int, string> itemInfo = new Dictionary<int, string>();
				itemInfo.Add(1,m_login_bonus_mast_VOs.elements[i].item_info_day1);
				itemInfo.Add(2,m_login_bonus_mast_VOs.elements[i].item_info_day2);
				itemInfo.Add(3,m_login_bonus_mast_VOs.elements[i].item_info_day3);
				itemInfo.Add(4,m_login_bonus_mast_VOs.elements[i].item_info_day4);
				itemInfo.Add(5,m_login_bonus_mast_VOs.elements[i].item_info_day5);
				itemInfo.Add(6,m_login_bonus_mast_VOs.elements[i].item_info_day6);
				itemInfo.Add(7,m_login_bonus_mast_VOs.elements[i].item_info_day7);
				return itemInfo[day];
			}
		}
		
		return string.Empty;
	}

	/// <summary>
	/// Same as GetLoginBonusItemInfo but over the add_item_info_day columns.
	/// </summary>
	public static string GetLoginBonusAddItemInfo(string id, int day)
	{
		for(int i = 0; i < m_login_bonus_mast_VOs.elements.Count; i++)
		{
			if(id == m_login_bonus_mast_VOs.elements[i].sheet_id)
			{
				Dictionary<int, string> itemInfo = new Dictionary<int, string>();
				itemInfo.Add(1,m_login_bonus_mast_VOs.elements[i].add_item_info_day1);
				itemInfo.Add(2,m_login_bonus_mast_VOs.elements[i].add_item_info_day2);
				itemInfo.Add(3,m_login_bonus_mast_VOs.elements[i].add_item_info_day3);
				itemInfo.Add(4,m_login_bonus_mast_VOs.elements[i].add_item_info_day4);
				itemInfo.Add(5,m_login_bonus_mast_VOs.elements[i].add_item_info_day5);
				itemInfo.Add(6,m_login_bonus_mast_VOs.elements[i].add_item_info_day6);
				itemInfo.Add(7,m_login_bonus_mast_VOs.elements[i].add_item_info_day7);
				return itemInfo[day];
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Same scan, returning campaign_desc.
	/// </summary>
	public static string GetLoginBonusCampaignDesc(string id)
	{
		for(int i = 0; i < m_login_bonus_mast_VOs.elements.Count; i++)
		{
			if(id == m_login_bonus_mast_VOs.elements[i].sheet_id)
			{
				return m_login_bonus_mast_VOs.elements[i].campaign_desc;
			}
		}
		
		return string.Empty;
	}

	#endregion

	#region サーバー設定を保存/取得

	public static void SaveServerDefine()
	{
		// Stores the enum member name, which LoadServerDefine parses back.
		PlayerPrefs.SetString("ServerDefine", SVO.server_define_type.ToString());
		// PlayerPrefs.Save writes the value to disk now instead of waiting for the application to
		// quit.
		PlayerPrefs.Save();
	}

	public static void LoadServerDefine()
	{
		string serverDefine = string.Empty;
		// PlayerPrefs.GetString returns an empty string when the key has never been saved, which
		// the next check turns into the Asia default.
		serverDefine = PlayerPrefs.GetString("ServerDefine");

		if(string.IsNullOrEmpty(serverDefine))
		{
			serverDefine = ServerDefineType.Asia.ToString();
		}
		
		// A stored name that matches no ServerDefineType member makes Enum.Parse throw
		// ArgumentException.
		SVO.server_define_type = (ServerDefineType)Enum.Parse(typeof(ServerDefineType) , serverDefine);

	}

	#endregion
}
