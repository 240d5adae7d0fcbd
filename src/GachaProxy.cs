/*
 * Wraps five gacha server calls (list, box check, box reset, spin and history), each through its
 * own static BaseProxy. Each public call method builds a parameter dictionary and passes it to
 * BaseProxy.Call with a success lambda and an error lambda. Both lambdas set that proxy's
 * m_callback_task_finish to true. When SVO.IsDummyProxy is set, most success handlers replace the
 * received response with one of the embedded JSON constants. Parsed results go either into static
 * SVO fields (the gacha list) or to a callback the caller passes in. Two helpers store a list of
 * gacha ids in PlayerPrefs as one colon-joined string and read it back.
 */
using System;
using System.Text;
using System.Collections.Generic;
using ExtensionMethods;

/// <summary>
/// Every member is static, so the class holds no instance state; shared state lives in the proxies
/// below and in SVO.
/// </summary>
public class GachaProxy
{
	// レスポンスデータ　GachaList
	private const string List_DummyResponse = @"{""status"":""0"",""time"":1460972519046,""app_version"":{""required"":""1.0.0"",""latest"":""1.0.1""},""asset_version"":{""file_list"":""f6a2dd2035008d48247fdc0f7a4c379efa17383b"",""master"":257},""data"":{""gacha_control"":[{""moddt"":1499688706000,""top_image_url"":""www/assets/images/gacha/2017/p1721/p1721_BG2.png"",""gacha_control_id"":""p1721"",""current_step_no"":1,""detail_image_url"":"""",""is_end_last_step"":false,""publish_todt"":1501502199000,""banner_image_url"":""www/assets/images/gacha/2017/p1721/p1721_Banner_S2.png"",""term_times"":9,""gacha_type"":""normal"",""max_time"":30,""gacha"":[{""step_type_value"":-1,""step_no"":1,""step_type"":""Return"",""count_n"":1,""consume_item_info_n"":""G:900;S:75"",""discount_type"":""normal"",""image_id"":""""}],""publish_fromdt"":1499687799000,""current_step_reset_timing"":0},{""moddt"":1500560732000,""top_image_url"":"""",""gacha_control_id"":""p1722"",""detail_image_url"":"""",""is_end_last_step"":false,""publish_todt"":1501511125000,""banner_image_url"":"""",""term_times"":0,""gacha_type"":""normal"",""max_time"":50,""gacha"":[{""step_type_value"":-1,""step_no"":1,""step_type"":""Return"",""count_n"":1,""consume_item_info_n"":""G:3000"",""discount_type"":""normal"",""image_id"":""""}],""publish_fromdt"":1498919125000,""current_step_reset_timing"":0}]}}";

