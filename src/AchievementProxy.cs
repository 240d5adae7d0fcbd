/*
 * Wraps four achievement server calls: the normal or gpgs list, the event list, a single receive
 * and a receive-all. Each runs on its own static BaseProxy, and the results go into shared SVO
 * fields. Every *Call method builds a parameter dictionary and passes a success lambda and an
 * error lambda to BaseProxy.Call. Each lambda raises that proxy's m_callback_task_finish, either
 * before or after deserializing, and then runs the caller's optional Action. A BaseProxy ignores a
 * second Call while one is pending, so a repeated request to the same endpoint is dropped until
 * the first one answers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Proxyクラス
/// </summary>
public class AchievementProxy {
#region DummyResponse
	/// <summary>
	/// These are parsed with MiniJSON only when SVO.IsDummyProxy is set. The matching *Call method
	/// then takes the "data" object from the result, so any replacement string needs that top-level
	/// key.
	/// </summary>
	const string List_DummyResponse = "test";
	const string EventList_DummyResponse = "test";
	const string Receive_DummyResponse = "test";
	const string ReceiveAll_DummyResponse = "test";
#endregion
	#region 実績一覧
	/// <summary>
	/// Exposes the list proxy so callers can read its status code or m_callback_task_finish after
	/// AchievementListCall.
	/// </summary>
	public static BaseProxy AchievementListProxy{
		get { return m_AchievementListProxy; }
	}
	/// <summary>
	/// _isGpgs is sent to the server as "gpgs" and is also used on return to choose the
	/// deserializer, and so which SVO list gets filled. The finish flag is raised only after
	/// deserialization. The error lambda ignores the server response and just raises the flag
	/// before calling error_callbak.
	/// </summary>
	public static void AchievementListCall(bool _isGpgs=false ,Action callback = null, Action error_callbak = null){
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("gpgs",_isGpgs);
		m_AchievementListProxy.Call("AchievementList", param, response=>{
			if (SVO.IsDummyProxy){
					// The "data" object of the parsed constant replaces the data that came from
					// the server.
					response = MiniJSON.Json.Deserialize(List_DummyResponse) as Dictionary<string, object>;
					response = DictionaryUtil.GetDictionary(response, "data");
			}
			if(_isGpgs == false){
				DeserializeAchievementList(response);
			}else{
				DeserializeGpgsAchievementList(response);
			}
			m_AchievementListProxy.m_callback_task_finish = true;
			if (callback != null){
				callback();
			}
		},response=>{
			m_AchievementListProxy.m_callback_task_finish = true;
			if (error_callbak != null){
				error_callbak();
			}
			return;
		});
	}
	
	/// <summary>
	/// 実績一覧マスター更新
	/// </summary>
	/// <param name="iResponse">I response.</param>
	private static void DeserializeAchievementList( Dictionary<string, object> iResponse )
	{
		// The local MissionBanner JSON is reloaded on every list refresh into
		// SVO.m_MissionBannerImageDatas. DeserializeEventAchievementList reloads it the same way.
		SVO.m_MissionBannerImageDatas = LocalFileManager.LoadFromJson<LocalServerAssetData>( "Server_Asset/Json" , "MissionBanner" );
		// Stays 0 when the local file is missing or has no "mission_achievement" entry. Otherwise
		// it takes the lastUpdateTime of the first matching entry.
		long lastUpdateTime = 0;
		if (SVO.m_MissionBannerImageDatas != null){
			for (int i = 0; i < SVO.m_MissionBannerImageDatas.datas.Length; ++i)
			{
				if( SVO.m_MissionBannerImageDatas.datas[i].id.Equals( "mission_achievement" ) )
				{
					lastUpdateTime = SVO.m_MissionBannerImageDatas.datas[i].lastUpdateTime;
					break;
				}
			}
		}
		// The server's moddt and the locally stored lastUpdateTime are kept side by side on
		// SVO.achievement_list as moddt and last_moddt.
		SVO.achievement_list.banner_image_url = DictionaryUtil.GetString( iResponse , "banner_image_url");
		SVO.achievement_list.moddt = DictionaryUtil.GetLong(iResponse, "moddt");
		SVO.achievement_list.last_moddt = lastUpdateTime;

		// A missing "achievements" key empties the list rather than setting it to null.
		var achievements = DictionaryUtil.GetListDictionary(iResponse, "achievements");
		if(achievements == null)
		{
			SVO.achievement_list.list.Clear();
			return;
		}
		// Rebuilds the list from scratch, one AchievementVO per server entry, in server order.
		SVO.achievement_list.list.Clear();
		for(int i=0;i<achievements.Count;i++){
			AchievementVO vo = new AchievementVO(achievements[i]);
			SVO.achievement_list.list.Add(vo);
		}
	}

	/// <summary>
	/// gpgs用実績一覧マスター更新
	/// </summary>
	/// <param name="iResponse">I response.</param>
	private static void DeserializeGpgsAchievementList( Dictionary<string, object> iResponse ){
		// Same empty-on-missing rule as the normal list, applied to the gpgs list.
		var achievements = DictionaryUtil.GetListDictionary(iResponse, "achievements");
		if(achievements == null)
		{
			SVO.gpgs_achievement_list.list.Clear();
			return;
		}
		// Unlike the normal list, no banner data is read here. Only the list itself is replaced;
		// other fields of SVO.gpgs_achievement_list keep their values.
		SVO.gpgs_achievement_list.list.Clear();
		for(int i=0;i<achievements.Count;i++){
			AchievementVO vo = new AchievementVO(achievements[i]);
			SVO.gpgs_achievement_list.list.Add(vo);
		}
	}
	#endregion
	#region イベント実績一覧
	public static BaseProxy EventAchievementListProxy{
		get { return m_EventAchievementListProxy; }
	}
	/// <summary>
	/// Sends an empty parameter set. The answer is handled like AchievementListCall:
	/// DeserializeEventAchievementList fills SVO.event_achievement_list before the finish flag is
	/// raised.
	/// </summary>
	public static void EventAchievementListCall(Action callback = null, Action error_callbak = null){
		Dictionary<string, object> param = new Dictionary<string, object>();
		m_EventAchievementListProxy.Call("EventAchievementList", param, response=>{
			if (SVO.IsDummyProxy){
					response = MiniJSON.Json.Deserialize(EventList_DummyResponse) as Dictionary<string, object>;
					response = DictionaryUtil.GetDictionary(response, "data");
			}

			DeserializeEventAchievementList(response);
			m_EventAchievementListProxy.m_callback_task_finish = true;
			if (callback != null){
				callback();
			}
		},response=>{
			m_EventAchievementListProxy.m_callback_task_finish = true;
			if (error_callbak != null){
				error_callbak();
			}
			return;
		});
	}
	
	/// <summary>
	/// イベント実績一覧マスター更新
	/// </summary>
	/// <param name="iResponse">I response.</param>
	private static void DeserializeEventAchievementList( Dictionary<string, object> iResponse )
	{
		// Loaded before the null check, so the banner data is refreshed even when the response has
		// no event list.
		SVO.m_MissionBannerImageDatas = LocalFileManager.LoadFromJson<LocalServerAssetData>( "Server_Asset/Json" , "MissionBanner" );

		var event_achievement_list = DictionaryUtil.GetListDictionary(iResponse, "event_achievement_list");
		// A missing list returns early and leaves the previous SVO.event_achievement_list
		// untouched, unlike the normal achievement list which is emptied.
		if(event_achievement_list == null)
		{
			return;
		}
		// Each server entry becomes one AchievementListVO holding its ids, display end, banner
		// URL, moddt and its own AchievementVO list.
		SVO.event_achievement_list.Clear();
		for(int i=0;i<event_achievement_list.Count;i++){
			AchievementListVO achievement = new AchievementListVO();
			achievement.event_achievement_control_id = DictionaryUtil.GetString( event_achievement_list[i] , "event_achievement_control_id");
			achievement.event_id = DictionaryUtil.GetString( event_achievement_list[i] , "event_id");
			achievement.disp_end = DictionaryUtil.GetLong( event_achievement_list[i] , "disp_end");
			// Matched per entry by event_achievement_control_id against the MissionBanner ids. For
			// example, an entry whose control id equals a banner id with lastUpdateTime 500 gets
			// last_moddt 500; an entry with no match gets 0.
			long lastUpdateTime = 0;
			if(SVO.m_MissionBannerImageDatas != null){
				for( int j = 0; j < SVO.m_MissionBannerImageDatas.datas.Length; ++j )
				{
					if( SVO.m_MissionBannerImageDatas.datas[j].id.Equals( achievement.event_achievement_control_id ) )
					{
						lastUpdateTime = SVO.m_MissionBannerImageDatas.datas[j].lastUpdateTime;
						break;
					}
				}
			}
			achievement.banner_image_url = DictionaryUtil.GetString( event_achievement_list[i] , "banner_image_url");
			achievement.moddt = DictionaryUtil.GetLong(event_achievement_list[i] , "moddt");
			achievement.last_moddt = lastUpdateTime;
			var achievements = DictionaryUtil.GetListDictionary(event_achievement_list[i], "achievements");
			for(int j=0;j<achievements.Count;j++){
				AchievementVO vo = new AchievementVO(achievements[j]);
				achievement.list.Add(vo);
			}
			SVO.event_achievement_list.Add(achievement);
		}
	}
	#endregion
	#region 受け取り
	public static BaseProxy AchievementReceiveProxy{
		get { return m_AchievementReceiveProxy; }
	}
	/// <summary>
	/// Here the finish flag is raised before the reward is handled, the reverse of the list calls.
	/// ItemBoxProxy.SyncUserdataFromReward then runs on the response before
	/// AchievementReceiveDeserialize reads the same response.
	/// </summary>
	public static void AchievementReceiveRewardCall(string _achievementID,Action callback = null, Action error_callbak = null){
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add ("achievement_id", _achievementID);
		m_AchievementReceiveProxy.Call("AchievementReceive", param, response=>{
			if (SVO.IsDummyProxy){
					response = MiniJSON.Json.Deserialize(Receive_DummyResponse) as Dictionary<string, object>;
					response = DictionaryUtil.GetDictionary(response, "data");
			}
			m_AchievementReceiveProxy.m_callback_task_finish = true;
			ItemBoxProxy.SyncUserdataFromReward(response);
			AchievementReceiveDeserialize(response);
			if (callback != null){
				callback();
			}
		},response=>{
			m_AchievementReceiveProxy.m_callback_task_finish = true;
			if (error_callbak != null){
				error_callbak();
			}
			return;
		});
	}
	
	/// <summary>
	/// 受け取りデシリアライズ
	/// </summary>
	/// <param name="iResponse">I response.</param>
	private static void AchievementReceiveDeserialize( Dictionary<string, object> iResponse )
	{
		// A missing "incentive" list sets SVO.achievement_reward to null and leaves present_cnt
		// unchanged.
		var incentive = DictionaryUtil.GetListDictionary(iResponse, "incentive");
		if(incentive == null)
		{
			SVO.achievement_reward = null;
			return;
		}
		// Counts how many incentives share the accessory_id of the first entry, stopping at once
		// if the first entry has none. Example: ids "a", "", "a", "b" count 1 at index 0, skip
		// index 1, reach 2 at index 2 and ignore "b", so sameAccessoryCnt is 2. If index 0 is
		// empty the count stays 0.
		string firstAccessoryId = string.Empty;
		int sameAccessoryCnt = 0;
		for(int i=0; i< incentive.Count; i++) {
			string incentiveAccessoryId = DictionaryUtil.GetString( incentive[i], "accessory_id" );
			if( incentiveAccessoryId.IsNullOrNullStringOrEmpty() && i== 0)
			{
				break;
			}
			else if( incentiveAccessoryId.IsNullOrNullStringOrEmpty() )
			{
				continue;
			}

			if( sameAccessoryCnt == 0 )
			{
				sameAccessoryCnt++;
				firstAccessoryId = incentiveAccessoryId;
			}
			else if( incentiveAccessoryId == firstAccessoryId )
			{
				sameAccessoryCnt++;
			}
		}
		// present_cnt grows by every incentive entry, including those without an accessory_id. The
		// reward VO is built from the "reward_order" strings, the first incentive deserialized
		// with the accessory count, and the full incentive list.
		SVO.user_data.present_cnt += incentive.Count;
		SVO.achievement_reward = new AchievementRewardVO(	DictionaryUtil.GetListString(iResponse, "reward_order"), ItemBoxProxy.DeserializeReward(incentive[0], sameAccessoryCnt), incentive);
	}
	#endregion
	#region 一括受け取り
	public static BaseProxy AchievementReceiveAllProxy{
		get { return m_AchievementReceiveAllProxy; }
	}
	/// <summary>
	/// Sends the whole id list as one "achievement_ids" value. The answer is handled like
	/// AchievementReceiveRewardCall, including raising the finish flag before syncing user data.
	/// </summary>
	public static void AchievementReceiveAllRewardCall(List<string> _achievementIDList,Action callback = null, Action error_callbak = null){
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add ("achievement_ids", _achievementIDList);
		m_AchievementReceiveAllProxy.Call("AchievementReceiveAll", param, response=>{
			if (SVO.IsDummyProxy){
					response = MiniJSON.Json.Deserialize(ReceiveAll_DummyResponse) as Dictionary<string, object>;
					response = DictionaryUtil.GetDictionary(response, "data");
			}
			m_AchievementReceiveAllProxy.m_callback_task_finish = true;
			ItemBoxProxy.SyncUserdataFromReward(response);
			AchievementReceiveAllDeserialize(response);
			if (callback != null){
				callback();
			}
		},response=>{
			m_AchievementReceiveAllProxy.m_callback_task_finish = true;
			if (error_callbak != null){
				error_callbak();
			}
			return;
		});
	}
	
	/// <summary>
	/// 一括受け取りデシリアライズ
	/// </summary>
	/// <param name="iResponse">I response.</param>
	private static void AchievementReceiveAllDeserialize( Dictionary<string, object> iResponse )
	{
		// A missing list still sets the reward to null. Unlike the single receive, a present list
		// builds no new SVO.achievement_reward; only present_cnt is increased and the count is
		// logged.
		var incentive = DictionaryUtil.GetListDictionary(iResponse, "incentive");
		if(incentive == null)
		{
			SVO.achievement_reward = null;
			return;
		}
		
		int cnt = incentive.Count;
		new BaseDebug().LogFormat("受け取り個数チェック {0}", new object[] { cnt } );
		SVO.user_data.present_cnt += incentive.Count;
	}
	#endregion

	/// <summary>
	/// One BaseProxy per endpoint, so different endpoints can be in flight at once while each
	/// serves one request at a time. The public properties above return these same instances.
	/// </summary>
	private static BaseProxy m_AchievementListProxy = new BaseProxy();
	private static BaseProxy m_EventAchievementListProxy = new BaseProxy();
	private static BaseProxy m_AchievementReceiveProxy = new BaseProxy();
	private static BaseProxy m_AchievementReceiveAllProxy = new BaseProxy();
}
