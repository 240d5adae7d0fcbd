/*
 * Issues character-related server requests through one static BaseProxy per endpoint and folds
 * each response into the shared SVO state: the owned character list, the character on view,
 * favorites, parties, accessories, items and the gifting result. Each request method builds a post
 * dictionary and passes Call a success callback and an error callback. The success callback may
 * first swap in a fixed JSON constant when SVO.IsDummyProxy is set, then hands the dictionary to a
 * matching deserialize method; both callbacks set that proxy's m_callback_task_finish. The
 * ListDeserialize family turns one character dictionary into a CharaVO and is reused by the
 * change, favorite and slot paths. Owned and new character ids and the sort and filter settings
 * are kept in PlayerPrefs as semicolon-separated strings.
 */
using SakashoAPI;
using MiniJSON;
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Every member is static, and every method reads or writes the global SVO state, so all callers
/// share the same character list and on-view character.
/// </summary>
public class CharaProxy
{
	/// <summary>
	/// Fixed JSON bodies that the success callbacks of the methods with the matching prefix parse
	/// in place of the server response when SVO.IsDummyProxy is true.
	/// </summary>
	const string List_DummyResponse = "{\"leader_chara_id\":\"c00130\",\"chara\":[{\"total_soul_point\":0,\"max_trust_level\":100,\"costume_no\":1,\"level\":1,\"get_time\":1444363540000,\"trust_level\":0,\"soul_point\":0,\"slot\":[{\"no\":1,\"type\":\"skl\"},{\"no\":2,\"type\":\"equ\"},{\"no\":3,\"type\":\"equ\"},{\"no\":4,\"type\":\"equ\"},{\"no\":5,\"type\":\"equ\"}],\"cs_open\":[1],\"trust_exp_table\":[0,5],\"status_revise\":{\"tech\":0,\"max_tech\":10,\"luck\":0,\"max_luck\":10,\"max_defense\":10,\"hp\":0,\"max_speed\":10,\"max_attack\":10,\"max_hp\":10,\"speed\":0,\"reset_fee\":10,\"defense\":0,\"attack\":0,\"append_action_02\":false,\"append_action_03\":false,\"append_action_01\":false},\"cs_read\":[],\"max_level\":100,\"trust_exp\":0,\"max_total_soul_point\":150,\"chara_id\":\"c00130\",\"is_busy\":true,\"is_salvage\":false,\"exp\":0,\"exp_table\":[0,2]},{\"total_soul_point\":0,\"max_trust_level\":100,\"costume_no\":1,\"level\":1,\"get_time\":1444363540000,\"trust_level\":0,\"soul_point\":0,\"slot\":[{\"no\":1,\"type\":\"skl\"},{\"no\":2,\"type\":\"equ\"},{\"no\":3,\"type\":\"equ\"},{\"no\":4,\"type\":\"equ\"},{\"no\":5,\"type\":\"equ\"}],\"cs_open\":[1],\"trust_exp_table\":[0,5],\"status_revise\":{\"tech\":0,\"max_tech\":10,\"luck\":0,\"max_luck\":10,\"max_defense\":10,\"hp\":0,\"max_speed\":10,\"max_attack\":10,\"max_hp\":10,\"speed\":0,\"reset_fee\":10,\"defense\":0,\"attack\":0,\"append_action_02\":false,\"append_action_03\":false,\"append_action_01\":false},\"cs_read\":[],\"max_level\":100,\"trust_exp\":0,\"max_total_soul_point\":150,\"chara_id\":\"c00370\",\"is_busy\":true,\"is_salvage\":false,\"exp\":0,\"exp_table\":[0,2]},{\"total_soul_point\":0,\"max_trust_level\":100,\"costume_no\":1,\"level\":1,\"get_time\":1444363540000,\"trust_level\":0,\"soul_point\":0,\"slot\":[{\"no\":1,\"type\":\"skl\"},{\"no\":2,\"type\":\"equ\"},{\"no\":3,\"type\":\"equ\"},{\"no\":4,\"type\":\"equ\"},{\"no\":5,\"type\":\"equ\"}],\"cs_open\":[1],\"trust_exp_table\":[0,5],\"status_revise\":{\"tech\":0,\"max_tech\":10,\"luck\":0,\"max_luck\":10,\"max_defense\":10,\"hp\":0,\"max_speed\":10,\"max_attack\":10,\"max_hp\":10,\"speed\":0,\"reset_fee\":10,\"defense\":0,\"attack\":0,\"append_action_02\":false,\"append_action_03\":false,\"append_action_01\":false},\"cs_read\":[],\"max_level\":100,\"trust_exp\":0,\"max_total_soul_point\":150,\"chara_id\":\"c00150\",\"is_busy\":true,\"is_salvage\":false,\"exp\":0,\"exp_table\":[0,2]}],\"sort_order\":0}";
	const string SetFavorite_DummyResponse = "{\"favorite_chara_id\": \"a00001\" }";
	const string SetCostume_DummyResponse = "{\"chara_id\": \"c00830\",\"costume_id\": \"cos0083001\"}";
	const string SetBackground_DummyResponse = "";
	const string CsRead_DummyResponse = "{\"chara\":[{\"chara_id\":\"a10001\",\"chara_story\":{\"main\":[{\"scenario_id\":\"c1130005\",\"open\":true,\"read\":true},{\"scenario_id\":\"c1130006\",\"open\":false,\"read\":false}],\"sub\":[{\"scenario_id\":\"c1130101\",\"read\":true}]},\"chara_story_open\":[{\"chara_id\":\"a10001\",\"scenario_type\":\"main\",\"scenario_id\":\"c1130005\"}]}]}";
	const string SetSlot_DummyResponse = "{\"favorite_chara_id\": \"a00001\" }";
	const string Gifting_DummyResponse = "{\"success_degree\": \"success\",\"chara_after_gift\": {\"chara\": {\"chara_id\": \"c00790\",\"trust_level_before\": 2,\"trust_level_after\": 3,\"trust_exp_before\": 15,\"trust_exp_after\": 35,\"trust_exp_table\": [15, 33, 45]},\"chara_story_open\": [{\"chara_id\": \"c00790\",\"scenario_type\": \"main\",\"scenario_id\": \"c0790002\"}]},\"chara_after_care\": {},\"item\": {\"item_id\": \"itm14011\",\"item_type\": \"gift\",\"cnt_before\": 99,\"cnt_after\": 98},\"reward_order\": [\"return_gift\", \"trust_level_up_reward_1\"],\"return_gift\": [{\"reward_type\": \"accessory\",\"present\": true,\"accessory_id\": \"r10110156\",\"box_rarity\": 1,\"copper_coin\": 1000}],\"trust_level_up_reward_1\": [{\"reward_type_debug_debug_1\": \"item\",\"present\": true,\"box_rarity\": 1,\"accessory_id\": \"r10110156\",\"item_id\": \"i20001\",\"item_type\": \"material\",\"param\": 0,\"cnt\": 1}],\"copper_coin_before\": 1200,\"copper_coin_after\": 2200}";
	const string ReviseCheck_DummyResponse = "{\"chara_id\":\"c00830\",\"soul\":8888888,\"soul_sheet\":[{\"sheet_id\":1,\"release_sheet_rank\":0,\"release_sheet_rank_soul_point\":0,\"release_sheet_level\":3,\"release_sheet_level_soul_point\":1,\"open\":true,\"soul_release\":[{\"soul_id\":\"so0001\",\"soul_type\":\"sta\",\"release_rank\":3,\"release_level\":15,\"item_info\":\"S:1;I:i20001:3\",\"release\":true}]}],}";
	const string RankUp_DummyResponse = "{\"chara_id\":\"c00830\",\"chara_rank_before\":1,\"chara_rank_after\":2,\"item\":[{\"item_id\":\"itm40001\",\"item_type\":\"material\",\"cnt_before\":10,\"cnt_after\":5}]}";
	const string Revise_DummyResponse = "{\"chara_id\":\"c00830\",\"soul_id\":\"so0001\",\"soul_before\":8888885,\"soul_after\":8888884,\"item\":[{\"item_id\":\"i20001\",\"item_type\":\"material\",\"cnt_before\":5,\"cnt_after\":2}]}\r";
	const string ChangeChara_DummyResponse = "{\"chara_id\":\"c00830\",\"chara_group_id\":\"so0001\"\"chara:\":{\"chara_group_id\":\"c00010\",\"max_chara_rank\":3,\"chara_rank\":3,\"max_trust_level\":50,\"level\":1,\"soul_sheet\":[{\"release_sheet_rank_soul_point\":0,\"sheet_id\":1,\"comp_item_info\":\"I:itm14015:3\",\"release_sheet_rank\":1,\"soul_release\":[{\"soul_type\":\"sol01061\",\"release_level\":1,\"item_info\":\"I:i21101:20;I:i21111:20\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop01061\"},{\"soul_type\":\"sol02061\",\"release_level\":1,\"item_info\":\"I:i21102:10;I:i21111:20\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop02061\"},{\"soul_type\":\"sol03061\",\"release_level\":1,\"item_info\":\"I:i21101:20;I:i21112:10\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop03061\"},{\"soul_type\":\"sol04106\",\"release_level\":1,\"item_info\":\"I:i20031:20;I:i21101:20\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop04106\"},{\"soul_type\":\"sol19005\",\"release_level\":1,\"item_info\":\"I:i20031:20;I:i21101:20\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop19005\"},{\"soul_type\":\"sol08037\",\"release_level\":1,\"item_info\":\"I:i20011:20;I:i21101:20\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop08037\"},{\"soul_type\":\"sol07037\",\"release_level\":1,\"item_info\":\"I:i20021:20;I:i21101:20\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop07037\"},{\"soul_type\":\"sol19007\",\"release_level\":1,\"item_info\":\"I:i20011:20;I:i21111:20\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop19007\"},{\"soul_type\":\"sol14021\",\"release_level\":1,\"item_info\":\"I:i20041:20;I:i21111:20\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop14021\"}],\"open\":true},{\"release_sheet_rank_soul_point\":1,\"sheet_id\":2,\"comp_item_info\":\"I:itm14015:3\",\"release_sheet_rank\":2,\"soul_release\":[{\"soul_type\":\"sol01066\",\"release_level\":1,\"item_info\":\"I:i21102:12;I:i21112:12\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop01066\"},{\"soul_type\":\"sol02066\",\"release_level\":1,\"item_info\":\"I:i21103:6;I:i21112:12\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop02066\"},{\"soul_type\":\"sol03066\",\"release_level\":1,\"item_info\":\"I:i21102:12;I:i21113:6\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop03066\"},{\"soul_type\":\"sol04115\",\"release_level\":1,\"item_info\":\"I:i20032:12;I:i21102:12\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop04115\"},{\"soul_type\":\"sol08040\",\"release_level\":1,\"item_info\":\"I:i20012:12;I:i21102:12\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop08040\"},{\"soul_type\":\"sol07040\",\"release_level\":1,\"item_info\":\"I:i20022:12;I:i21102:12\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop07040\"},{\"soul_type\":\"sol07044\",\"release_level\":1,\"item_info\":\"I:i20022:12;I:i21102:12\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop07044\"},{\"soul_type\":\"sol13031\",\"release_level\":1,\"item_info\":\"I:i20042:12;I:i21112:12\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop13031\"},{\"soul_type\":\"sol21010\",\"release_level\":1,\"item_info\":\"I:i20032:12;I:i21112:12\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop21010\"}],\"open\":true},{\"release_sheet_rank_soul_point\":1,\"sheet_id\":3,\"comp_item_info\":\"I:itm14015:3\",\"release_sheet_rank\":3,\"soul_release\":[{\"soul_type\":\"sol01071\",\"release_level\":1,\"item_info\":\"I:i21103:7;I:i21113:7\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop01071\"},{\"soul_type\":\"sol02071\",\"release_level\":1,\"item_info\":\"I:i21102:10;I:i21113:4\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop02071\"},{\"soul_type\":\"sol03071\",\"release_level\":1,\"item_info\":\"I:i21103:7;I:i21113:7\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop03071\"},{\"soul_type\":\"sol04122\",\"release_level\":1,\"item_info\":\"I:i20033:7;I:i21103:7\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop04122\"},{\"soul_type\":\"sol08043\",\"release_level\":1,\"item_info\":\"I:i20013:7;I:i21103:7\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop08043\"},{\"soul_type\":\"sol08046\",\"release_level\":1,\"item_info\":\"I:i20013:7;I:i21103:7\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop08046\"},{\"soul_type\":\"sol07048\",\"release_level\":1,\"item_info\":\"I:i20023:7;I:i21103:7\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop07048\"},{\"soul_type\":\"sol13035\",\"release_level\":1,\"item_info\":\"I:i20043:7;I:i21113:7\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop13035\"},{\"soul_type\":\"sol15026\",\"release_level\":1,\"item_info\":\"I:i20023:7;I:i21113:7\",\"release\":false,\"release_rank\":1,\"soul_id\":\"sop15026\"}],\"open\":true}],\"get_time\":1501738150000,\"trust_level\":1,\"slot\":[{\"no\":1,\"type\":\"skl\",\"locked\":false,\"release_trust_level\":1},{\"no\":2,\"type\":\"equ\",\"locked\":false,\"release_trust_level\":1},{\"no\":3,\"type\":\"equ\",\"locked\":false,\"release_trust_level\":1},{\"no\":4,\"type\":\"equ\",\"locked\":true,\"release_trust_level\":10},{\"no\":5,\"type\":\"equ\",\"locked\":true,\"release_trust_level\":20},{\"no\":6,\"type\":\"equ\",\"locked\":true,\"release_trust_level\":45}],\"release_soul_id\":[],\"trust_exp_table\":[0,22],\"max_level\":80,\"background\":\"bg010202\",\"trust_state\":1,\"trust_exp\":0,\"chara_id\":\"c00010\",\"costume_id\":\"c00010\",\"is_busy\":false,\"is_salvage\":false,\"exp\":0,\"exp_table\":[0,16],\"status\":\"normal\",\"chara_story\":{\"sub\":[],\"cos\":[],\"main\":[{\"read\":false,\"scenario_id\":\"c00010001\",\"open\":true},{\"read\":false,\"scenario_id\":\"c00010002\",\"open\":false},{\"read\":false,\"scenario_id\":\"c00010003\",\"open\":false},{\"read\":false,\"scenario_id\":\"c00010004\",\"open\":false},{\"read\":false,\"scenario_id\":\"c00010005\",\"open\":false},{\"read\":false,\"scenario_id\":\"c00010006\",\"open\":false}]}}}";
	const string GetIdList_DummyResponse = "\"chara_ids\":[\"chara_id\":\"c00830\"]";