	// レスポンスデータ　GachaBoxCheck
	private const string BoxCheck_DummyResponse = @"{""status"":""0"",""time"":1485756358052,""app_version"":{""required"":""1.0.0"",""latest"":""1.0.1""},""asset_version"":{""file_list"":""2ff0def13d97422a341b52e3f94ac1a8ee027097"",""master"":882},""data"":{""item"":[{""reward_type"":""chara"",""chara_id"":""c00670"",""include_cnt"":10,""remain_cnt"":1},{""reward_type"":""chara"",""chara_id"":""c00090"",""include_cnt"":20,""remain_cnt"":10},{""reward_type"":""chara"",""chara_id"":""c00830"",""include_cnt"":30,""remain_cnt"":10},{""reward_type"":""chara"",""chara_id"":""c00910"",""include_cnt"":2,""remain_cnt"":0},{""reward_type"":""accessory"",""accessory_id"":""r20100201"",""include_cnt"":50,""remain_cnt"":5},{""reward_type"":""accessory"",""accessory_id"":""r30407001"",""include_cnt"":30,""remain_cnt"":1},{""reward_type"":""accessory"",""accessory_id"":""r10240153"",""include_cnt"":20,""remain_cnt"":0},{""reward_type"":""item"",""item_info"":""I:i00103:5"",""include_cnt"":20,""remain_cnt"":0},{""reward_type"":""item"",""item_info"":""I:i20001:1"",""include_cnt"":5,""remain_cnt"":5},{""reward_type"":""item"",""item_info"":""I:i20012:1"",""include_cnt"":5,""remain_cnt"":5},{""reward_type"":""item"",""item_info"":""I:i20043:1"",""include_cnt"":5,""remain_cnt"":5},{""reward_type"":""item"",""item_info"":""I:itm14011:5"",""include_cnt"":15,""remain_cnt"":5},{""reward_type"":""item"",""item_info"":""I:itm14025:1"",""include_cnt"":5,""remain_cnt"":3},{""reward_type"":""copper_coin"",""item_info"":""C:1000"",""include_cnt"":15,""remain_cnt"":7},{""reward_type"":""silver_coin"",""item_info"":""C:5000"",""include_cnt"":5,""remain_cnt"":0}],""rarity"":[{""reward_type"":""accessory_rarity"",""accessory_rarity"":10,""include_cnt"":20,""remain_cnt"":20},{""reward_type"":""accessory_rarity"",""accessory_rarity"":20,""include_cnt"":20,""remain_cnt"":0}],""gacha_control_id"":""b1706""}}";

	// レスポンスデータ　GachaBoxReset
	private const string BoxReset_DummyResponse = @"test";

	// レスポンスデータ　GachaSpin
	private const string GachaSpin_DummyResponse = @"{""status"":""0"",""time"":1499161964568,""app_version"":{""required"":""1.0.0"",""latest"":""1.0.0""},""asset_version"":{""file_list"":""12949093dbe86649edf5778ceeb29fbe6ed66096"",""master"":1657},""data"":{""chara_got"":[],""max_equ_accessory_cnt"":50,""max_skl_accessory_cnt_limit"":200,""max_skl_accessory_cnt"":50,""accessory_got"":[],""chara_story_open"":[],""copper_coin_before"":1685435,""gold_coin_before"":10000,""remain_cnt"":-222,""curr_equ_accessory_cnt"":50,""reward_order"":[""gacha""],""item_got"":[],""copper_coin_after"":1685435,""silver_coin_before"":5028,""curr_skl_accessory_cnt"":50,""gold_coin_after"":10000,""silver_coin_after"":5003,""max_equ_accessory_cnt_limit"":200,""gacha"":[{""reward_type"":""accessory"",""accessory_id"":""r10460110"",""present"":true},{""reward_type"":""accessory"",""accessory_id"":""r30401001"",""present"":true},{""reward_type"":""accessory"",""accessory_id"":""r30409002"",""present"":true},{""reward_type"":""accessory"",""accessory_id"":""r30409002"",""present"":true},{""reward_type"":""accessory"",""accessory_id"":""r10460103"",""present"":true}],""bonus"":[{""reward_type"":""accessory"",""accessory_id"":""r10250144"",""present"":true},{""reward_type"":""accessory"",""accessory_id"":""r10330116"",""present"":true},{""reward_type"":""item"",""item_id"":""itm14021"",""item_type"":""gift"",""cnt"":1,""present"":true},{""reward_type"":""copper_coin"",""copper_coin"":""100"",""present"":false}]}}";

