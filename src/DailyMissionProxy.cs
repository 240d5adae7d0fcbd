/*
 * Runs three daily-mission server calls (list, receive one reward, receive all rewards), each
 * through its own static BaseProxy that is exposed by a read-only property. Every success handler
 * first swaps in a parsed constant when SVO.IsDummyProxy is set. It then writes into shared SVO
 * state (dailyMission_list, dailyMission_reward, user_data.present_cnt), sets its proxy's
 * m_callback_task_finish and finally calls the optional caller callback. Every failure handler
 * only sets the finish flag and calls the optional error callback. GetAccessoryCnt is shared by
 * the list parser and the single-receive parser to turn duplicate accessory rewards into one
 * counted reward.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyMissionProxy
{
    /// <summary>
    /// The finish flag on this proxy is set on both the success and the failure path, so anything
    /// reading it through DailyMissionListProxy sees completion either way.
    /// </summary>
    private static BaseProxy m_DailyMissionListProxy = new BaseProxy();
    public static BaseProxy DailyMissionListProxy { get { return m_DailyMissionListProxy; } }

    const string List_DummyResponse = "test";
    public static void DailyMissionListCall(System.Action callback=null,System.Action error_callbak=null)
    {
        Dictionary<string, object> arg = new Dictionary<string, object>();

        m_DailyMissionListProxy.Call("DailyMissionList", arg,
                (response) =>
                {
                    // In dummy mode the server response is discarded and replaced by the DATA
                    // entry of the parsed constant, so deserialization runs on local data.
                    if (SVO.IsDummyProxy)
                    {
                        response = MiniJSON.Json.Deserialize(List_DummyResponse) as Dictionary<string, object>;
                        response = DictionaryUtil.GetDictionary(response, (Constant.Param.DATA));
                    }
                    // Deserialization runs before the finish flag is set, so SVO.dailyMission_list
                    // is already refreshed by the time the flag is true and the caller's callback
                    // runs.
                    DeserializeDailyMissionList(response);
                    m_DailyMissionListProxy.m_callback_task_finish = true;
                    if (callback != null)
                    {
                        callback();
                    }
                },  
                (response) => 
                {
                    m_DailyMissionListProxy.m_callback_task_finish = true;
                    if (error_callbak != null)
                    {
                        error_callbak();
                    }
                }
            );
    }

    /// <summary>
    /// Looks up the last update time of the "mission_daily" entry in the locally stored
    /// MissionBanner asset list and keeps it as last_moddt next to the server's moddt. It then
    /// copies the response's header fields and missions into SVO.dailyMission_list. last_moddt
    /// stays 0 when the local file loads as null or has no such entry.
    /// </summary>
    private static void DeserializeDailyMissionList(Dictionary<string, object> iResponse)
    {
        SVO.m_MissionBannerImageDatas = LocalFileManager.LoadFromJson<LocalServerAssetData>("Server_Asset/Json", "MissionBanner");
        long l_LastModified = 0;
        if (SVO.m_MissionBannerImageDatas != null)
        {
            // This is a linear search, so the first entry with id "mission_daily" wins and any
            // later duplicates are ignored.
            for (int i = 0; i < SVO.m_MissionBannerImageDatas.datas.Length; i++)
            {
                if (SVO.m_MissionBannerImageDatas.datas[i].id.Equals("mission_daily"))
                {
                    l_LastModified = SVO.m_MissionBannerImageDatas.datas[i].lastUpdateTime;
                    break;
                }
            }
        }

        SVO.dailyMission_list.to_time = DictionaryUtil.GetLong(iResponse, Constant.Param.TO_TIME);
        SVO.dailyMission_list.banner_image_url=DictionaryUtil.GetString(iResponse, Constant.Param.BANNER_IMAGE_URL);
        SVO.dailyMission_list.moddt = DictionaryUtil.GetLong(iResponse, "moddt");
        SVO.dailyMission_list.last_moddt = l_LastModified;

        List<Dictionary<string, object>> missionList = DictionaryUtil.GetListDictionary(iResponse, Constant.Param.DAILY_MISSION);
        // A missing mission array empties mission_list so the next successful call can refill it.
        if (missionList == null)
        {
            SVO.dailyMission_list.mission_list.Clear();
            return;
        }
        // The list is cleared before refilling so it holds exactly the response's missions.
        // Entries for which DeserializeDailyMission returns null (a null entry or no rewards) are
        // still added, as null elements.
        SVO.dailyMission_list.mission_list.Clear();
        for (int i = 0; i < missionList.Count; i++)
        {
            DailyMissionVO target = DeserializeDailyMission(missionList[i]);
            SVO.dailyMission_list.mission_list.Add(target);
        }
    }

    /// <summary>
    /// Builds one DailyMissionVO, or returns null when the entry is null or has no rewards. Only
    /// the first reward becomes a reward object, with the count from GetAccessoryCnt. For example,
    /// the rewards [accessory A, accessory A, item] produce accessory A with count 2.
    /// </summary>
    private static DailyMissionVO DeserializeDailyMission(Dictionary<string, object> iResponse)
    {
        if (iResponse == null)
        {
            return null;
        }
        // An empty reward list is treated the same as a missing one.
        List<Dictionary<string, object>> rewardList = DictionaryUtil.GetListDictionary(iResponse, Constant.Param.DAILY_MISSION_REWARD);
        if (rewardList == null || rewardList.Count == 0)
        {
            return null;
        }
        int cnt = GetAccessoryCnt(rewardList);

        return new DailyMissionVO(DictionaryUtil.GetString(iResponse, Constant.Param.DAILY_MISSION_ID),
            DictionaryUtil.GetString(iResponse, Constant.Param.DAILY_MISSION_TYPE),
            DictionaryUtil.GetInt(iResponse, Constant.Param.TARGET_TIMES),
            DictionaryUtil.GetInt(iResponse, Constant.Param.CLEAR_TIMES),
            DictionaryUtil.GetLong(iResponse, Constant.Param.RECEIVE_TIME),
            DictionaryUtil.GetListString(iResponse, Constant.Param.REWARD_ORDER),
            ItemBoxProxy.DeserializeReward(rewardList[0], cnt)
            );
    }

    private static BaseProxy m_DailyMissionReceiveProxy = new BaseProxy();
    public static BaseProxy DailyMissionReceiveProxy { get { return m_DailyMissionReceiveProxy; } }
    const string Receive_DummyResponse = "test";
    /// <summary>
    /// Sends a single mission id under DAILY_MISSION_ID. On success the finish flag is set first.
    /// User data is then synced from the reward through ItemBoxProxy, the reward is stored in SVO,
    /// and the callback runs last.
    /// </summary>
    public static void DailyMissionReceiveRewardCall(string _dailyMissionID, System.Action callback = null, System.Action error_callbak = null)
    {
        Dictionary<string, object> arg = new Dictionary<string, object>();
        arg.Add(Constant.Param.DAILY_MISSION_ID, _dailyMissionID);

        m_DailyMissionReceiveProxy.Call("DailyMissionReceive", arg,
                (response) =>
                {
                    if (SVO.IsDummyProxy)
                    {
                        response = MiniJSON.Json.Deserialize(Receive_DummyResponse) as Dictionary<string, object>;
                        response = DictionaryUtil.GetDictionary(response, (Constant.Param.DATA));
                    }
                    m_DailyMissionReceiveProxy.m_callback_task_finish = true;
                    ItemBoxProxy.SyncUserdataFromReward(response);
                    DailyMissionReceiveDeserialize(response);
                    if (callback != null)
                    {
                        callback();
                    }
                },
                (response) =>
                {
                    m_DailyMissionReceiveProxy.m_callback_task_finish = true;
                    if (error_callbak != null)
                    {
                        error_callbak();
                    }
                }
            );
    }
    /// <summary>
    /// Replaces SVO.dailyMission_reward with the received reward, or with null when the response
    /// has no reward list. present_cnt is raised by the number of reward entries, not by
    /// GetAccessoryCnt's result, so two identical accessories add 2.
    /// </summary>
    private static void DailyMissionReceiveDeserialize(Dictionary<string, object> iResponse)
    {
        List<Dictionary<string, object>> l_DailyMissionRewardList = DictionaryUtil.GetListDictionary(iResponse, Constant.Param.DAILY_MISSION_REWARD);
        if (l_DailyMissionRewardList == null)
        {
            SVO.dailyMission_reward = null;
            return;
        }

        int cnt = GetAccessoryCnt(l_DailyMissionRewardList);
        SVO.user_data.present_cnt += l_DailyMissionRewardList.Count;

        SVO.dailyMission_reward = new DailyMissionRewardVO(
            DictionaryUtil.GetListString(iResponse, Constant.Param.REWARD_ORDER),
            ItemBoxProxy.DeserializeReward(l_DailyMissionRewardList[0], cnt),
            l_DailyMissionRewardList
            );
    }

    /// <summary>
    /// Counts the rewards that share the first reward's accessory id, including the first reward
    /// itself. The count starts at 1, so it stays 1 when the first reward is not an accessory.
    /// Later entries are matched on accessory id alone, without checking their type. For example,
    /// [accessory X, accessory X, accessory Y] gives 2. The list must hold at least one entry,
    /// because index 0 is read unconditionally.
    /// </summary>
    private static int GetAccessoryCnt(List<Dictionary<string, object>> aRewardList)
    {
        int l_Cnt = 1;
        if (DictionaryUtil.GetString(aRewardList[0], Constant.Param.REWARD_TYPE).Equals(Constant.Key.ACCESSORY))
        {
            string l_AccessoryID = DictionaryUtil.GetString(aRewardList[0], Constant.Param.ACCESSORY_ID);
            if (aRewardList.Count > 1)
            {
                for (int i = 1; i < aRewardList.Count; i++)
                {
                    if (DictionaryUtil.GetString(aRewardList[i], Constant.Param.ACCESSORY_ID).Equals(l_AccessoryID))
                    {
                        l_Cnt++;
                    }
                }
            }
        }
        return l_Cnt;
    }

    private static BaseProxy m_DailyMissionReceiveAllProxy = new BaseProxy();
    public static BaseProxy DailyMissionReceiveAllProxy { get { return m_DailyMissionReceiveAllProxy; } }
    const string ReceiveAll_DummyResponse = "test";
    /// <summary>
    /// Sends the whole id list under DAILY_MISSION_IDS and follows the same success order as the
    /// single receive: finish flag, user-data sync, deserialization, then the callback.
    /// </summary>
    public static void DailyMissionReceiveAllRewardCall(List<string> _dailyMissionIDList, System.Action callback = null, System.Action error_callbak = null)
    {
        Dictionary<string, object> arg = new Dictionary<string, object>();
        arg.Add(Constant.Param.DAILY_MISSION_IDS, _dailyMissionIDList);

        m_DailyMissionReceiveAllProxy.Call("DailyMissionReceiveAll", arg,
                (response) =>
                {
                    if (SVO.IsDummyProxy)
                    {
                        response = MiniJSON.Json.Deserialize(ReceiveAll_DummyResponse) as Dictionary<string, object>;
                        response = DictionaryUtil.GetDictionary(response, (Constant.Param.DATA));
                    }
                    m_DailyMissionReceiveAllProxy.m_callback_task_finish = true;
                    ItemBoxProxy.SyncUserdataFromReward(response);
                    DailyMissionReceiveAllDeserialize(response);
                    if (callback != null)
                    {
                        callback();
                    }
                },
                (response) =>
                {
                    m_DailyMissionReceiveAllProxy.m_callback_task_finish = true;
                    if (error_callbak != null)
                    {
                        error_callbak();
                    }
                }
            );
    }

    //受け取りし終えてから見れるようにするのでレスポンス内容に「本来の報酬情報」は入っていない。
    private static void DailyMissionReceiveAllDeserialize(Dictionary<string, object> iResponse)
    {
        // Unlike the single receive, a non-null reward list leaves SVO.dailyMission_reward
        // unchanged, and only a missing list clears it. The list length is logged and added to
        // present_cnt.
        List<Dictionary<string, object>> l_DailyMissionRewardList= DictionaryUtil.GetListDictionary(iResponse, Constant.Param.DAILY_MISSION_REWARD);
        if (l_DailyMissionRewardList == null)
        {
            SVO.dailyMission_reward = null;
            return;
        }

        int presentCnt = l_DailyMissionRewardList.Count;
        new BaseDebug().LogFormat("受け取り個数チェック {0}", presentCnt);
        SVO.user_data.present_cnt += l_DailyMissionRewardList.Count;
    }
}