	/// <summary>
	/// One BaseProxy per endpoint, so each request has its own m_callback_task_finish flag; the
	/// matching method sets that flag in both its success callback and its error callback.
	/// </summary>
	public static BaseProxy	m_List		= new BaseProxy();
	public static BaseProxy m_Visit		= new BaseProxy();
	public static BaseProxy	m_SetFavorite		= new BaseProxy();
	public static BaseProxy	m_Burnish		= new BaseProxy();
	public static BaseProxy m_SetCostume		= new BaseProxy();
	public static BaseProxy m_SetBackground		= new BaseProxy();
	public static BaseProxy m_CsRead			= new BaseProxy();
	public static BaseProxy m_SetSlot = new BaseProxy();
	public static BaseProxy m_Gifting = new BaseProxy();
	public static BaseProxy m_ReviseCheck = new BaseProxy();
	public static BaseProxy m_RankUp = new BaseProxy();
	public static BaseProxy m_Revise = new BaseProxy();
	public static BaseProxy m_ChangeChara = new BaseProxy();
	public static BaseProxy m_GetIdList = new BaseProxy();
	/// <summary>
	/// Positions of the five fields in the semicolon-separated sort string written by
	/// SaveCharaSortVO and read by LoadCharaSortVO: sort kind, sort order, then the comma-separated
	/// type, element and rarity filter flags.
	/// </summary>
	const int SORT_TYPE = 0;
	const int SORT_ORDER = 1;
	const int FILTER_TYPE = 2;
	const int FILTER_ELEMETNT = 3;
	const int FILTER_RARITY = 4;

	/// <summary>
	/// キャラリスト
	/// </summary>
	public static void List()
	{
		// After a successful List sets SVO.m_CallCharaProxyList further down, later calls skip the
		// request and only set the finish flag.
		if (SVO.m_CallCharaProxyList)
		{
			new BaseDebug().Log("Chara List API is Called");
			m_List.m_callback_task_finish = true;
			return;
		}
		Dictionary<string, object> post_data = new Dictionary<string, object>();
		// Request
		m_List.Call("CharaList", post_data, response => {
			// The swap happens before deserialization, so the rest of the callback runs unchanged
			// on the fixed JSON.
			if (SVO.IsDummyProxy)
			{
				// ダミーJSON取り直し
				response = Json.Deserialize(List_DummyResponse) as Dictionary<string, object>;
			}
			// デシリアライズ
			ListDeserialize(response);
			// Runs after ListDeserialize, so the OwnCharaIds preference written here matches the
			// freshly rebuilt SVO.chara_list; IsOpenSpecialCharaDialog later reads that
			// preference.
			SaveUserCharaIds();

			// When party data has already been loaded, party_list.SetReference is called again
			// once the character list has been rebuilt.
			if (SVO.m_CallPartyProxyList)
			{
				SVO.party_list.SetReference();
			}
			// Finish
			m_List.m_callback_task_finish = true;
			// 初回設定
			SVO.m_CallCharaProxyList = true;
		}, response => {
			// On error SVO.m_CallCharaProxyList is not set, so the next List call issues the
			// request again.
			m_List.m_callback_task_finish = true;
		});
	}

	/// <summary>
	/// キャラクターリストデシリアライズ
	/// </summary>
	/// <param name="a_response">レスポンスJSON</param>
	public static void ListDeserialize(Dictionary<string, object> a_response)
	{
		// キャラ
		List<Dictionary<string, object>> l_chara = DictionaryUtil.GetListDictionary(a_response, "chara");

		// The list is cleared first, so characters missing from the response are dropped rather
		// than kept from an earlier load.
		SVO.chara_list.chara.Clear();
		for (int i = 0; i < l_chara.Count; i++)
		{
			CharaVO add_CharaVO = ListDeserialize_chara(l_chara[i]);
			// Only the first entry for a given chara_id is kept; for example, ids c1, c2, c1 leave
			// two entries, c1 then c2.
			if (IsSameCharaInList(add_CharaVO.chara_id) == false)
			{
				SVO.chara_list.chara.Add(add_CharaVO);
			}
		}
		// お気に入りのキャラID
		SVO.chara_list.favorite_chara_id = DictionaryUtil.GetString(a_response, "favorite_chara_id");
		// Both favorite fields are read from the top level of the response, not from a character
		// entry.
		SVO.chara_list.favorite_chara_group_id = DictionaryUtil.GetString(a_response, "favorite_chara_group_id");
	}