	// レスポンスデータ　GachaHistory
	private const string History_DummyResponse = @"{""status"":""0"",""time"":1460972519046,""app_version"":{""required"":""1.0.0"",""latest"":""1.0.1""},""asset_version"":{""file_list"":""f6a2dd2035008d48247fdc0f7a4c379efa17383b"",""master"":257},""data"":{""gacha_history"":[{""regdt"":1459763608000,""consume_item_info"":""C:10"",""gacha_name"":"""",""gacha_id"":""c0001"",""id"":6,""gacha_group_id"":""a0001"",""prize_list"":[{""prize_item_info"":""A:r00001:1"",""prize_id"":1,""prize_item_name"":""アイテム1"",""seq"":1}]},{""regdt"":1480521476000,""consume_item_info"":""C:0"",""gacha_name"":"""",""gacha_id"":""g0002"",""id"":85,""gacha_group_id"":""b0001"",""prize_list"":[{""prize_item_info"":""A:r00501:1"",""prize_id"":5,""prize_item_name"":""アイテム1"",""seq"":1},{""prize_item_info"":""A:r00058:1"",""prize_id"":8,""prize_item_name"":""アイテム2"",""seq"":2},{""prize_item_info"":""A:r00101:1"",""prize_id"":1,""prize_item_name"":""アイテム3"",""seq"":3}]}]}}";

	// API Proxy
	static public BaseProxy m_GachaList = new BaseProxy();
	/// <summary>
	/// Each endpoint has its own proxy instance, so each m_callback_task_finish flag reports only
	/// on its own call.
	/// </summary>
	static public BaseProxy m_GachaBoxCheck = new BaseProxy();
	static public BaseProxy m_GachaBoxReset = new BaseProxy();
	static public BaseProxy m_GachaSpin = new BaseProxy();
	static public BaseProxy m_GachaHistory = new BaseProxy();

	#region GachaList

	/// <summary>
	/// Sends GachaList with an empty parameter dictionary. On success the parsed list replaces
	/// SVO.m_GachaList, and a_default_consume is passed through to every GachaVO. On error
	/// SVO.m_GachaList keeps its previous value and only the finish flag changes.
	/// </summary>
	public static void GachaList(Dictionary<CurrencyType, int> a_default_consume)
	{
		Dictionary<string, object> gacha = new Dictionary<string, object>();
		m_GachaList.Call(
			"GachaList", gacha, 
			// 成功時
			(response) => {
				if (SVO.IsDummyProxy)
				{
					// The constant holds the whole envelope (status, time, versions, data), so
					// only its data object is kept, because GachaListDeserialize reads
					// gacha_control at the top level.
					response = MiniJSON.Json.Deserialize(List_DummyResponse) as Dictionary<string, object>;
					response = DictionaryUtil.GetDictionary(response, "data"); 
				}
				
				GachaListDeserialize(response, a_default_consume);
				
				// The flag is set after deserializing, so code waiting on it sees SVO.m_GachaList
				// already replaced.
				m_GachaList.m_callback_task_finish = true;
			},
			// エラー時
			(response) => {
				m_GachaList.m_callback_task_finish = true;
			}
		);
	}

