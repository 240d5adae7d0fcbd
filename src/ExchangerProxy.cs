/*
 * Backs the exchange shop. mfLoadAsync loads the exchange master into a static field and raises a
 * load flag, and Get_exchange_mast_VO searches that master by id. List fetches the goods list into
 * SVO.m_ExchangerList. Execute sends an exchange id and amount, then overwrites local item counts
 * and rebuilds SVO.m_ExchangeRewardList in the response's reward order. Execute also passes the
 * response to the PresentBoxProxy list deserializers and clears SVO.m_CallCharaProxyList when a
 * character is received. A list of "new" item ids is persisted in PlayerPrefs as one
 * semicolon-joined string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class ExchangerProxy
{
    const string List_DummyResponse = "test";
    const string Execute_DummyResponse = "";

    public static exchange_mast_VOs m_exchange_mast_VOs = null;
    /// <summary>
    /// Becomes true only inside the load callback and is never reset, so a repeated mfLoadAsync
    /// keeps reporting finished while the new load runs.
    /// </summary>
    static bool m_tIsLoadFinish = false;
    public static BaseProxy m_ExchangerList = new BaseProxy();
    public static BaseProxy m_ExchangerExecute = new BaseProxy();

    //ロード開始
    public static void mfLoadAsync()
    {
        // When the asset named "exchange_mast_VOs" arrives, the callback stores it and marks
        // loading finished, in that order.
        ResourceUtil.LoadExcelMasterAny(
            "exchange_mast_VOs",
             (exchange_mast_VOs aValue) =>
             {
                 m_exchange_mast_VOs = aValue;
                 m_tIsLoadFinish = true;
             }
        );
    }

    //ロード終わっているかチェック
    public static bool mfIsLoadFinish()
    {
        return m_tIsLoadFinish;
    }

    public static void Make()
    {
        if (m_exchange_mast_VOs == null)
        {
        }
    }

    //交換所番リスト取得API
    public static void List()
    {
        Dictionary<string, object> arg = new Dictionary<string, object>();

        m_ExchangerList.Call("ExchangerList", arg,
                (response) =>
                {
                    if (SVO.IsDummyProxy)
                    {
                        response = MiniJSON.Json.Deserialize(List_DummyResponse) as Dictionary<string, object>;
                        response = DictionaryUtil.GetDictionary(response, (Constant.Param.DATA));
                    }

                     // A null response stores a null list rather than an empty one.
                     SVO.m_ExchangerList = Deserialize(response);

                    m_ExchangerList.m_callback_task_finish = true;
                },
                (response) =>
                {
                    m_ExchangerList.m_callback_task_finish = true;
                }
            );
    }

    //交換所番リスト交換API
    public static void Execute(string a_ExchangerID, int a_Num)
    {
        // a_Num is sent under NUM alongside the exchange id.
        Dictionary<string, object> arg = new Dictionary<string, object>();
        arg.Add(Constant.Param.EXCHANGE_ID, a_ExchangerID);
        arg.Add(Constant.Param.NUM, a_Num);

        m_ExchangerExecute.Call("ExchangerExecute", arg,
                (response) =>
                {
                    if (SVO.IsDummyProxy)
                    {
                        response = MiniJSON.Json.Deserialize(Execute_DummyResponse) as Dictionary<string, object>;
                        response = DictionaryUtil.GetDictionary(response, (Constant.Param.ITEM));

                    }
                    // For each returned item, the local count is overwritten with the server's
                    // cnt_after instead of being adjusted, and items unknown to SVO.item_list are
                    // skipped. For example, a local count of 5 with cnt_after 3 becomes 3.
                    List<Dictionary<string, object>> exchangelist = DictionaryUtil.GetListDictionary(response, Constant.Param.ITEM);

                    for (int i = 0; i < exchangelist.Count; i++)
                    {
                        string l_ItemID = DictionaryUtil.GetString(exchangelist[i], Constant.Param.ITEM_ID);
                        int l_cntAfter = DictionaryUtil.GetInt(exchangelist[i], Constant.Param.CNT_AFTER);

                        ItemVO l_vo = SVO.item_list.GetItemVoFromId(l_ItemID);
                        if (l_vo != null)
                        {
                            l_vo.cnt = l_cntAfter;
                        }
                    }

                    // Each name in reward_order is the key of another reward list in the response.
                    // Those lists are appended in that order, so order [A, B] puts every reward
                    // from list A before any from list B.
                    SVO.m_ExchangeRewardList.Clear();
                    var order = DictionaryUtil.GetListString(response, "reward_order");
                    for (int i = 0; i < order.Count; ++i)
                    {
                        var list = DictionaryUtil.GetListDictionary(response, order[i]);
                        var reward_list = ItemBoxProxy.DeserializeRewardList(list, false, true, false);
                        for (int j = 0; j < reward_list.Count; ++j)
                        {
                            SVO.m_ExchangeRewardList.Add(reward_list[j]);
                        }
                    }
                    PresentBoxProxy.AccessoryListDeserialize(response, null);
                    PresentBoxProxy.CharaListDeserialize(response);
                    PresentBoxProxy.ItemListDeserialize(response);
                    PresentBoxProxy.CharaStoryListDeserialize(response);

                    // Scans the exchange rewards and, at the first CharaRewardVO, sets
                    // m_CallCharaProxyList to false and stops. When no character reward is found,
                    // the flag is left as it was.
                    var exchangeList = DictionaryUtil.GetListDictionary(response, Constant.Param.EXCHANGE);
                    var exchangeRewardList = ItemBoxProxy.DeserializeRewardList(exchangeList, false, true, false);
                    for(int i = 0; i < exchangeRewardList.Count; i++){
                        CharaRewardVO chara= exchangeRewardList[i] as CharaRewardVO;
                        if (chara != null)
                        {
                            SVO.m_CallCharaProxyList = false;
                            break;
                        }
                    }

                    // The finish flag is set last, after every SVO update above has been applied.
                    m_ExchangerExecute.m_callback_task_finish = true;
                },
                (response) =>
                {
                    m_ExchangerExecute.m_callback_task_finish = true;
                }
            );

    }

    /// <summary>
    /// Builds one ExchangerVO per entry under "goods", in response order, and returns null for a
    /// null response.
    /// </summary>
    private static List<ExchangerVO> Deserialize(Dictionary<string, object> _responce)
    {
        if (_responce == null)
        {
            return null;
        }
        List<ExchangerVO> l_returnList = new List<ExchangerVO>();

        List<Dictionary<string, object>> l_responceList = DictionaryUtil.GetListDictionary(_responce, "goods");

        foreach (Dictionary<string, object> _item in l_responceList)
        {
            ExchangerVO l_ExchangeData = new ExchangerVO
            (DictionaryUtil.GetString(_item, Constant.Param.EXCHANGE_ID),
                DictionaryUtil.GetString(_item, Constant.Param.CONSUME_ITEM_INFO),
                DictionaryUtil.GetString(_item, Constant.Param.GOODS_INFO),
                DictionaryUtil.GetString(_item, Constant.Param.GOODS_TYPE),
                DictionaryUtil.GetInt(_item, Constant.Param.TERM_TIMES),
                DictionaryUtil.GetInt(_item, Constant.Param.STOCK_NUM_PER_TERM),
                DictionaryUtil.GetLong(_item, Constant.Param.TERM_RESET_TIME),
                DictionaryUtil.GetLong(_item, Constant.Param.VALIDATION_FROM_TIME),
                DictionaryUtil.GetLong(_item, Constant.Param.VALIDATION_TO_TIME)     
            );

            l_returnList.Add(l_ExchangeData);
        }

        return l_returnList;
    }

    //交換所マスタ取得
    public static exchange_mast_VO Get_exchange_mast_VO(string exchange_id)
    {
        // m_exchange_mast_VOs must already have been set by mfLoadAsync, because the loop reads
        // its elements directly. The search is linear, returns the first element whose id matches,
        // and returns null when none does.
        Make();

        for (int i = 0; i < m_exchange_mast_VOs.elements.Count; ++i)
        {
            if (m_exchange_mast_VOs.elements[i].id == exchange_id)
            {
                return m_exchange_mast_VOs.elements[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Splits the stored string on ';', so "a;b" gives ["a", "b"]. A missing or empty key gives an
    /// empty list.
    /// </summary>
    public static List<string> LoadNewItemIds()
    {
        List<string> _ids = new List<string>();

        string _str = PlayerPrefs.GetString("NewExchangerItemIds", "");
        if (string.IsNullOrEmpty(_str))
        {
            return _ids;
        }

        foreach (var str in _str.Split(";"[0]))
        {
            _ids.Add(str);
        }

        return _ids;
    }

    /// <summary>
    /// Joins the ids with ';' and no trailing separator, the inverse of LoadNewItemIds. For
    /// example, [a, b, c] is stored as "a;b;c". Ids must not contain ';' or they split apart on
    /// load, and an empty list is stored as an empty string that loads back as an empty list.
    /// </summary>
    public static void SaveNewItemIds(List<string> newIds)
    {
        var _sb = new System.Text.StringBuilder();

        for(int i = 0; i < newIds.Count; ++i)
        {
            _sb.Append(newIds[i]);

            if (i != newIds.Count - 1)
            {
                _sb.Append(";");
            }
        }

        PlayerPrefs.SetString("NewExchangerItemIds", _sb.ToString());
        PlayerPrefs.Save();
    }

}