	/// <summary>
	/// Linear scan by chara_id, so rebuilding a list of n characters in ListDeserialize costs about
	/// n squared comparisons.
	/// </summary>
	public static bool IsSameCharaInList(string id)
	{
		for (int i = 0; i < SVO.chara_list.chara.Count; i++)
		{
			if (SVO.chara_list.chara[i].chara_id == id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Copies the scalar fields of one character dictionary into a new CharaVO. With isMasterLoaded
	/// false it stops there and leaves slots, soul sheets, client master data and stories unfilled;
	/// DeserializeFavoriteChara uses this when master data is not yet loaded.
	/// </summary>
	public static CharaVO ListDeserialize_chara(Dictionary<string, object> a_chara, bool isMasterLoaded = true)
	{
		CharaVO add_CharaVO = new CharaVO();
		
		add_CharaVO.chara_id = DictionaryUtil.GetString(a_chara, "chara_id");
		add_CharaVO.chara_group_id = DictionaryUtil.GetString(a_chara, "chara_group_id");
		add_CharaVO.chara_rank = DictionaryUtil.GetInt(a_chara, "chara_rank");
		add_CharaVO.max_chara_rank = DictionaryUtil.GetInt(a_chara, "max_chara_rank");
		add_CharaVO.chara_rank_exp = DictionaryUtil.GetLong(a_chara, "chara_rank_exp");
		add_CharaVO.chara_rank_exp_table = DictionaryUtil.GetListLong(a_chara, "chara_rank_exp_table");
		add_CharaVO.is_busy = DictionaryUtil.GetBool(a_chara, "is_busy");
		add_CharaVO.is_salvage = DictionaryUtil.GetBool(a_chara, "is_salvage"); 
		add_CharaVO.get_time = DictionaryUtil.GetLong(a_chara, "get_time");

		add_CharaVO.level = DictionaryUtil.GetInt(a_chara, "level");
		add_CharaVO.max_level = DictionaryUtil.GetInt(a_chara, "max_level");
		add_CharaVO.exp = DictionaryUtil.GetLong(a_chara, "exp");
		add_CharaVO.exp_table = DictionaryUtil.GetListLong(a_chara, "exp_table");

		add_CharaVO.trust_level = DictionaryUtil.GetInt(a_chara, "trust_level");
		add_CharaVO.trust_state = DictionaryUtil.GetInt(a_chara, "trust_state");
		add_CharaVO.max_trust_level = DictionaryUtil.GetInt(a_chara, "max_trust_level");
		add_CharaVO.trust_exp = DictionaryUtil.GetLong(a_chara, "trust_exp");
		add_CharaVO.trust_exp_table = DictionaryUtil.GetListLong(a_chara, "trust_exp_table");

		add_CharaVO.release_soul_id = DictionaryUtil.GetListString(a_chara, "release_soul_id");
		add_CharaVO.status = DictionaryUtil.GetString(a_chara, "status");
		add_CharaVO.costume_id = DictionaryUtil.GetString(a_chara, "costume_id");
		// The JSON key is background, stored as background_id.
		add_CharaVO.background_id = DictionaryUtil.GetString(a_chara, "background");
		add_CharaVO.total_power = DictionaryUtil.GetInt(a_chara, "total_power");
        add_CharaVO.burnish_flg = DictionaryUtil.GetBool(a_chara, "burnish_flg");
		if (isMasterLoaded)
		{
			CharaProxy.ContinueListDeserialize_chara(a_chara, add_CharaVO);
		}
		return add_CharaVO;
	}

    /// <summary>
    /// Fills the parts of a CharaVO that depend on client master data. The soul sheets come from
    /// the same character dictionary through ReviseCheckDeserialize with isCharaList true, which
    /// also runs ItemBoxProxy.ListDeserialize on this dictionary and replaces
    /// SVO.on_view_chara.soulSheet when the chara_id matches.
    /// </summary>
    public static void ContinueListDeserialize_chara(Dictionary<string, object> a_chara, CharaVO add_CharaVO)
    {
        // スロット
        List<Dictionary<string, object>> l_slot = DictionaryUtil.GetListDictionary(a_chara, "slot");
        // Sheets are appended into add_CharaVO.soulSheet, so that list must already exist on the
        // new CharaVO.
        CharaProxy.ReviseCheckDeserialize(a_chara, add_CharaVO.soulSheet, true);
        for (int j = 0; j < l_slot.Count; j++)
        {
            // Slots are appended, not replaced, so this method must run only once on a fresh
            // CharaVO.
            add_CharaVO.slot.Add(ListDeserialize_slot(l_slot[j]));
        }
        // Called after the soul sheets and slots are filled, so GetClientMaster sees both.
        add_CharaVO.GetClientMaster();

        // キャラストーリー
        add_CharaVO.chara_story = new CharaStoryListVO();

        Dictionary<string, object> d_chara_story = DictionaryUtil.GetDictionary(a_chara, "chara_story");
        if (d_chara_story != null)
        {
            // main
            List<Dictionary<string, object>> d_cs_main = DictionaryUtil.GetListDictionary(d_chara_story, "main");
            for (int j = 0; j < d_cs_main.Count; j++)
            {
                add_CharaVO.chara_story.main.Add(ListDeserialize_CharaStory(d_cs_main[j]));
            }
            // sub
            List<Dictionary<string, object>> l_cs_sub = DictionaryUtil.GetListDictionary(d_chara_story, "sub");
            for (int j = 0; j < l_cs_sub.Count; j++)
            {
                // Sub stories are forced open whatever their open flag in the JSON says.
                add_CharaVO.chara_story.sub.Add(ListDeserialize_CharaStory(l_cs_sub[j], true));
            }
            // costume
            List<Dictionary<string, object>> l_cs_cos = DictionaryUtil.GetListDictionary(d_chara_story, "cos");
            for (int j = 0; j < l_cs_cos.Count; j++)
            {
                // The JSON key cos fills the costume story list.
                add_CharaVO.chara_story.costume.Add(ListDeserialize_CharaStory(l_cs_cos[j]));
            }
        }
    }

	/// <summary>
	/// Returns null for a null dictionary; otherwise missing keys take whatever default
	/// DictionaryUtil gives.
	/// </summary>
	public static CharaStatusReviseVO ListDeserialize_status_revise(Dictionary<string, object> a_status_revise)
	{
		if (a_status_revise == null)
		{
			return null;
		}

		CharaStatusReviseVO add_CharaStatusReviseVO = new CharaStatusReviseVO()
		{
			reset_fee = DictionaryUtil.GetInt(a_status_revise, "reset_fee"),
			attack = DictionaryUtil.GetInt(a_status_revise, "attack"),
			max_attack = DictionaryUtil.GetInt(a_status_revise, "max_attack"),
			defense = DictionaryUtil.GetInt(a_status_revise, "defense"),
			max_defense = DictionaryUtil.GetInt(a_status_revise, "max_defense"),
			hp = DictionaryUtil.GetInt(a_status_revise, "hp"),
			max_hp = DictionaryUtil.GetInt(a_status_revise, "max_hp"),
			speed = DictionaryUtil.GetInt(a_status_revise, "speed"),
			max_speed = DictionaryUtil.GetInt(a_status_revise, "max_speed"),
			tech = DictionaryUtil.GetInt(a_status_revise, "tech"),
			max_tech = DictionaryUtil.GetInt(a_status_revise, "max_tech"),
			luck = DictionaryUtil.GetInt(a_status_revise, "luck"),
			max_luck = DictionaryUtil.GetInt(a_status_revise, "max_luck"),
			append_action_01 = DictionaryUtil.GetBool(a_status_revise, "append_action_01"),
			append_action_02 = DictionaryUtil.GetBool(a_status_revise, "append_action_02"),
			append_action_03 = DictionaryUtil.GetBool(a_status_revise, "append_action_03")
		};

		return add_CharaStatusReviseVO;
	}

	/// <summary>
	/// Builds one slot; accessory_uqid is nullable, and UpdateCharaEquip uses that to tell empty
	/// slots from equipped ones.
	/// </summary>
	public static CharaSlotVO ListDeserialize_slot(Dictionary<string, object> a_slot)
	{
		CharaSlotVO add_CharaSlotVO = new CharaSlotVO();

		add_CharaSlotVO.no = DictionaryUtil.GetInt(a_slot, "no");
		add_CharaSlotVO.type = DictionaryUtil.GetString(a_slot, "type");
		add_CharaSlotVO.accessory_uqid = DictionaryUtil.GetLong(a_slot, "accessory_uqid");
        add_CharaSlotVO.accessory_id = DictionaryUtil.GetString(a_slot, "accessory_id");
        add_CharaSlotVO.level = DictionaryUtil.GetInt(a_slot, "level");
        add_CharaSlotVO.limit_over = DictionaryUtil.GetInt(a_slot, "limit_over");

		// Master data is resolved for each slot right after its fields are parsed.
		add_CharaSlotVO.GetClientMaster();

		return add_CharaSlotVO;
	}

    /// <summary>
    /// In this file forceOpen is true only for the sub stories in ContinueListDeserialize_chara.
    /// </summary>
    public static CharaStoryVO ListDeserialize_CharaStory(Dictionary<string, object> a_cs, bool forceOpen=false)
    {
        CharaStoryVO add_CharaStoryVO = new CharaStoryVO();

        add_CharaStoryVO.scenario_id = DictionaryUtil.GetString(a_cs, "scenario_id");
        if (forceOpen == true) {
			add_CharaStoryVO.open = true;
		} else {
			add_CharaStoryVO.open = DictionaryUtil.GetBool(a_cs, "open");
		}
        add_CharaStoryVO.read = DictionaryUtil.GetBool(a_cs, "read");
		add_CharaStoryVO.costume_id = DictionaryUtil.GetString(a_cs, "costume_id");
        add_CharaStoryVO.GetClientMaster();

        return add_CharaStoryVO;
    }

	/// <summary>
	/// Posts the on-view character's group id; the success callback ignores the response and only
	/// sets the finish flag.
	/// </summary>
	public static void Visit()
    {
        Dictionary<string, object> post_data = new Dictionary<string, object>();
        post_data.Add("chara_group_id", SVO.on_view_chara.chara_group_id);
        m_Visit.Call("Visit", post_data, response =>
        {
            // Finish
            m_Visit.m_callback_task_finish = true;
        }, response =>
        {
            m_Visit.m_callback_task_finish = true;
        });
    }
	/// <summary>
	/// お気に入り設定
	/// </summary>
	public static void SetFavorite(string a_chara_group_id, FavoriteCharaIndex a_favorite_index)
	{
		// 入力値
		Dictionary<string, object> post_data = new Dictionary<string, object>();
		// The favorite index decides both post fields: favorite_type comes from ToFavoriteType,
		// and favorite_element_type is the element only for SUB_ELEMENT, otherwise 0.
		// DeserializeFavoriteIndex maps the response back to an index the same way.
		string charaGroupId = a_chara_group_id;
		int favoriteType = (int)EnumExtension.ToFavoriteType(a_favorite_index);
		int favoriteElementType = 0;
		if ( favoriteType == (int)FavoriteType.SUB_ELEMENT )
		{
			favoriteElementType = (int)EnumExtension.ToElement(a_favorite_index);
		}
		post_data.Add("favorite_type", favoriteType);
		post_data.Add("favorite_element_type", favoriteElementType);
		post_data.Add("chara_group_id", charaGroupId);

		{
			// The log entry is written before the request, so it records the attempt even if the
			// call then fails.
			CharaVO charaVO = SVO.chara_list.GetCharaVOByCharaGroupId(a_chara_group_id);
			string currentCharaId = ( charaVO != null )? charaVO.chara_id : string.Empty;
			if ( a_favorite_index == FavoriteCharaIndex.MAIN )
			{
				// For the main slot it logs the new character id against the current main
				// favorite's id; GetCharaVO(MAIN) is dereferenced, so a main favorite must already
				// be set.
				SA.m_HadoopLogManager.Add(GeneralAnalyzeConst.CHARACTER_INFO_CLICK_FAVORITE_CONFIRM,
				                          GeneralAnalyzeConst.CHARA_ID, currentCharaId,
				                          GeneralAnalyzeConst.PRE_CHARA_ID, SVO.user_data.favorite.GetCharaVO(FavoriteCharaIndex.MAIN).chara_id);
			}
			else
			{
				// For a sub slot it logs all sub slots at once as two comma-joined lists, new and
				// old, which differ only at a_favorite_index. For example, with sub slots holding
				// a, b, c and the second being set to x, new is a,x,c and old is a,b,c; an empty
				// slot contributes an empty entry.
				System.Text.StringBuilder newFavoriteIds = new System.Text.StringBuilder();
				System.Text.StringBuilder oldFavoriteIds = new System.Text.StringBuilder();
				bool isAfterFirstLoop = false;
				for ( int i = 0; i < (int)FavoriteCharaIndex.MAX; i++ )
				{
					FavoriteCharaIndex favoriteCharaIndex = (FavoriteCharaIndex)i;
					// メインは対象外
					if ( favoriteCharaIndex == FavoriteCharaIndex.MAIN )
					{
						continue;
					}
					CharaVO sub = SVO.user_data.favorite.GetCharaVO(favoriteCharaIndex);
					string currentId = ( sub != null )? sub.chara_id : string.Empty;
					// The separator is written before every entry except the first, so neither
					// string has a trailing comma.
					if ( isAfterFirstLoop )
					{
						newFavoriteIds.Append( "," );
						oldFavoriteIds.Append( "," );
					}
					newFavoriteIds.Append( (a_favorite_index == favoriteCharaIndex)? currentCharaId : currentId );
					oldFavoriteIds.Append( currentId );
					isAfterFirstLoop = true;
				}
				SA.m_HadoopLogManager.Add(GeneralAnalyzeConst.USER_INFO_SET_SUB_FAVORITE_CONFIRM,
				                          GeneralAnalyzeConst.CHARA_ID, newFavoriteIds.ToString(),
				                          GeneralAnalyzeConst.PRE_CHARA_ID, oldFavoriteIds.ToString());
			}
		}

		m_SetFavorite.Call("SetFavorite", post_data, response =>
		{
		    if (SVO.IsDummyProxy)
		    {
		        response = Json.Deserialize(SetFavorite_DummyResponse) as Dictionary<string, object>;
		    }
			// The slot to update comes from favorite_type in the response, not from the
			// a_favorite_index argument.
			FavoriteCharaIndex favoriteIndex = DeserializeFavoriteIndex(response);
			string favoriteCharaId = DictionaryUtil.GetString(response, "favorite_chara_id");
			string favoriteCharaGroupId = DictionaryUtil.GetString(response, "favorite_chara_group_id");
			if ( favoriteIndex == FavoriteCharaIndex.MAIN )
			{
				SVO.chara_list.favorite_chara_id = favoriteCharaId;
				SVO.chara_list.favorite_chara_group_id = favoriteCharaGroupId;
				// 助太刀キャラがお気に入りにされたらデフォルト助太刀に差し替える
				if ( !string.IsNullOrEmpty(SVO.user_data.substitute_chara_id) )
				{
					SVO.user_data.substitute_chara_id = string.Empty;
				}
			}
			// コピー
			SVO.user_data.favorite.chara_array[(int)favoriteIndex] = SVO.chara_list.GetCharaVOByCharaId(favoriteCharaId);

            // Finish
            m_SetFavorite.m_callback_task_finish = true;
		}, response =>
		{
		    m_SetFavorite.m_callback_task_finish = true;
		});
	}

	/// <summary>
	/// 絆上げ
	/// </summary>
	public static void Burnish()
	{
		// Posts the on-view character's group id; the response feeds both the gifting result VO
		// and the character's status.
		Dictionary<string, object> post_data = new Dictionary<string, object>();
		post_data.Add("chara_group_id", SVO.on_view_chara.chara_group_id);

		m_Burnish.Call("Burnish", post_data, response =>
		{
		    if (SVO.IsDummyProxy)
		    {
		    }
			// デシリアライズ
		    DeserializeBurnishTrustResponse(response);

            // 状態の更新
            Dictionary<string, object> chara_data = DictionaryUtil.GetDictionary(response, "chara");
            // The status from the response chara object goes to the list entry found by group id;
            // that lookup is dereferenced, so the on-view character must be in SVO.chara_list.
            string statusResponse = DictionaryUtil.GetString(chara_data, "status");
			SVO.chara_list.GetCharaVOByCharaGroupId(SVO.on_view_chara.chara_group_id).status = statusResponse;

			// 疲労中か
			if ( SVO.user_data.today_fatigue_chara_group_id == SVO.on_view_chara.chara_group_id )
			{
				// If the on-view character's group is recorded as today's fatigued or left
				// character, both the id and the group id of that record are cleared.
				SVO.user_data.today_fatigue_chara_id = null;
				SVO.user_data.today_fatigue_chara_group_id = null;
			}
			if ( SVO.user_data.today_left_chara_group_id == SVO.on_view_chara.chara_group_id )
			{
				SVO.user_data.today_left_chara_id = null;
				SVO.user_data.today_left_chara_group_id = null;
			}

            // Finish
            m_Burnish.m_callback_task_finish = true;
		}, response =>
		{
		    m_Burnish.m_callback_task_finish = true;
		});
	}




	public static void SetCostume(string costume_id)
	{
		Dictionary<string, object> post_data = new Dictionary<string, object>();
		// Posts the on-view chara_id and the chosen costume; on success the stored costume id is
		// read from the response's chara object.
		post_data.Add("chara_id", SVO.on_view_chara.chara_id);
		post_data.Add("costume_id", costume_id);

		m_SetCostume.Call("SetCostume", post_data, response =>
		{
		    if (SVO.IsDummyProxy)
		    {
		        response = Json.Deserialize(string.Empty) as Dictionary<string, object>;
		    }
			Dictionary<string, object> chara_data = DictionaryUtil.GetDictionary(response, "chara");

			CharaVO vo = SVO.chara_list.GetCharaVOByCharaId(SVO.on_view_chara.chara_id);
			vo.costume_id = DictionaryUtil.GetString(chara_data, "costume_id");
			// GetClientMaster refreshes the list entry for the new costume before
			// SVO.on_view_chara is replaced by a new CharaVO instance built from that entry.
			vo.GetClientMaster();
			SVO.on_view_chara = new CharaVO(vo);
            m_SetCostume.m_callback_task_finish = true;
		}, response => 
		{
			m_SetCostume.m_callback_task_finish = true;
		});
	}

	
	public static void SetBackground(string item_id)
	{
		Dictionary<string, object> post_data = new Dictionary<string, object>();
		post_data.Add("chara_id", SVO.on_view_chara.chara_id);
		post_data.Add("item_id", item_id);

		// The stored background_id is the item_id argument rather than a value from the response,
		// and only the list entry is updated, not SVO.on_view_chara.
		m_SetBackground.Call("SetBackground", post_data, response =>
		{
		    if (SVO.IsDummyProxy)
		    {
		        response = Json.Deserialize(SetBackground_DummyResponse) as Dictionary<string, object>;
		    }
			// 見た目情報を更新
			{
				CharaVO vo = SVO.chara_list.GetCharaVOByCharaId(SVO.on_view_chara.chara_id);
				vo.background_id = item_id;
			}
			
            m_SetBackground.m_callback_task_finish = true;
		}, response => 
		{
			m_SetBackground.m_callback_task_finish = true;
		});

	}

    public static void CsRead(string sCharaID, string sScenarioID)
    {
        // パラメータ
        Dictionary<string, object> post_data = new Dictionary<string, object>();
        post_data.Add("chara_id", sCharaID);
        post_data.Add("scenario_id", sScenarioID);

        // Posts the character id and the scenario that was read; the response updates the on-view
        // character's story flags.
        m_CsRead.Call("CsRead", post_data, response =>
        {
            if (SVO.IsDummyProxy)
            {
                response = Json.Deserialize(CsRead_DummyResponse) as Dictionary<string, object>;
            }
            // デシリアライズ
            Deserialize_csread(response);

            m_CsRead.m_callback_task_finish = true;
        }, response =>
        {
            m_CsRead.m_callback_task_finish = true;
        });


    }

    /// <summary>
    /// Updates read and open on SVO.on_view_chara's main and costume stories by matching each
    /// story's master scenario_id against the response entries; sub stories are not touched.
    /// Stories without a match keep their values, and if the response repeats a scenario_id the
    /// last entry wins.
    /// </summary>
    public static void Deserialize_csread(Dictionary<string, object> d_chara)
    {
        // 送ったscenario_idじゃなく
        //「chara_id」の中にある「c00830」でやるのは仕様です。 スロット装備時と送り方が異なっているため。

        // 取得対象を絞る
        string sCharaID = DictionaryUtil.GetString(d_chara, "chara_id");
        CharaVO use_CharaVO = null;
        {
            use_CharaVO = SVO.chara_list.chara.Find(delegate(CharaVO chara)
            {
                return (chara.chara_id == sCharaID);
            });
        }

        if (use_CharaVO == null)
        {
            use_CharaVO = new CharaVO();
            use_CharaVO.chara_id = sCharaID;
        }

        // キャラストーリー
        Dictionary<string, object> d_chara_story = DictionaryUtil.GetDictionary(d_chara, "chara_story");
        if (d_chara_story != null)
        {
            {
                // main
                List<Dictionary<string, object>> d_cs_main = DictionaryUtil.GetListDictionary(d_chara_story, "main");
                for (int i = 0; i < SVO.on_view_chara.chara_story.main.Count; i++)
                {
                    // Matches on the scenario_id of the story's master VO, not on the story's own
                    // scenario_id field.
                    string scenario_id_1 = SVO.on_view_chara.chara_story.main[i].m_chara_story_condition_mast_VO.scenario_id;
                    for (int j = 0; j < d_cs_main.Count; j++)
                    {
                        string scenario_id_2 = DictionaryUtil.GetString(d_cs_main[j], "scenario_id");
                        if (scenario_id_1 == scenario_id_2)
                        {
                            SVO.on_view_chara.chara_story.main[i].read = DictionaryUtil.GetBool(d_cs_main[j], "read");
                            SVO.on_view_chara.chara_story.main[i].open = DictionaryUtil.GetBool(d_cs_main[j], "open");
                        }
                    }
                }
            }
            {
                // costume
                List<Dictionary<string, object>> d_cs_main = DictionaryUtil.GetListDictionary(d_chara_story, "cos");
				for (int i = 0; i < SVO.on_view_chara.chara_story.costume.Count; i++)
				{
					string scenario_id_1 = SVO.on_view_chara.chara_story.costume[i].m_chara_story_condition_mast_VO.scenario_id;
                    for (int j = 0; j < d_cs_main.Count; j++)
                    {
						string scenario_id_2 = DictionaryUtil.GetString(d_cs_main[j], "scenario_id");
                        if (scenario_id_1 == scenario_id_2)
                        {
							SVO.on_view_chara.chara_story.costume[i].read = DictionaryUtil.GetBool(d_cs_main[j], "read");
							SVO.on_view_chara.chara_story.costume[i].open = DictionaryUtil.GetBool(d_cs_main[j], "open");
                        }
                    }
				}
			}

        }
    }

    /// <summary>
    /// accessory_uqids holds one entry per slot in order, with null marking an empty slot. Each
    /// non-null uqid is resolved in SVO.accessory_list only to get the accessory_id for the log
    /// entry; the uqid list itself is posted unchanged.
    /// </summary>
    public static void SetSlot(List<long?> accessory_uqids, bool isAutoEquip)
    {
        List<string> accessory_ids = new List<string>();
        for (int i = 0; i < accessory_uqids.Count; i++ ){
            if ( accessory_uqids[i].HasValue )
            {
                AccessoryVO accessoryVO = SVO.accessory_list.GetAccessoryVOByUqid( accessory_uqids[i] );
                // accessoryVO is dereferenced, so every non-null uqid must exist in
                // SVO.accessory_list.
                accessory_ids.Add( accessoryVO.accessory_id );
            }
            else
            {
                // Empty slots show up as the literal text null in the logged id list; for example,
                // uqids 5 and null log the accessory_id of uqid 5 followed by null.
                accessory_ids.Add("null");
            }
        }
        if (isAutoEquip)
        {
            // AUTO_TYPE is 0 for automatic equipping and 1 for manual, while the post sends the
            // raw bool as rely_type.
            SA.m_HadoopLogManager.Add(GeneralAnalyzeConst.CHARACTER_INFO_CLICK_REVISE_INFO,
                                      GeneralAnalyzeConst.CHARA_ID,SVO.on_view_chara.chara_id,
                                      GeneralAnalyzeConst.ACCESSORY_IDS, accessory_ids,
                                      GeneralAnalyzeConst.AUTO_TYPE, "0");
        }
        else
        {
            SA.m_HadoopLogManager.Add(GeneralAnalyzeConst.CHARACTER_INFO_CLICK_REVISE_INFO,
                                      GeneralAnalyzeConst.CHARA_ID, SVO.on_view_chara.chara_id,
                                      GeneralAnalyzeConst.ACCESSORY_IDS, accessory_ids,
                                      GeneralAnalyzeConst.AUTO_TYPE, "1");
        }

        Dictionary<string, object> post_data = new Dictionary<string, object>();
        post_data.Add("chara_group_id", SVO.on_view_chara.chara_group_id);
        post_data.Add("slot_accessory_uqid", accessory_uqids);
        post_data.Add("rely_type", isAutoEquip);

		m_SetSlot.Call("SetSlot", post_data, response => {
			if (SVO.IsDummyProxy)
			{
				response = Json.Deserialize(SetSlot_DummyResponse) as Dictionary<string, object>;
			}
		    UpdateCharaEquip(response);
			// Finish
			m_SetSlot.m_callback_task_finish = true;
		}, response => {
			m_SetSlot.m_callback_task_finish = true;
		});
    }

    /// <summary>
	/// キャラ装備内容更新.
    /// </summary>
    /// <param name="a_response">レスポンスJSON</param>
    private static void UpdateCharaEquip(Dictionary<string, object> a_response)
	{

		// キャラリスト
		List<Dictionary<string, object>> l_chara = DictionaryUtil.GetListDictionary(a_response, "chara");

		// For each character in the response, first frees the accessories its current slots point
		// at, then rebuilds its slots from the response and marks the new accessories busy and
		// equipped by that group. Freeing before re-marking means an accessory that stays on the
		// same character still ends busy. The walk runs from last to first, and the break at -1
		// ends an empty list at once.
		for (int i = l_chara.Count - 1; ; i--)
		{
			// ループ終了条件
			if (i == -1) { break; }
				
			string charaGroupId = DictionaryUtil.GetString(l_chara[i], "chara_group_id");

			List<Dictionary<string, object>> l_slot = DictionaryUtil.GetListDictionary(l_chara[i], "slot");

			// The group lookup is dereferenced, so every group id in the response must be in
			// SVO.chara_list.
			List<CharaSlotVO> refSlotVOs = SVO.chara_list.GetCharaVOByCharaGroupId(charaGroupId).slot;
			// 古いスロット情報への指定をクリア
			for ( int j = 0; j < refSlotVOs.Count; j++ )
			{
				// Only slots holding a non-zero uqid are considered; null and 0 both count as
				// nothing equipped.
				if ( refSlotVOs[j].accessory_uqid.HasValue && 
				    ( refSlotVOs[j].accessory_uqid.Value != 0 || !refSlotVOs[j].accessory_uqid.HasValue ) )
				{
					AccessoryVO old = SVO.accessory_list.GetAccessoryVOByUqid(refSlotVOs[j].accessory_uqid);
					if ( old != null )
					{
						old.is_busy = false;
						old.equip_chara_group_id = string.Empty;
					}
				}
			}
			// 指定されたスロット情報で置き換え
			SVO.chara_list.GetCharaVOByCharaGroupId(charaGroupId).slot.Clear();
			for (int j = 0; j < l_slot.Count; j++)
			{
				CharaSlotVO new_CharaSlotVO = ListDeserialize_slot(l_slot[j]);
				
				SVO.chara_list.GetCharaVOByCharaGroupId(charaGroupId).slot.Add(new_CharaSlotVO);
				
				// The same non-zero rule applies to the new slots, and uqids that are not in the
				// accessory list are skipped.
				if ( new_CharaSlotVO.accessory_uqid.HasValue &&
				    ( new_CharaSlotVO.accessory_uqid.Value != 0 || !new_CharaSlotVO.accessory_uqid.HasValue ) )
				{
					AccessoryVO accessoryVO = SVO.accessory_list.GetAccessoryVOByUqid(new_CharaSlotVO.accessory_uqid);
					if ( accessoryVO != null )
					{
						accessoryVO.equip_chara_group_id = charaGroupId;
						accessoryVO.is_busy = true;
					}
				}
			}
		}
	}

	public static void Gifting(string a_chara_group_id, string a_item_id)
	{
		Dictionary<string, object> post_data = new Dictionary<string, object>();
		// Posts the character group and the gift item id; the response updates trust, rewards,
		// items and story openings.
		post_data.Add("chara_group_id", a_chara_group_id);
		post_data.Add("item_id", a_item_id);
		
		string apiName = "Gifting";

		m_Gifting.Call(apiName, post_data, response =>
		{
			if (SVO.IsDummyProxy)
			{
				response = Json.Deserialize(Gifting_DummyResponse) as Dictionary<string, object>;
			}
			// デシリアライズ
			DeserializeGiftingResponse(response);
			
			// Finish
			m_Gifting.m_callback_task_finish = true;
			
			// Runs after the finish flag is already set, so the reward sync happens after the flag
			// turns true.
			ItemBoxProxy.SyncUserdataFromReward(response);
		}, response =>
		{
			(new BaseDebug()).LogError("failed gifting");
			m_Gifting.m_callback_task_finish = true;
		});
	}

	/// <summary>
	/// Applies the after-care result through AfterCareGifting and then clears it, so
	/// chara_after_care must be set before this is called.
	/// </summary>
	public static void GiftingAfterCare()
	{
		AfterCareGifting();
		
		SVO.m_GiftingResponseVo.chara_after_care = null;
		SVO.m_GiftingResponseVo.return_gift.Clear();
		SVO.m_GiftingResponseVo.reward_gift_after = null;
	}

	/// <summary>
	/// Copies trust level, exp and exp table from chara_after_care into the list entry and
	/// SVO.on_view_chara. It then moves the after-care character, the after-care story openings
	/// and, when present, reward_gift_after into the main fields of SVO.m_GiftingResponseVo.
	/// </summary>
	public static void AfterCareGifting()
	{
		CharaVO afterCareChara = SVO.chara_list.GetCharaVOByCharaId(SVO.on_view_chara.chara_id);
		afterCareChara.trust_level = SVO.m_GiftingResponseVo.chara_after_care.trust_level_after;
		afterCareChara.trust_exp = SVO.m_GiftingResponseVo.chara_after_care.trust_exp_after;
		afterCareChara.trust_exp_table = SVO.m_GiftingResponseVo.chara_after_care.trust_exp_table;
		SVO.on_view_chara.trust_level = SVO.m_GiftingResponseVo.chara_after_care.trust_level_after;
		SVO.on_view_chara.trust_exp = SVO.m_GiftingResponseVo.chara_after_care.trust_exp_after;
		SVO.on_view_chara.trust_exp_table = SVO.m_GiftingResponseVo.chara_after_care.trust_exp_table;
		
		SVO.m_GiftingResponseVo.chara = SVO.m_GiftingResponseVo.chara_after_care;
		SVO.m_GiftingResponseVo.chara_story_open = SVO.m_GiftingResponseVo.chara_story_open_after_care;
		// After-care story openings are applied only when that list exists.
		if (SVO.m_GiftingResponseVo.chara_story_open_after_care != null)
		{
			PresentBoxProxy.CharaStoryListDeserialize(SVO.m_GiftingResponseVo.chara_story_open_after_care);
		}
		
		if (SVO.m_GiftingResponseVo.reward_gift_after != null)
		{
			SVO.m_GiftingResponseVo.reward_gift = SVO.m_GiftingResponseVo.reward_gift_after;
		}
	}

	/// <summary>
	/// Parses a Burnish response into a new SVO.m_GiftingResponseVo: the trust-level-up rewards,
	/// the return gift, the story openings and the chara object's trust change. It then copies the
	/// new trust values into the list entry and SVO.on_view_chara.
	/// </summary>
	public static void DeserializeBurnishTrustResponse(Dictionary<string, object> a_response)
	{
	    (new BaseDebug()).Log("DeserializeBurnishTrustResponse");
	    Dictionary<string, object> a_chara_response = DictionaryUtil.GetDictionary(a_response, "chara");
		List<Dictionary<string, object>> a_return_gift_response = DictionaryUtil.GetListDictionary(a_response, "return_gift");
		List<string> reward_order = DictionaryUtil.GetListString(a_response, "reward_order");
		List<RewardBase> trust_level_up_reward_list = new List<RewardBase>();
		// Each reward_order key other than return_gift names a reward list at the top level of the
		// response, and only its first reward is kept, so each key must map to a non-empty list.
		// Unlike DeserializeGiftingResponse, no trust-level threshold filter is applied here.
		for (int i = 0; i < reward_order.Count; i++)
		{
			if (reward_order[i] == "return_gift")
			{
				continue;
			}
			List<Dictionary<string, object>> a_response_sublist = DictionaryUtil.GetListDictionary(a_response, reward_order[i]);
			List<RewardBase> reward_list = ItemBoxProxy.DeserializeRewardList(a_response_sublist, false);
			trust_level_up_reward_list.Add(reward_list[0]);
		}
		
		// Passes null for the first, second, seventh and ninth arguments and puts the growth
		// pattern from the chara object in the eighth position, where DeserializeGiftingResponse
		// puts the after-care character; the fourth argument, reward_order, is read from the chara
		// object.
		SVO.m_GiftingResponseVo = new GiftingResponseVo(
			null,
			null,
			DictionaryUtil.GetListDictionary(a_response, "chara_story_open"),
			DictionaryUtil.GetListString(a_chara_response, "reward_order"),
			ItemBoxProxy.DeserializeRewardList(a_return_gift_response, false),
			trust_level_up_reward_list,
			null,
			DeserializeCharaTrustGrowthPatternResonse(a_chara_response),
			null);
		
		
		CharaVO charaVO = SVO.chara_list.GetCharaVOByCharaId(DictionaryUtil.GetString(a_chara_response, "chara_id"));
		if (charaVO != null)
		{
			charaVO.trust_level = DictionaryUtil.GetInt(a_chara_response, "trust_level_after");
			charaVO.trust_exp = DictionaryUtil.GetLong(a_chara_response, "trust_exp_after");
			charaVO.trust_exp_table = DictionaryUtil.GetListLong(a_chara_response, "trust_exp_table");
			SVO.on_view_chara.trust_level = charaVO.trust_level;
			SVO.on_view_chara.trust_exp = charaVO.trust_exp;
			SVO.on_view_chara.trust_exp_table = charaVO.trust_exp_table;
			
			// Runs after on_view_chara's trust values have been updated.
			OutGameUtility.ChanegOnViewCharaTrustState();
		}

		if (SVO.m_GiftingResponseVo.chara_story_open != null)
		{
			PresentBoxProxy.CharaStoryListDeserialize(SVO.m_GiftingResponseVo.chara_story_open);
		}

	}

	/// <summary>
	/// Parses a Gifting response in stages. It updates the gifted character's trust from
	/// chara_after_gift.chara, parses the optional after-care character from
	/// chara_after_care.chara, and filters trust-level-up rewards for each. It then updates the
	/// item and accessory lists, stores everything in a new SVO.m_GiftingResponseVo, applies story
	/// openings and sets the gift item's remaining count.
	/// </summary>
	public static void DeserializeGiftingResponse(Dictionary<string, object> a_response)
	{
		// キャラデータ
		Dictionary<string, object> afterGiftResponse = DictionaryUtil.GetDictionary(a_response, "chara_after_gift");
		Dictionary<string, object> afterCareGiftResponse = DictionaryUtil.GetDictionary(a_response, "chara_after_care");
		Dictionary<string, object> a_item_response = DictionaryUtil.GetDictionary(a_response, "item");
		Dictionary<string, object> a_chara_response = DictionaryUtil.GetDictionary(afterGiftResponse, "chara");
		Dictionary<string, object> a_chara_after_care_response = DictionaryUtil.GetDictionary(afterCareGiftResponse, "chara");
		
		CharaVO charaVO = SVO.chara_list.GetCharaVOByCharaId(DictionaryUtil.GetString(a_chara_response, "chara_id"));
		if ( charaVO != null )
		{
			// These updates happen before the reward loop, which compares thresholds against
			// SVO.on_view_chara.trust_level and so sees the post-gift level; they are skipped when
			// the character is not in the list.
			charaVO.trust_level = DictionaryUtil.GetInt(a_chara_response, "trust_level_after");
			charaVO.trust_exp = DictionaryUtil.GetLong(a_chara_response, "trust_exp_after");
			charaVO.trust_exp_table = DictionaryUtil.GetListLong(a_chara_response, "trust_exp_table");
			SVO.on_view_chara.trust_level = charaVO.trust_level;
			SVO.on_view_chara.trust_exp = charaVO.trust_exp;
			SVO.on_view_chara.trust_exp_table = charaVO.trust_exp_table;
			
			// The status comes from the after-care character while the trust values come from the
			// gift result.
			if (a_chara_after_care_response != null)
			{
				string status = DictionaryUtil.GetString(a_chara_after_care_response, "status");
				charaVO.status = status;
				SVO.on_view_chara.status = status;
			}
			OutGameUtility.ChanegOnViewCharaTrustState();
		}

		CharaTrustGrowthPatternResponseVO persistentChara = null;
		if (a_chara_after_care_response != null)
		{
			persistentChara = DeserializeCharaTrustGrowthPatternResonse(a_chara_after_care_response);
		}

		List<Dictionary<string, object>> a_return_gift_response = DictionaryUtil.GetListDictionary(a_response, "return_gift");
		List<string> reward_order = DictionaryUtil.GetListString(a_response, "reward_order");
		List<RewardBase> trust_level_up_reward_list = new List<RewardBase>();
		List<RewardBase> pc_trust_level_up_reward_list = new List<RewardBase>();
		for (int i = 0; i < reward_order.Count; i++)
		{
			if (reward_order[i] == "return_gift")
			{
				continue;
			}
			// A reward key carries its trust-level threshold as the fifth underscore-separated
			// part: trust_level_up_reward_1 splits into trust, level, up, reward and 1, giving
			// threshold 1. A non-numeric fifth part gives threshold 0, which always passes.
			string[] r = reward_order[i].Split('_');
			int trust_level = 0;
			bool assert = int.TryParse(r[4], out trust_level);
			if (!assert)
			{
				trust_level = 0;
			}
			// A reward is kept when its threshold is at or below the on-view trust level; for
			// example, level 3 keeps thresholds 1 to 3 and drops 4.
			if (SVO.on_view_chara.trust_level >= trust_level)
			{
				List<Dictionary<string, object>> a_response_sublist = DictionaryUtil.GetListDictionary(a_response, reward_order[i]);
				List<RewardBase> reward_list = ItemBoxProxy.DeserializeRewardList(a_response_sublist, false);
				trust_level_up_reward_list.Add(reward_list[0]);
			}
		}
		
		// The item and accessory lists are updated from the top-level response before the result
		// VO is built.
		PresentBoxProxy.ItemListDeserialize(a_response);
		PresentBoxProxy.AccessoryListDeserialize(a_response);
		
		if (persistentChara != null)
		{
			// Uses the same key parsing as the loop above but runs only when an after-care
			// character exists; otherwise pc_trust_level_up_reward_list stays empty.
			for (int i = 0; i < reward_order.Count; i++)
			{
				if (reward_order[i] == "return_gift")
				{
					continue;
				}
				string[] r = reward_order[i].Split('_');
				int trust_level = 0;
				bool assert = int.TryParse(r[4], out trust_level);
				if (!assert)
				{
					trust_level = 0;
				}
				// For the after-care character the same rule applies: a reward is kept when its
				// threshold is at or below the after-care trust level.
				if (persistentChara.trust_level_after >= trust_level)
				{
					List<Dictionary<string, object>> a_response_sublist = DictionaryUtil.GetListDictionary(a_response, reward_order[i]);
					List<RewardBase> reward_list = ItemBoxProxy.DeserializeRewardList(a_response_sublist, false);
					pc_trust_level_up_reward_list.Add(reward_list[0]);
				}
			}
		}
		
		// The return gift is parsed with flags true, false, true here, unlike the single false
		// flag in DeserializeBurnishTrustResponse; the reward_order argument is read from the
		// chara object, while the filter loops used the top-level list.
		SVO.m_GiftingResponseVo = new GiftingResponseVo(
			DictionaryUtil.GetString(a_response, "success_degree"),
			DeserializeCharaTrustGrowthPatternResonse(a_chara_response),
			DictionaryUtil.GetListDictionary(afterGiftResponse, "chara_story_open"),
			DictionaryUtil.GetListString(a_chara_response, "reward_order"),
			ItemBoxProxy.DeserializeRewardList(a_return_gift_response, true, false, true),
			trust_level_up_reward_list,
			pc_trust_level_up_reward_list,
			persistentChara,
			DictionaryUtil.GetListDictionary(afterCareGiftResponse, "chara_story_open"));
		
		PresentBoxProxy.CharaStoryListDeserialize(SVO.m_GiftingResponseVo.chara_story_open);
		// The gift item's count is set to cnt_after; the lookup is dereferenced, so the item must
		// be in SVO.item_list.
		ItemVO trustItem = SVO.item_list.GetItemVoFromId(DictionaryUtil.GetString(a_item_response, "item_id"));
		trustItem.cnt = DictionaryUtil.GetInt(a_item_response, "cnt_after");
	}


    /// <summary>
    /// Builds the trust change record from one chara dictionary; it is used for the gift,
    /// after-care and burnish results.
    /// </summary>
    private static CharaTrustGrowthPatternResponseVO DeserializeCharaTrustGrowthPatternResonse(Dictionary<string, object> a_response)
    {
        CharaTrustGrowthPatternResponseVO vo = new CharaTrustGrowthPatternResponseVO(DictionaryUtil.GetString(a_response, "chara_id"),
                                                                               DictionaryUtil.GetInt(a_response, "trust_level_before"),
                                                                               DictionaryUtil.GetInt(a_response, "trust_level_after"),
                                                                               DictionaryUtil.GetLong(a_response, "trust_exp_before"),
                                                                               DictionaryUtil.GetLong(a_response, "trust_exp_after"),
                                                                               DictionaryUtil.GetListLong(a_response, "trust_exp_table"));
        return vo;
    }

	/// <summary>
	/// 絆上げチェック.
	/// </summary>
	public static void ReviseCheck(string chara_id, Action<List<SoulSheetVO>> callback = null, Action error_callback = null)
	{
		// Posts chara_id; on success a new list is filled by ReviseCheckDeserialize and passed to
		// the optional callback after the finish flag is set.
		Dictionary<string, object> post_data = new Dictionary<string, object>();
		post_data.Add("chara_id", chara_id);

		m_ReviseCheck.Call("CharaReviseCheck", post_data, response => 
		{
			if (SVO.IsDummyProxy)
			{
				response = Json.Deserialize(ReviseCheck_DummyResponse) as Dictionary<string, object>;
			}

			List<SoulSheetVO> soulSheet = new List<SoulSheetVO>();
			// Besides filling soulSheet, ReviseCheckDeserialize assigns this same list to
			// SVO.on_view_chara.soulSheet when the response chara_id matches the on-view
			// character.
			ReviseCheckDeserialize(response, soulSheet);

			m_ReviseCheck.m_callback_task_finish = true;
			if (callback != null) 
			{
				callback(soulSheet);
			}
		}, response =>
		{
			m_ReviseCheck.m_callback_task_finish = true;
			if (error_callback != null) 
			{
				error_callback();
			}
		});
	}
	

	/// <summary>
	/// 絆上げチェック
	/// </summary>
	public static void ReviseCheckDeserialize(Dictionary<string, object> a_response, List<SoulSheetVO> a_soulSheet, bool isCharaList = false)
	{
		// キャラデータ
		string chara_id = DictionaryUtil.GetString(a_response, "chara_id");
		// Parses each soul_sheet entry into a SoulSheetVO appended to a_soulSheet; the list is
		// added to, not cleared, so callers pass a fresh list.
		List<Dictionary<string, object>> a_soul_sheets = DictionaryUtil.GetListDictionary(a_response, "soul_sheet");
		for (int i = 0; i < a_soul_sheets.Count; i++)
		{
			SoulSheetVO soul_sheet = new SoulSheetVO();
			
			soul_sheet.sheet_id = DictionaryUtil.GetInt(a_soul_sheets[i], "sheet_id");
			soul_sheet.release_sheet_rank = DictionaryUtil.GetInt(a_soul_sheets[i], "release_sheet_rank");
			soul_sheet.release_sheet_rank_soul_point = DictionaryUtil.GetInt(a_soul_sheets[i], "release_sheet_rank_soul_point");
			soul_sheet.release_sheet_level = DictionaryUtil.GetInt(a_soul_sheets[i], "release_sheet_level");
			soul_sheet.release_sheet_level_soul_point = DictionaryUtil.GetInt(a_soul_sheets[i], "release_sheet_level_soul_point");
			soul_sheet.open = DictionaryUtil.GetBool(a_soul_sheets[i], "open");
			string comp_item_str = DictionaryUtil.GetString(a_soul_sheets[i], "comp_item_info");
			// comp_item_info is colon-separated with a type prefix. For G, S and C the second part
			// is the count; for example, G:500 gives gold_coin with count 500 and a currency name
			// from text_mast_Proxy. For I, H and A the second part is the id and the third the
			// count, so I:x:3 gives item x with count 3. Any other prefix keeps the first part as
			// the id, leaves the count unset and looks up its name.
			string[] item = comp_item_str.Split(':');
			soul_sheet.comp_item_id = item[0];
			switch(soul_sheet.comp_item_id)
			{
				case "G":
					soul_sheet.comp_item_id = OutGameConst.gold_coin;
					soul_sheet.comp_item_type = (int)EnumExtension.RewardType.GOLD;
					// All three coin prefixes share RewardType.GOLD and differ only by id and
					// display name.
					soul_sheet.comp_item_count = int.Parse(item[1]);
					soul_sheet.comp_item_name = text_mast_Proxy.Get_string("SHOP_GOLD_CURRENCY");
					break;
				case "S":
					soul_sheet.comp_item_id = OutGameConst.silver_coin;
					soul_sheet.comp_item_type = (int)EnumExtension.RewardType.GOLD;
					soul_sheet.comp_item_count = int.Parse(item[1]);
					soul_sheet.comp_item_name = text_mast_Proxy.Get_string("SHOP_SILVER_CURRENCY");
					break;
				case "C":
					soul_sheet.comp_item_id = OutGameConst.copper_coin;
					soul_sheet.comp_item_type = (int)EnumExtension.RewardType.GOLD;
					soul_sheet.comp_item_count = int.Parse(item[1]);
					soul_sheet.comp_item_name = text_mast_Proxy.Get_string("SHOP_COPPER_CURRENCY");
					break;
				case "I":
					soul_sheet.comp_item_id = item[1];
					// The item master's icon type picks the reward type, and anything not costume,
					// background, gift or consume counts as material; the master entry must exist
					// because it is dereferenced.
					item_mast_VO itemMasterVO = item_mast_Proxy.GetItemMasterFromID(soul_sheet.comp_item_id);
					if ( itemMasterVO.icon_type == OutGameConst.item_icon_costume )
					{
						soul_sheet.comp_item_type = (int)EnumExtension.RewardType.ITEM_SHOP_COSTUME_TICKET;
					}
					else if ( itemMasterVO.icon_type == OutGameConst.item_icon_bg )
					{
						soul_sheet.comp_item_type = (int)EnumExtension.RewardType.ITEM_SHOP_BACKGROUND_TICKET;
					}
					else if(itemMasterVO.icon_type == OutGameConst.item_icon_gift)
					{
						soul_sheet.comp_item_type = (int)EnumExtension.RewardType.ITEM_GIFT;
					}
					else if(itemMasterVO.icon_type == OutGameConst.item_icon_consume)
					{
						soul_sheet.comp_item_type = (int)EnumExtension.RewardType.ITEM_SHOP_NAME_TICKET;
					}
					else
					{
						soul_sheet.comp_item_type = (int)EnumExtension.RewardType.ITEM_MATERIAL;
					}
					soul_sheet.comp_item_count = int.Parse(item[2]);
					break;
				case "H":
					soul_sheet.comp_item_id = item[1];
					soul_sheet.comp_item_type = (int)EnumExtension.RewardType.CHARA;
					soul_sheet.comp_item_count = int.Parse(item[2]);
					break;
				case "A":
					soul_sheet.comp_item_id = item[1];
					accessory_mast_VO accessoryVO = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(soul_sheet.comp_item_id);
					// Accessories whose master type is skl count as skill accessories, and all
					// others as equipment.
					if ( accessoryVO.accessory_type == "skl" )
					{
						soul_sheet.comp_item_type = (int)EnumExtension.RewardType.ACCESSORY_SKILL;
					}
					else
					{
						soul_sheet.comp_item_type = (int)EnumExtension.RewardType.ACCESSORY_EQUIPMENT;
					}
					soul_sheet.comp_item_count = int.Parse(item[2]);
					break;
				default:
					soul_sheet.comp_item_name = item_mast_Proxy.GetItemNameFromID(soul_sheet.comp_item_id);
					break;
			}
			List<Dictionary<string, object>> a_soul_releases = DictionaryUtil.GetListDictionary(a_soul_sheets[i], "soul_release");
			soul_sheet.soul_release = new List<SoulSheetVO.SoulRelease>();
			for (int j = 0; j < a_soul_releases.Count; j++)
			{
				soul_sheet.soul_release.Add(DesirializeSoulRelease(a_soul_releases[j]));
			}
			// GetClientMaster runs after the soul releases are added and receives the response
			// chara_id.
			soul_sheet.GetClientMaster(chara_id);
			a_soulSheet.Add(soul_sheet);
		}
		// Equals is called on the on-view chara_id, so that id must not be null; the on-view
		// character receives the caller's list object itself.
		if (SVO.on_view_chara.chara_id.Equals(chara_id))
		{
			SVO.on_view_chara.soulSheet = a_soulSheet;
		}
		
		//アイテムまわりの更新
		if (isCharaList)
		{
			// Only the character-list path runs ItemBoxProxy.ListDeserialize on this dictionary.
			ItemBoxProxy.ListDeserialize(a_response);
		}
	}
	
	public static SoulSheetVO.SoulRelease DesirializeSoulRelease(Dictionary<string, object> a_response)
	{
		SoulSheetVO.SoulRelease soul_release = new SoulSheetVO.SoulRelease()
		{
			soul_id = DictionaryUtil.GetString(a_response, "soul_id"),
			soul_type = DictionaryUtil.GetString(a_response, "soul_type"),
			release_rank = DictionaryUtil.GetInt(a_response, "release_rank"),
			release_level = DictionaryUtil.GetInt(a_response, "release_level"),
			item_info = DictionaryUtil.GetString(a_response, "item_info"),
			release = DictionaryUtil.GetBool(a_response, "release")
		};
		return soul_release;
	}


	/// <summary>
	/// キャラ限界突破する.
	/// </summary>
	public static void RankUp(string chara_id, string soul_id, Action callback = null, Action error_callbak = null)
	{
		Dictionary<string, object> post_data = new Dictionary<string, object>();
		post_data.Add("chara_id", chara_id);
		// The soul_id argument is posted under the item_id key.
		post_data.Add("item_id", soul_id);
		
		m_RankUp.Call("CharaRankUp", post_data, response => 
		{
			if (SVO.IsDummyProxy)
			{
				response = Json.Deserialize(RankUp_DummyResponse) as Dictionary<string, object>;
			}
			RankUpDeserialize(response);
			m_RankUp.m_callback_task_finish = true;
			if (callback != null) 
			{
				callback();
			}
		}, response =>
		{
			m_RankUp.m_callback_task_finish = true;
			if (error_callbak != null) 
			{
				error_callbak();
			}
		});
	}

	/// <summary>
	/// Applies rank, level, max level, exp and exp table from the response to the list entry when
	/// it is found, and to SVO.on_view_chara either way, then sets the remaining count of each item
	/// that changed.
	/// </summary>
	public static void RankUpDeserialize(Dictionary<string, object> a_response)
	{
		
		// キャラ更新
		string chara_id = DictionaryUtil.GetString(a_response, "chara_id");
		int chara_rank = DictionaryUtil.GetInt(a_response, "chara_rank_after");
		
		int level = DictionaryUtil.GetInt(a_response, "level");
		int max_level = DictionaryUtil.GetInt(a_response, "max_level");
		// exp is read with GetInt and widened to long.
		long exp = DictionaryUtil.GetInt(a_response, "exp");
		List<long> exp_table = DictionaryUtil.GetListLong(a_response, "exp_table");
		
		
		CharaVO charaVO = SVO.chara_list.GetCharaVOByCharaId(chara_id);
		if ( charaVO != null )
		{
			charaVO.chara_rank = chara_rank;
			charaVO.level = level;
			charaVO.max_level = max_level;
			charaVO.exp = exp;
			charaVO.exp_table = exp_table;
		}
		
		// on_view_chara is updated even when the id is not in the list.
		SVO.on_view_chara.chara_rank = chara_rank;
		SVO.on_view_chara.level = level;
		SVO.on_view_chara.max_level = max_level;
		SVO.on_view_chara.exp = exp;
		SVO.on_view_chara.exp_table = exp_table;
		
		// アイテム（変動分のみ）
		List<Dictionary<string, object>> a_item = DictionaryUtil.GetListDictionary(a_response, "item");
		// Items that are not in SVO.item_list are skipped.
		for (int i = 0; i < a_item.Count; i++)
		{
			string item_id = DictionaryUtil.GetString(a_item[i], "item_id");
			int cnt_after = DictionaryUtil.GetInt(a_item[i], "cnt_after");
			ItemVO itemVO = SVO.item_list.GetItemVoFromId(item_id);
			if ( itemVO != null )
			{
				itemVO.cnt = cnt_after;
			}
		}
	}

	/// <summary>
	/// キャラ絆上げする.
	/// </summary>
	public static void Revise(string chara_id, string soul_id, Action<string,string> callback = null, Action error_callbak = null)
	{
		// On success the callback receives the response's chara_id and soul_id, which
		// ReviseDeserialize writes into the locals chara_group_id and soul_type through ref.
		Dictionary<string, object> post_data = new Dictionary<string, object>();
		post_data.Add("chara_id", chara_id);
		post_data.Add("soul_id", soul_id);
		
		m_Revise.Call("CharaRevise", post_data, response => 
		{
			if (SVO.IsDummyProxy)
			{
				response = Json.Deserialize(Revise_DummyResponse) as Dictionary<string, object>;
			}
			
			string chara_group_id = string.Empty;
			string soul_type = string.Empty;
			// デシリアライズ
			ReviseDeserialize(response, ref chara_group_id, ref soul_type);
			
			m_Revise.m_callback_task_finish = true;
			if (callback != null) 
			{
				callback(chara_group_id, soul_type);
			}
		}, response =>
		{
			m_Revise.m_callback_task_finish = true;
			if (error_callbak != null) 
			{
				error_callbak();
			}
		});
	}
	
	/// <summary>
	/// Marks soul_id as released on the list entry through AddReleaseSoulID and updates the changed
	/// item counts; the ref parameters hand the two ids back to Revise.
	/// </summary>
	public static void ReviseDeserialize(Dictionary<string, object> a_response, ref string a_chara_id, ref string a_soul_id)
	{
		// キャラ更新
		a_chara_id = DictionaryUtil.GetString(a_response, "chara_id");
		a_soul_id = DictionaryUtil.GetString(a_response, "soul_id");
		
		CharaVO vo =SVO.chara_list.GetCharaVOByCharaId(a_chara_id);
		if (vo != null)
		{
			vo.AddReleaseSoulID(a_soul_id);
		}
		
		// アイテム（変動分のみ）
		List<Dictionary<string, object>> a_item = DictionaryUtil.GetListDictionary(a_response, "item");
		for (int i = 0; i < a_item.Count; i++)
		{
			string item_id = DictionaryUtil.GetString(a_item[i], "item_id");
			int cnt_after = DictionaryUtil.GetInt(a_item[i], "cnt_after");
			
			ItemVO itemVO = SVO.item_list.GetItemVoFromId(item_id);
			if ( itemVO != null )
			{
				itemVO.cnt = cnt_after;
			}
		}
		
	}

	/// <summary>
	/// 同グループの別キャラに切り替える
	/// </summary>
	public static void ChangeChara(string chara_id, string chara_group_id)
	{
		Dictionary<string, object> post_data = new Dictionary<string, object>();
		// Posts the target chara_id and its group; the first chara entry in the response replaces
		// the list entry with the same group id.
		post_data.Add("chara_id", chara_id);
		post_data.Add("chara_group_id", chara_group_id);
		
		m_ChangeChara.Call("ChangeChara", post_data, response => 
		                   {
			if (SVO.IsDummyProxy)
			{
				response = Json.Deserialize(ChangeChara_DummyResponse) as Dictionary<string, object>;
			}
			
			
			
			List<Dictionary<string, object>> a_chara = DictionaryUtil.GetListDictionary(response, "chara");
			// Parsed with master data, so slots, soul sheets and stories are filled; the response
			// must hold at least one chara entry.
			CharaVO add_CharaVO = ListDeserialize_chara(a_chara[0]);

			for (int i = 0; i < SVO.chara_list.chara.Count; i++)
			{
				if ( SVO.chara_list.chara[i].chara_group_id == add_CharaVO.chara_group_id )
				{
					// その人物を表すキャラでの更新
					SVO.on_view_chara = new CharaVO(add_CharaVO);
					
					SVO.chara_list.chara[i] = add_CharaVO;
					
					// お気に入りの更新
					for (int j = 0; j < (int)FavoriteCharaIndex.MAX; j++)
					{
						// Favorites are matched on the chara_group_id argument and re-fetched from
						// the list, which now holds add_CharaVO.
						if ( SVO.user_data.favorite.chara_array[j] != null && SVO.user_data.favorite.chara_array[j].chara_group_id == chara_group_id )
						{
							SVO.user_data.favorite.chara_array[j] = SVO.chara_list.GetCharaVOByCharaGroupId(add_CharaVO.chara_group_id);

							// お気に入りのキャラIDの紐付けも同時に更新する
							if ( j == 0 ) // メインのみ対応
							{
								// Only index 0 also updates favorite_chara_id;
								// favorite_chara_group_id is left alone because the group id stays
								// the same.
								SVO.chara_list.favorite_chara_id = add_CharaVO.chara_id;
							}
						}
					}
					// Stops at the first list entry with the matching group.
					break;
				}
			}
			
			// パーティの更新
			if (SVO.m_CallPartyProxyList) {
				// Party slots get the add_CharaVO object itself, the same object stored in the list.
				for (int i = 0; i < SVO.party_list.party.Count; i++)
				{
					// Each party checks leader, then sub1, then sub2, and updates only the first
					// position whose group matches.
					PartyVO vo = SVO.party_list.party[i];
					//リーダー
					if (vo.leader_chara_group_id == add_CharaVO.chara_group_id)
					{
						vo.leader_chara_id = add_CharaVO.chara_id;
						vo.leader_chara = add_CharaVO;
					}
					else if (vo.sub1_chara_group_id == add_CharaVO.chara_group_id)
					{
						vo.sub1_chara_id = add_CharaVO.chara_id;
						vo.sub1_chara = add_CharaVO;
					}
					else if (vo.sub2_chara_group_id == add_CharaVO.chara_group_id)
					{
						vo.sub2_chara_id = add_CharaVO.chara_id;
						vo.sub2_chara = add_CharaVO;
					}
				}
			}
			//助っ人の更新
			if (!string.IsNullOrEmpty(SVO.user_data.substitute_chara_group_id) && SVO.user_data.substitute_chara_group_id == chara_group_id)
			{
				// The substitute fields are copied from the new character only when the stored
				// substitute group equals the argument.
				SVO.user_data.substitute_chara_id = add_CharaVO.chara_id;
				SVO.user_data.substitute_chara_group_id = add_CharaVO.chara_group_id;
				SVO.user_data.substitute_chara_level = add_CharaVO.level;
				SVO.user_data.substitute_chara_max_level = add_CharaVO.max_level;
				SVO.user_data.substitute_chara_trust_level = add_CharaVO.trust_level;
				SVO.user_data.substitute_chara_trust_state = add_CharaVO.trust_state;
				SVO.user_data.substitute_chara_costume_id = add_CharaVO.costume_id;
			}
			
			// Finish
			m_ChangeChara.m_callback_task_finish = true;
		}, response =>
		{
			m_ChangeChara.m_callback_task_finish = true;
		});
	}

	public static void GetIdList(string chara_group_id, Action<List<string>> callback)
	{
		Dictionary<string, object> post_data = new Dictionary<string, object>();
		post_data.Add("chara_group_id", chara_group_id);
		
		m_GetIdList.Call("GetIdList", post_data, response =>
		                 {
			if (SVO.IsDummyProxy)
			{
				response = Json.Deserialize(GetIdList_DummyResponse) as Dictionary<string, object>;
			}
			
			// The callback receives the chara_ids list before the finish flag is set; on error it
			// is not called at all.
			List<string> chara_ids = DictionaryUtil.GetListString(response, "chara_ids");
			
			if (callback != null)
			{
				callback(chara_ids);
			}
			
			// Finish
			m_GetIdList.m_callback_task_finish = true;
		}, response =>
		{
			m_GetIdList.m_callback_task_finish = true;
		});
	}
    /// <summary>
    /// Reads the NewCharaIds preference and splits it on semicolons. A missing or empty value gives
    /// an empty list, a;b gives a and b, and doubled separators leave empty strings in the list.
    /// </summary>
    public static List<string> LoadNewCharaIds()
    {
        List<string> newIds = new List<string>();
        string strIds = PlayerPrefs.GetString("NewCharaIds", string.Empty);
        if (string.IsNullOrEmpty(strIds) == true)
            return newIds;
        string[] item = strIds.Split(';');
        for (int j = 0; j < item.Length; j++)
        {
            newIds.Add(item[j]);
        }

        return newIds;
    }

    /// <summary>
    /// Joins the ids with semicolons and no trailing separator, so a and b become a;b; an empty
    /// list stores an empty string, which LoadNewCharaIds reads back as an empty list.
    /// </summary>
    public static void SaveNewCharaIds(List<string> newIds)
    {
        string strIds = string.Empty;
        for (int i = 0; i < newIds.Count; i++)
        {
            strIds += newIds[i];
            if (i != newIds.Count - 1)
                strIds += ";";
        }
        PlayerPrefs.SetString("NewCharaIds", strIds);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Reads OwnCharaIds in the same format; SaveUserCharaIds and IsOpenSpecialCharaDialog write
    /// it.
    /// </summary>
    public static List<string> LoadUserCharaIds()
    {
        List<string> user_ids = new List<string>();
        string strIds = PlayerPrefs.GetString("OwnCharaIds", string.Empty);
        if (string.IsNullOrEmpty(strIds) == true)
            return user_ids;
        string[] item = strIds.Split(';');
        for (int j = 0; j < item.Length; j++)
        {
            user_ids.Add(item[j]);
        }

        return user_ids;
    }

    /// <summary>
    /// Stores every chara_id in SVO.chara_list under OwnCharaIds in list order; a null list or
    /// chara list stores an empty string.
    /// </summary>
    public static void SaveUserCharaIds()
    {
        string strIds = string.Empty;
        if (SVO.chara_list != null && SVO.chara_list.chara != null)
        {
            int countMax = SVO.chara_list.chara.Count;
            for (int i = 0; i < countMax; i++)
            {
                strIds += SVO.chara_list.chara[i].chara_id;
                if (i != countMax - 1)
                    strIds += ";";
            }
        }

        PlayerPrefs.SetString("OwnCharaIds", strIds);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Same format as the public overload, but writes the caller's list; IsOpenSpecialCharaDialog
    /// uses it to append one id.
    /// </summary>
    private static void SaveUserCharaIds(List<string> a_chara_Ids)
    {
        string strIds = string.Empty;
        for (int i = 0; i < a_chara_Ids.Count; i++)
        {
            strIds += a_chara_Ids[i];
            if (i != a_chara_Ids.Count - 1)
                strIds += ";";
        }
        PlayerPrefs.SetString("OwnCharaIds", strIds);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns true when another chara id in the new character's master group is already in
    /// OwnCharaIds; it then stores the help-dialog flag, so every later call returns false early.
    /// Otherwise it appends the new id to OwnCharaIds and returns false, and a missing master entry
    /// returns false without saving.
    /// </summary>
    public static bool IsOpenSpecialCharaDialog(string a_new_chara_id)
    {
        bool helpDialogOpend = PlayerPrefs.GetInt(OutGameConst.keySpecialCharaChangeHelpDialogOpend, 0) != 0;
        if (helpDialogOpend) return false;

        List<string> user_ids = CharaProxy.LoadUserCharaIds();

        chara_mast_VO vo = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(a_new_chara_id);
        if (vo == null) { return false; }
        // Walks every chara id that shares the master group, skipping the new id itself.
        List<string> same_chara_group_id_with_chara_ids = chara_mast_Proxy.Get_chara_ids_From_chara_group_id(vo.chara_group_id);
        for (int i = 0; i < same_chara_group_id_with_chara_ids.Count; i++)
        {
            string chara_id = same_chara_group_id_with_chara_ids[i];
            if (chara_id == a_new_chara_id) { continue; }
            if (user_ids.Contains(chara_id))
            {
                PlayerPrefs.SetInt(OutGameConst.keySpecialCharaChangeHelpDialogOpend, 1);
                PlayerPrefs.Save();
                return true;
            }
        }

        user_ids.Add(a_new_chara_id);
        SaveUserCharaIds(user_ids);

        return false;
    }

    /// <summary>
    /// Loads the saved sort and filter settings for the list type into SVO.m_CharaSortVO. The
    /// default sort kind is written to SVO.m_CharaSortVO first, so when nothing is saved yet
    /// SaveCharaSortVO stores that default and it is read straight back.
    /// </summary>
    public static void LoadCharaSortVO(SortableCharaListType type)
    {
        CharaSortVO vo = new CharaSortVO();
        vo.DisplayCharaSortType();
        
        string key = string.Empty;
		if (type == SortableCharaListType.CHARAINFO || type == SortableCharaListType.FAVORITE)
        {
            SVO.m_CharaSortVO.m_SortKind = (int)CharaSortKind.LEVEL;
            key = OutGameConst.charasortvo_info_pprefs_key;
        }
		else if (type == SortableCharaListType.PARTY)
		{
			SVO.m_CharaSortVO.m_SortKind = (int)CharaSortKind.LEVEL;
			key = OutGameConst.charasortvo_party_pprefs_key;
		}
        else if ( type == SortableCharaListType.REQUEST )
        {
            SVO.m_CharaSortVO.m_SortKind = (int)CharaSortKind.REQUEST_ORDER;
            key = OutGameConst.charasortvo_request_pprefs_key;
        }

        string savedata = PlayerPrefs.GetString(key, string.Empty);
        if (string.IsNullOrEmpty(savedata))
        {
            SaveCharaSortVO(type);
            savedata = PlayerPrefs.GetString(key, string.Empty);
        }

        if (savedata == null) { savedata = string.Empty; }
		
		// datas is indexed by the SORT_TYPE to FILTER_RARITY constants, so a saved string needs
		// all five parts, for example 2;1;1,0;1,1,1,1,1;1,0.
		string[] datas = savedata.Split(';');

        int kind = 0;
        // Sort kinds of 9 or more and values that do not parse fall back to 0.
        if (int.TryParse(datas[SORT_TYPE], out kind) && kind < 9)
        {
            vo.m_SortKind = kind;
        }
        else { vo.m_SortKind = 0; }
        int order = 0;
        if (int.TryParse(datas[SORT_ORDER], out order)) { vo.m_SortOrderMode = order; }
        else { vo.m_SortOrderMode = 0; }
        string[] typeFilter = datas[FILTER_TYPE].Split(',');
        for (int i = 0; i < vo.m_TypeFilter.Count; i++)
        {
            // Missing type flags default to true, and a flag is false only when its text is
            // exactly 0.
            if (i >= typeFilter.Length) { vo.m_TypeFilter[i] = true; }
            else
            {
                if (i >= vo.m_TypeFilter.Count) { continue; }
                vo.m_TypeFilter[i] = typeFilter[i] != "0";
            }
        }

        string[] elementFilter = datas[FILTER_ELEMETNT].Split(',');

        // Exactly five element flags and two rarity flags are read, with missing entries
        // defaulting to true.
        for (int i = 0; i < 5; i++)
        {
            if (i >= elementFilter.Length)
            {
                vo.m_ElementFilter[i] = true;
            }
            else
            {
                vo.m_ElementFilter[i] = elementFilter[i] != "0";
            }
        }

        string[] rarityFilter = datas[FILTER_RARITY].Split(',');

        for (int i = 0; i < 2; i++)
        {
            if (i >= rarityFilter.Length)
            {
                vo.m_RarityFilter[i] = true;
            }
            else
            {
                vo.m_RarityFilter[i] = rarityFilter[i] != "0";
            }
        }

        vo.DisplayCharaSortType();
        // The parsed settings then overwrite the shared SVO.m_CharaSortVO, including the default
        // sort kind set above.
        SVO.m_CharaSortVO.Copy(vo);
    }

    public static void SaveCharaSortVO(SortableCharaListType type)
    {
        // Saves a copy of SVO.m_CharaSortVO for the list type; the three recognised branches copy
        // the same shared VO and differ only by key, and other types save nothing.
        string savedata = string.Empty;

        string key = string.Empty;
        CharaSortVO vo = new CharaSortVO();
		if (type == SortableCharaListType.CHARAINFO || type == SortableCharaListType.FAVORITE)
		{
			key = OutGameConst.charasortvo_info_pprefs_key;
			vo.Copy(SVO.m_CharaSortVO);
		}
		else if (type == SortableCharaListType.PARTY)
		{
			key = OutGameConst.charasortvo_party_pprefs_key;
			vo.Copy(SVO.m_CharaSortVO);
		}
        else if (type == SortableCharaListType.REQUEST)
        {
            key = OutGameConst.charasortvo_request_pprefs_key;
            vo.Copy(SVO.m_CharaSortVO);
        }
		else { return; }
        
		string typeKind = string.Empty;

        // The type and element sections end in a semicolon and the rarity section has none, so the
        // pieces join as kind;order;types;elements;rarities. For example, kind 2, order 1, types
        // true and false, five true elements and rarities true and false give
        // 2;1;1,0;1,1,1,1,1;1,0.
        for (int i = 0; i < vo.m_TypeFilter.Count; i++)
        {
            if (i != vo.m_TypeFilter.Count - 1) { typeKind += vo.m_TypeFilter[i] ? "1," : "0,"; }
            else { typeKind += vo.m_TypeFilter[i] ? "1;" : "0;"; }
        }


        string elementKind = string.Empty;
        for (int i = 0; i < vo.m_ElementFilter.Count; i++)
        {
            if (i != vo.m_ElementFilter.Count - 1)
            {
                elementKind += vo.m_ElementFilter[i] ? "1," : "0,";
            }
            else
            {
                elementKind += vo.m_ElementFilter[i] ? "1;" : "0;";
            }
        }

        string rarityKind = string.Empty;
        for (int i = 0; i < vo.m_RarityFilter.Count; i++)
        {
            if (i != vo.m_RarityFilter.Count - 1)
            {
                rarityKind += vo.m_RarityFilter[i] ? "1," : "0,";
            }
            else
            {
                rarityKind += vo.m_RarityFilter[i] ? "1" : "0";
            }
        }

        savedata = vo.m_SortKind.ToString() + ";" + vo.m_SortOrderMode.ToString() + ";" + typeKind + elementKind + rarityKind;

        PlayerPrefs.SetString(key, savedata);
        PlayerPrefs.Save();
    }

    public static CharaVO GetCharaVO(chara_mast_VO vo, int count = 0)
    {
        // A count of 0 is treated as 1.
        if (count == 0) { count = 1; }
        return new CharaVO()
        {
            chara_id = vo.chara_id,
            count = count,
        };
    }

    /// <summary>
    /// Fills a_chara_array from favorite_chara at index 0, helper_chara at SUB_DEFAULT, and each
    /// element_favorite_chara at the index for its element. When master data is not fully loaded,
    /// the main favorite is parsed without its master parts, its raw dictionary is kept in
    /// SVO.favoriteCharaDictionary, and the sub favorites are not parsed.
    /// </summary>
    public static void DeserializeFavoriteChara(CharaVO[] a_chara_array, Dictionary<string, object> a_response)
    {
		ArrayExtension.SetDefault(a_chara_array);
        Dictionary<string, object> d_chara = DictionaryUtil.GetDictionary(a_response, "favorite_chara");
        if ( d_chara != null )
        {
			SVO.isfavoriteCharaDeserialized = ExcelMasterUtil.mfIsLoadAllFinish();
			if ( !SVO.isfavoriteCharaDeserialized )
			{
				SVO.favoriteCharaDictionary = d_chara;
			}
            a_chara_array[0] = ListDeserialize_chara(d_chara, SVO.isfavoriteCharaDeserialized);
        }

		// If favorite_chara is absent, SVO.isfavoriteCharaDeserialized keeps whatever value it had
		// before this call.
		if ( SVO.isfavoriteCharaDeserialized )
		{
	        Dictionary<string, object> d_helper_chara = DictionaryUtil.GetDictionary(a_response, "helper_chara");
	        if ( d_helper_chara != null )
	        {
				DeserializeSubFavorite( a_chara_array, d_helper_chara, (CharaVO chara) => { return FavoriteCharaIndex.SUB_DEFAULT; } );
	        }


			List<Dictionary<string, object>> dictionaryList = DictionaryUtil.GetListDictionary(a_response, "element_favorite_chara");

	        for (int i = 0; i < dictionaryList.Count; i++)
	        {
				// The element read here needs master data, which DeserializeSubFavorite loads with
				// GetClientMaster before calling this index callback.
				DeserializeSubFavorite( a_chara_array, dictionaryList[i], (CharaVO chara) => { return chara.element.ToFavoriteCharaIndex(); } );
			}
		}
    }

	/// <summary>
	/// Ignores an empty dictionary and drops a character whose index resolves to MAIN or MAX, so a
	/// sub favorite never overwrites the main slot or writes past the array.
	/// </summary>
	private static void DeserializeSubFavorite( CharaVO[] a_favorite_array, Dictionary<string, object> a_response, Func<CharaVO, FavoriteCharaIndex> a_index_callback )
	{
		if ( a_response.Count == 0 )
		{
			return;
		}

		CharaVO charaVO = ListDeserialize_chara(a_response);
		charaVO.GetClientMaster();
		FavoriteCharaIndex favoriteIndex = a_index_callback(charaVO);
		if ( favoriteIndex == FavoriteCharaIndex.MAIN || favoriteIndex == FavoriteCharaIndex.MAX )
		{
			return;
		}
		a_favorite_array[(int)favoriteIndex] = charaVO;
	}

	private static FavoriteCharaIndex DeserializeFavoriteIndex(Dictionary<string, object> a_response)
	{
		// Maps favorite_type back to a slot: SUB_DEFAULT to SUB_DEFAULT, SUB_ELEMENT to the index
		// for favorite_element_type, and any other value to MAIN.
		switch ( (FavoriteType)DictionaryUtil.GetInt(a_response, "favorite_type") )
		{
		case FavoriteType.SUB_DEFAULT:
			return FavoriteCharaIndex.SUB_DEFAULT;
		case FavoriteType.SUB_ELEMENT:
			int element = DictionaryUtil.GetInt(a_response, "favorite_element_type");
			return ((Element)element).ToFavoriteCharaIndex();
		default:
			return FavoriteCharaIndex.MAIN;
		}
	}
}