	/// <summary>
	/// Rebuilds SVO.m_GachaList from the gacha_control array and skips exhausted normal gachas. For
	/// each group it keeps, it looks up the last update times of its banner, top and detail images
	/// in three local JSON asset lists, which are also stored on SVO.
	/// </summary>
	private static void GachaListDeserialize(Dictionary<string, object> a_response, Dictionary<CurrencyType, int> a_default_consume)
	{
		// ガチャバナーのローカルファイル取得
		SVO.m_GachaBannerDatas = LocalFileManager.LoadFromJson<LocalServerAssetData>("Server_Asset/Json", "GachaBanner");
		SVO.m_GachaTopImageDatas = LocalFileManager.LoadFromJson<LocalServerAssetData>("Server_Asset/Json", "GachaTop");
		SVO.m_GachaDetailImageDatas = LocalFileManager.LoadFromJson<LocalServerAssetData>("Server_Asset/Json", "GachaDetail");

		List<GachaGroupVO> l_GachaList = new List<GachaGroupVO>();
		List<Dictionary<string, object>> l_ResponseList = DictionaryUtil.GetListDictionary(a_response, "gacha_control");
		for (int i = 0; i < l_ResponseList.Count; ++i)
		{
			Dictionary<string, object> l_gacha_group = l_ResponseList[i];

			// The type is read here for both filters below and read again when the VO is built.
			string l_gacha_type = DictionaryUtil.GetString(l_gacha_group, "gacha_type");
			bool l_end_last_step = DictionaryUtil.GetBool(l_gacha_group, "is_end_last_step");
			// Only groups of type normal are filtered here; groups of other types stay even when
			// is_end_last_step is true.
			if (l_gacha_type.Equals("normal") && l_end_last_step) continue; // ラストステップが終わっていたらスキップ

			int l_max_time = DictionaryUtil.GetInt(l_gacha_group, "max_time");
			int l_term_times = DictionaryUtil.GetInt(l_gacha_group, "term_times");
			long l_term_reset_time = DictionaryUtil.GetLong(l_gacha_group, "term_reset_time");

			// A normal group with a positive max_time is dropped once term_times reaches max_time,
			// unless term_reset_time is positive. Example: max_time 30 and term_times 30 give 0,
			// so the group is skipped when term_reset_time is 0; with term_times 9 the difference
			// is 21 and the group stays. A max_time of 0 turns this check off.
			if (l_gacha_type.Equals("normal") && l_max_time > 0 && l_max_time - l_term_times <= 0 && l_term_reset_time <= 0) continue;

			// Each time stays 0 when its local asset list is null or has no entry with this
			// gacha_control_id.
			long l_banner_last_update_time = 0;
			long l_top_last_update_time = 0;
			long l_detail_last_update_time = 0;

			string l_gacha_control_id = DictionaryUtil.GetString(l_gacha_group, "gacha_control_id");
			// Linear search by id; the first match wins, so later entries with the same id are
			// ignored. The top and detail lookups below follow the same rule.
			if (SVO.m_GachaBannerDatas != null)
			{
				for (int j = 0; j < SVO.m_GachaBannerDatas.datas.Length; ++j)
				{
					if (l_gacha_control_id == SVO.m_GachaBannerDatas.datas[j].id)
					{
						// ローカルファイルの最終更新データ取得
						l_banner_last_update_time = SVO.m_GachaBannerDatas.datas[j].lastUpdateTime;
						break;
					}
				}
			}
			if (SVO.m_GachaTopImageDatas != null)
			{
				for (int j = 0; j < SVO.m_GachaTopImageDatas.datas.Length; ++j)
				{
					if (l_gacha_control_id == SVO.m_GachaTopImageDatas.datas[j].id)
					{
						l_top_last_update_time = SVO.m_GachaTopImageDatas.datas[j].lastUpdateTime;
						break;
					}
				}
			}
			if (SVO.m_GachaDetailImageDatas != null)
			{
				for (int j = 0; j < SVO.m_GachaDetailImageDatas.datas.Length; ++j)
				{
					if (l_gacha_control_id == SVO.m_GachaDetailImageDatas.datas[j].id)
					{
						l_detail_last_update_time = SVO.m_GachaDetailImageDatas.datas[j].lastUpdateTime;
						break;
					}
				}
			}

			
			// ガチャグループVOを配列に追加
			GachaGroupVO l_GachaVO = new GachaGroupVO(
				l_gacha_control_id,
				DictionaryUtil.GetString(l_gacha_group, "gacha_type"),
				DictionaryUtil.GetInt(l_gacha_group, "max_time"),
				DictionaryUtil.GetInt(l_gacha_group, "term_times"),
				DictionaryUtil.GetLong(l_gacha_group, "term_reset_time"),
				DictionaryUtil.GetLong(l_gacha_group, "publish_fromdt"),
				DictionaryUtil.GetLong(l_gacha_group, "publish_todt"),
				DictionaryUtil.GetInt(l_gacha_group, "current_step_no"),
				DictionaryUtil.GetLong(l_gacha_group, "current_step_reset_timing"),
				DictionaryUtil.GetInt(l_gacha_group, "current_reset_box_count"),
				DictionaryUtil.GetBool(l_gacha_group, "can_reset_box", false),
				DictionaryUtil.GetString(l_gacha_group, "banner_image_url"),
				DictionaryUtil.GetString(l_gacha_group, "top_image_url"),
				DictionaryUtil.GetString(l_gacha_group, "detail_image_url"),
				DictionaryUtil.GetLong(l_gacha_group, "moddt"),
				l_banner_last_update_time,
				l_top_last_update_time,
				l_detail_last_update_time,
				DictionaryUtil.GetListDictionary(l_gacha_group, "gacha").Map(
					l_gacha=>new GachaVO(
						DictionaryUtil.GetString(l_gacha_group, "gacha_control_id"),
						l_gacha,
						a_default_consume
					)
				).ToList()
							);
			// Each GachaVO is built from one entry of the group's gacha array, together with the
			// group's control id and the shared a_default_consume map. Groups that pass the
			// filters keep the server's order.
			l_GachaList.Add(l_GachaVO);
		}

		// Assigned once after the loop, so the list is replaced as a whole; if an exception is
		// thrown mid-loop, the previous list stays in place.
		SVO.m_GachaList = l_GachaList;
	}

