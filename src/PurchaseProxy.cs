using System;
using System.Collections.Generic;

/// <summary>
/// Tells the server to grant what the store says was bought (PurchaseSync); the answer goes to SVO.purchase_sync_response.
/// </summary>
public class PurchaseProxy
{
	public static BaseProxy m_Sync = new BaseProxy();

	/// <summary>Syncs the purchases (of the product a_buy_content_id when given); the proxy tells how it went.</summary>
	public static BaseProxy Sync(string a_buy_content_id = null, Action a_callback = null, Action a_error_callback = null)
	{
		Dictionary<string, object> arg = new Dictionary<string, object>();
		if (!string.IsNullOrEmpty(a_buy_content_id))
		{
			arg.Add("buy_content_id", a_buy_content_id);
		}
		m_Sync.Call("PurchaseSync", arg,
			(response) =>
			{
				PurchaseSyncResponseVO vo = new PurchaseSyncResponseVO();
				vo.gold_coin_before = DictionaryUtil.GetInt(response, "gold_coin_before");
				vo.gold_coin_after = DictionaryUtil.GetInt(response, "gold_coin_after");
				Dictionary<string, object> item = DictionaryUtil.GetDictionary(response, "item");
				if (item != null)
				{
					vo.iapGetItem = new PurchaseSyncResponseVO.IapGetItem();
					vo.iapGetItem.item_id = DictionaryUtil.GetString(item, "item_id");
					vo.iapGetItem.cnt_before = DictionaryUtil.GetInt(item, "cnt_before");
					vo.iapGetItem.cnt_after = DictionaryUtil.GetInt(item, "cnt_after");
				}
				SVO.purchase_sync_response = vo;
				ItemBoxProxy.SyncUserdataFromReward(response);
				m_Sync.m_callback_task_finish = true;
				if (a_callback != null)
				{
					a_callback();
				}
			},
			(response) =>
			{
				m_Sync.m_callback_task_finish = true;
				if (a_error_callback != null)
				{
					a_error_callback();
				}
			});
		return m_Sync;
	}
}
