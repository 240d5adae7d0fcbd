/*
 * Fetches where a given drop id can be obtained. DropLocation sends the id in a "DropList" call.
 * On success it turns the response's quest and request lists into a DropLocationVO and hands it to
 * the caller's callback. When SVO.IsDummyProxy is set, the built-in sample JSON replaces the
 * response. Quest entries are deduplicated while request entries are kept as listed. Failure only
 * sets the finish flag and never calls the callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropProxy
{
    public static BaseProxy m_DropLocation = new BaseProxy();

    /// <summary>
    /// This sample is used as the whole response, without the DATA unwrapping that other proxies
    /// apply. Its five identical quest entries collapse to one quest after deduplication, while all
    /// five request entries survive.
    /// </summary>
    const string DropLocation_DummyResponse = "{\"quest\":[{\"chapter_id\":\"a00001\",\"quest_id\":\"q00001\",\"dificality\":1,\"rarity\":1},{\"chapter_id\":\"a00001\",\"quest_id\":\"q00001\",\"dificality\":1,\"rarity\":1},{\"chapter_id\":\"a00001\",\"quest_id\":\"q00001\",\"dificality\":1,\"rarity\":1},{\"chapter_id\":\"a00001\",\"quest_id\":\"q00001\",\"dificality\":1,\"rarity\":1},{\"chapter_id\":\"a00001\",\"quest_id\":\"q00001\",\"dificality\":1,\"rarity\":1}],\"request\":[{\"request_type_id\":\"rt00001\",\"request_id\":\"req00001\"},{\"request_type_id\":\"rt00002\",\"request_id\":\"req00001\"},{\"request_type_id\":\"rt00003\",\"request_id\":\"req00001\"},{\"request_type_id\":\"rt00004\",\"request_id\":\"req00001\"},{\"request_type_id\":\"rt00004\",\"request_id\":\"req00005\"}]}";

    //プロキシコールすると考えたらこっち
    public static void DropLocation(string dropId, System.Action<DropLocationVO> callback)
    {
        Dictionary<string, object> arg = new Dictionary<string, object>();
        arg.Add(Constant.Param.DROP_ID, dropId);

        m_DropLocation.Call("DropList", arg,
                (response) =>
                {
                    if (SVO.IsDummyProxy)
                    {
                        response = MiniJSON.Json.Deserialize(DropLocation_DummyResponse) as Dictionary<string, object>;
                    }
                    // With a null callback the response is not deserialized at all. Otherwise the
                    // callback runs before the finish flag is set.
                    if (callback != null)
                    {
                        callback(DeserializeDropLocationVO(dropId, response));
                    }
                    m_DropLocation.m_callback_task_finish = true;
                },
                (response) =>
                {
                    m_DropLocation.m_callback_task_finish = true;
                }
            );
    }

    private static DropLocationVO DeserializeDropLocationVO(string dropId, Dictionary<string, object> response)
    {
        return new DropLocationVO(dropId, DeserializeDropLocationListToQuestVO(DictionaryUtil.GetListDictionary(response, Constant.Param.QUEST)),
            DeserializeDropLocationListToRequestVO(DictionaryUtil.GetListDictionary(response, Constant.Param.REQUEST)));
    }

    /// <summary>
    /// Builds quest VOs in response order and drops any entry whose chapter_id, quest_id and
    /// dificality match an earlier kept entry. Rarity is not compared, so among duplicates the
    /// first entry's rarity is kept. For example, two entries that differ only in rarity yield one
    /// VO carrying the first entry's rarity.
    /// </summary>
    private static List<DropLocationListToQuestVO> DeserializeDropLocationListToQuestVO(List<Dictionary<string, object>> questList)
    {
        List<DropLocationListToQuestVO> dropLocationListToQuestVO = new List<DropLocationListToQuestVO>();
        for (int i = 0; i < questList.Count; i++)
        {
            DropLocationListToQuestVO questTarget = new DropLocationListToQuestVO(DictionaryUtil.GetString(questList[i], Constant.Param.CHAPTER_ID), DictionaryUtil.GetString(questList[i], Constant.Param.QUEST_ID),
                DictionaryUtil.GetInt(questList[i], Constant.Param.DIFICALITY),
                DictionaryUtil.GetInt(questList[i], Constant.Param.RARITY));

            bool isSameTarget = false;
            for (int j = 0; j < dropLocationListToQuestVO.Count; j++)
            {
                if (questTarget.chapter_id == dropLocationListToQuestVO[j].chapter_id &&
                    questTarget.quest_id == dropLocationListToQuestVO[j].quest_id &&
                    questTarget.dificality == dropLocationListToQuestVO[j].dificality)
                {
                    isSameTarget = true;
                    break;
                }
            }
            if (!isSameTarget)
            {
                dropLocationListToQuestVO.Add(questTarget);
            }
        }

        return dropLocationListToQuestVO;
    }

    /// <summary>
    /// Maps each request entry one-to-one in order with no deduplication, so repeated
    /// request_type_id and request_id pairs stay in the result.
    /// </summary>
    private static List<DropLocationListToRequestVO> DeserializeDropLocationListToRequestVO(List<Dictionary<string, object>> requestList)
    {
        List<DropLocationListToRequestVO> dropLocationListToRequestVO = new List<DropLocationListToRequestVO>();
        for (int i = 0; i < requestList.Count; i++)
        {
            DropLocationListToRequestVO requestTarget = new DropLocationListToRequestVO(DictionaryUtil.GetString(requestList[i], Constant.Param.REQUEST_TYPE_ID), DictionaryUtil.GetString(requestList[i], Constant.Param.REQUEST_ID));
            dropLocationListToRequestVO.Add(requestTarget);
        }

        return dropLocationListToRequestVO;
    }
}