	#endregion

	#region GachaBox

	/// <summary>
	/// Asks for the box contents of one gacha and passes a GachaBoxResponseVO to callback. On error
	/// callback is not called, and only the finish flag shows that the call ended.
	/// </summary>
	public static void GachaBoxCheck(string a_gacha_control_id, Action<GachaBoxResponseVO> callback)
	{
		// 引数格納
		Dictionary<string, object> gacha = new Dictionary<string, object>();
		// 引数１パラメータ
		gacha.Add("gacha_control_id", a_gacha_control_id);

		m_GachaBoxCheck.Call(
			"GachaBoxCheck", gacha,
			//成功時
			(response) =>
			{
				if (SVO.IsDummyProxy)
				{
					response = MiniJSON.Json.Deserialize(BoxCheck_DummyResponse) as Dictionary<string, object>;
					response = DictionaryUtil.GetDictionary(response, "data"); 
				}

				// Item and rarity entries share one parser and one VO type, and the trailing false
				// is the same for every check.
				var l_responseVO = new GachaBoxResponseVO(
					DictionaryUtil.GetString(response, "gacha_control_id"),
					GachaBoxItemListDeserialize(DictionaryUtil.GetListDictionary(response, "item")), 
					GachaBoxItemListDeserialize(DictionaryUtil.GetListDictionary(response, "rarity")),
					false);
				// callback runs before the finish flag is set, so by the time the flag is true the
				// caller already has the VO.
				callback(l_responseVO);
				m_GachaBoxCheck.m_callback_task_finish = true;
			},
			(response) => 
			{
				m_GachaBoxCheck.m_callback_task_finish = true;
			}
		);
	}

	/// <summary>
	/// Sends GachaBoxReset and does not read the response. Callers learn that it finished only from
	/// m_GachaBoxReset.m_callback_task_finish, which is set on both success and error.
	/// </summary>
	public static void GachaBoxReset(string a_gacha_control_id)
	{
		// 引数格納
		Dictionary<string, object> gacha = new Dictionary<string, object>();
		// 引数１パラメータ
		gacha.Add("gacha_control_id", a_gacha_control_id);

		m_GachaBoxReset.Call(
			"GachaBoxReset", gacha,
			//成功時
			(response) =>
			{
				if (SVO.IsDummyProxy)
				{
					response = MiniJSON.Json.Deserialize(BoxReset_DummyResponse) as Dictionary<string, object>; 
				}

				m_GachaBoxReset.m_callback_task_finish = true;
			},
			(response) => 
			{
				m_GachaBoxReset.m_callback_task_finish = true;
			}
		);
	}

	/// <summary>
	/// Converts each box entry into a GachaBoxItemVO in input order. A null list logs an error and
	/// returns an empty list, so this method never returns null.
	/// </summary>
	private static List<GachaBoxItemVO> GachaBoxItemListDeserialize(List<Dictionary<string, object>> a_ResponseList)
	{
		List<GachaBoxItemVO> returnList = new List<GachaBoxItemVO>();

		if (a_ResponseList == null)
		{
			new BaseDebug().LogError("BoxResponseListが空です (GachaProxy)");	// エラー出力
			return returnList;
		}

		foreach (var i in a_ResponseList)
		{
			var l_itemVO = new GachaBoxItemVO(
				DictionaryUtil.GetString(i, "reward_type"),
				DictionaryUtil.GetInt(i, "include_cnt"),
				DictionaryUtil.GetInt(i, "remain_cnt"),
				DictionaryUtil.GetString(i, "chara_id"),
				DictionaryUtil.GetString(i, "accessory_id"),
				DictionaryUtil.GetString(i, "item_info"),
				DictionaryUtil.GetInt(i, "accessory_rarity"));
			returnList.Add(l_itemVO);
		}

		return returnList;
	}

	#endregion

	#region GachaSpin

	/// <summary>
	/// Sends one spin built from a_GachaSpinStruct, applies the rewards to local data, then hands
	/// the parsed result to a_CallBack. On error only the finish flag is set and a_CallBack is not
	/// called.
	/// </summary>
	public static void GachaSpin(GachaSpinStruct a_GachaSpinStruct, Action<GachaResultResponseVO> a_CallBack)
	{
		// 引数格納
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// Keys match the server's parameter names. The struct's item_id is not sent and is used
		// only after the response arrives.
		parameters.Add("gacha_control_id", a_GachaSpinStruct.gacha_control_id);
		parameters.Add("step_no", a_GachaSpinStruct.step_no);
		parameters.Add("times", a_GachaSpinStruct.times);
		parameters.Add("currency", a_GachaSpinStruct.currency);
		parameters.Add("is_one_spin", a_GachaSpinStruct.is_one_spin);
		parameters.Add("is_discount", a_GachaSpinStruct.is_discount);
		parameters.Add("is_fixed", a_GachaSpinStruct.is_fixed);

		var l_uri = "GachaSpin";
			
		m_GachaSpin.Call(
			l_uri, parameters,
			//成功時
			(response) =>
			{
				if (SVO.IsDummyProxy)
				{
					response = MiniJSON.Json.Deserialize(GachaSpin_DummyResponse) as Dictionary<string, object>;
					response = DictionaryUtil.GetDictionary(response, "data"); 
				}

				// The flag is set before the rewards below are applied and before a_CallBack runs,
				// so code waiting on the flag alone cannot assume those steps are done.
				m_GachaSpin.m_callback_task_finish = true;

				// These five calls all read the same response dictionary before it is parsed into
				// the result VO.
				PresentBoxProxy.AccessoryListDeserialize(response, null);
				PresentBoxProxy.CharaListDeserialize(response);
				PresentBoxProxy.ItemListDeserialize(response);
				PresentBoxProxy.CharaStoryListDeserialize(response);
				ItemBoxProxy.SyncUserdataFromReward(response);


				// When the struct carries an item_id, that item's local count is overwritten with
				// cnt_after from the response's item object; if the object is missing, only an
				// error is logged.
				if(!StringExtension.IsNullOrNullStringOrEmpty(a_GachaSpinStruct.item_id))
				{
					var item = DictionaryUtil.GetDictionary(response, "item");
					if (item == null)
					{
						new BaseDebug().LogErrorFormat("レスポンスにitemがありません, gachaId:{0}, itemId:{1}", a_GachaSpinStruct.gacha_control_id, a_GachaSpinStruct.item_id);
					}
					else
					{
						var cnt = DictionaryUtil.GetInt(item , "cnt_after");
						SVO.item_list.GetItemVoFromId(a_GachaSpinStruct.item_id).SetCount(cnt);
					}
				}

				var l_ResponseVO = GachaResultResponseDeserialize(response);

				// キャラが獲得出来た場合
				var l_gotRewardList = l_ResponseVO.gacha;

				// Any CharaRewardVO among the main gacha rewards clears SVO.m_CallCharaProxyList.
				// The loop does not break, so several characters just clear the flag again, and
				// bonus rewards are not checked.
				for (int l_rewardIndex = 0; l_rewardIndex < l_gotRewardList.Count; l_rewardIndex++)
				{
					CharaRewardVO l_charaVO = l_gotRewardList[l_rewardIndex] as CharaRewardVO;

					if(l_charaVO != null)
					{
						SVO.m_CallCharaProxyList = false;
					}
				}
				// a_CallBack runs last, after local data has been updated.
				a_CallBack(l_ResponseVO);
			},
			(response) => 
			{
				m_GachaSpin.m_callback_task_finish = true;
			}
		);
	}

	/// <summary>
	/// Maps the spin response onto GachaResultResponseVO. The gacha and bonus arrays go through the
	/// same DeserializeRewardList call with identical flags, and the currency and accessory counts
	/// are copied as plain fields.
	/// </summary>
	private static GachaResultResponseVO GachaResultResponseDeserialize(Dictionary<string, object> a_response)
	{
		List<Dictionary<string, object>> l_reward = DictionaryUtil.GetListDictionary(a_response, "gacha");	
		List<Dictionary<string, object>> l_bonus = DictionaryUtil.GetListDictionary(a_response, "bonus");

		return new GachaResultResponseVO (
			DictionaryUtil.GetListString(a_response, "reward_order"),
			ItemBoxProxy.DeserializeRewardList(l_reward, false, true, false), 
			ItemBoxProxy.DeserializeRewardList(l_bonus, false, true, false),
			new RewardApplicationResponseVO(a_response),
			DictionaryUtil.GetString(a_response, "currency"),//ガチャの結果に金のコインしか含まれない場合存在しない
			DictionaryUtil.GetInt(a_response, "currency_before"),
			DictionaryUtil.GetInt(a_response, "currency_after"),
			DictionaryUtil.GetInt(a_response, "curr_skl_accessory_cnt"),
			DictionaryUtil.GetInt(a_response, "max_skl_accessory_cnt"),
			DictionaryUtil.GetInt(a_response, "max_skl_accessory_cnt_limit"),
			DictionaryUtil.GetInt(a_response, "curr_equ_accessory_cnt"),
			DictionaryUtil.GetInt(a_response, "max_equ_accessory_cnt"),
			DictionaryUtil.GetInt(a_response, "max_equ_accessory_cnt_limit")
		);
	}

	#endregion

	#region GachaHistory

	/// <summary>
	/// Requests one page of history by pageIndex. callback receives total_count and that page's
	/// parsed entries, and it is not called on error.
	/// </summary>
	public static void GachaHistory(int pageIndex, Action<int, List<GachaHistoryVO>> callback)
	{
		// 引数格納
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("page", pageIndex);

		m_GachaHistory.Call(
			"GachaHistory", parameters, 
			// 成功時のコールバック
			(response) => {
				if (SVO.IsDummyProxy)
				{
					response = MiniJSON.Json.Deserialize(History_DummyResponse) as Dictionary<string, object>;
					response = DictionaryUtil.GetDictionary(response, "data"); 
				}
				
				// 総件数を取得
				int totalCount = DictionaryUtil.GetInt(response, "total_count");
				
				// As in GachaBoxCheck, callback runs before the finish flag is set.
				callback(totalCount, GachaHistoryDeserialize(response));

				m_GachaHistory.m_callback_task_finish = true;
			},
			// 失敗時のコールバック
			(response) => {
				m_GachaHistory.m_callback_task_finish = true;
			}
		);
	}

	/// <summary>
	/// Builds one GachaHistoryVO per gacha_history entry, in server order, and maps each prize_list
	/// entry to a GachaHistoryPrizeVO. step_no is read as an unsigned value.
	/// </summary>
	private static List<GachaHistoryVO> GachaHistoryDeserialize(Dictionary<string, object> a_response)
	{
		List<GachaHistoryVO> l_returnList = new List<GachaHistoryVO>();
		List<Dictionary<string, object>> l_ResponseList = DictionaryUtil.GetListDictionary(a_response, "gacha_history");
		for (int i = 0; i < l_ResponseList.Count; ++i)
		{
			Dictionary<string, object> l_gacha_group = l_ResponseList[i];
			
			GachaHistoryVO l_GachaHistoryVO = new GachaHistoryVO(
				DictionaryUtil.GetLong(l_gacha_group, "regdt"),
				DictionaryUtil.GetString(l_gacha_group, "consume_item_info"),
				DictionaryUtil.GetString(l_gacha_group, "gacha_name"),
				DictionaryUtil.GetString(l_gacha_group, "gacha_id"),
				DictionaryUtil.GetLong(l_gacha_group, "id"),
				DictionaryUtil.GetString(l_gacha_group, "gacha_control_id"),
				DictionaryUtil.GetUInt(l_gacha_group, "step_no"),
				DictionaryUtil.GetString(l_gacha_group, "gacha_weight_id_1"),
				DictionaryUtil.GetString(l_gacha_group, "gacha_weight_id_n"),
				DictionaryUtil.GetInt(l_gacha_group, "gacha_times"),
				DictionaryUtil.GetListDictionary(l_gacha_group, "prize_list").Map(
					l_prizeVO=>new GachaHistoryPrizeVO(l_prizeVO)
				).ToList()	
			);
			l_returnList.Add(l_GachaHistoryVO);
		}

		return l_returnList;
	}

	#endregion

	/// <summary>
	/// 遷移してきた必要のあるHelp表示GachaId一覧を取得
	/// </summary>
	/// <returns>遷移してきた必要のあるHelp表示GachaId一覧</returns>
	public static List<string> LoadViewedHelpGacha(string loadKey)
	{
		// Returns an empty list when the key is missing or holds an empty string. Otherwise it
		// splits on ':' without trimming, so "a:b" gives [a, b] and "a::b" gives an empty id in
		// the middle.
		var ret = new List<string>();
		
		var json = UnityEngine.PlayerPrefs.GetString(loadKey, string.Empty);
		if (string.IsNullOrEmpty(json)) return ret;
		
		var result = json.Split(':');
		for (var i = 0; i < result.Length; i++)
		{
			ret.Add(result[i]);
		}
		
		return ret;
	}

	/// <summary>
	/// 遷移してきた必要のあるHelp表示GachaId一覧を保存
	/// </summary>
	/// <param name="ids">遷移してきた必要のあるHelp表示GachaId一覧</param>
	public static void SaveViewedHelpGachaIds(List<string> ids, string saveKey)
	{
		// Joins ids with ':' and no trailing separator, the format LoadViewedHelpGacha splits on.
		// For example, [p1721, p1722] is stored as "p1721:p1722". An empty list stores an empty
		// string, which loads back as an empty list, and an id that contains ':' comes back as
		// several ids.
		var sb = new StringBuilder();
		
		for (var i = 0; i < ids.Count; i++)
		{
			sb.Append(ids[i]);
			if (i != ids.Count - 1) sb.Append(':');
		}

		new BaseDebug().LogFormat("遷移済みHelp表示必要GachaId {0}", sb);

		UnityEngine.PlayerPrefs.SetString(saveKey, sb.ToString());
		// Save writes PlayerPrefs to disk now rather than when the application quits.
		UnityEngine.PlayerPrefs.Save();
	}
}
