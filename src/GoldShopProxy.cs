using System.Collections.Generic;

/// <summary>
/// What gold or silver coins buy outside the shop (GoldShop*): the price list into SVO.gold_shop, and continuing a lost
/// battle or boosting EXP.
/// </summary>
public class GoldShopProxy
{
	public static BaseProxy m_List = new BaseProxy();
	public static BaseProxy m_ContinueGame = new BaseProxy();
	public static BaseProxy m_ExpBoost = new BaseProxy();

	public static BaseProxy List()
	{
		m_List.Call("GoldShopList", new Dictionary<string, object>(),
			(response) =>
			{
				GoldShopListVO list = new GoldShopListVO();
				foreach (Dictionary<string, object> dic in DictionaryUtil.GetListDictionary(response, "goldshop"))
				{
					list.gold_shop_list.Add(new GoldShopListVO.GoldShopVO(
						DictionaryUtil.GetString(dic, "category"),
						DictionaryUtil.GetInt(dic, "gold_coin"),
						DictionaryUtil.GetInt(dic, "silver_coin"),
						DictionaryUtil.GetInt(dic, "apply_num")));
				}
				SVO.gold_shop = list;
				m_List.m_callback_task_finish = true;
			},
			(response) =>
			{
				m_List.m_callback_task_finish = true;
			});
		return m_List;
	}

	/// <summary>Continues the battle, paying gold (else silver) coins.</summary>
	public static BaseProxy ContinueGame(bool a_IsGold)
	{
		return Buy(m_ContinueGame, "GoldShopContinueGame", a_IsGold, null);
	}

	/// <summary>Buys an EXP boost, paying gold (else silver) coins; SVO.user_data.exp_boost becomes the answer's.</summary>
	public static BaseProxy ExpBoost(bool a_IsGold)
	{
		return Buy(m_ExpBoost, "GoldShopExpBoost", a_IsGold, (response) =>
		{
			Dictionary<string, object> exp_boost = DictionaryUtil.GetDictionary(response, "exp_boost");
			if (exp_boost != null)
			{
				SVO.user_data.exp_boost = MemberProxy.DeserializeMandateVO(exp_boost);
			}
		});
	}

	private static BaseProxy Buy(BaseProxy a_Proxy, string a_ApiName, bool a_IsGold, System.Action<Dictionary<string, object>> a_Deserialize)
	{
		Dictionary<string, object> arg = new Dictionary<string, object>();
		arg.Add("currency", a_IsGold ? "G" : "S");
		a_Proxy.Call(a_ApiName, arg,
			(response) =>
			{
				ItemBoxProxy.SyncUserdataFromReward(response);
				if (a_Deserialize != null)
				{
					a_Deserialize(response);
				}
				a_Proxy.m_callback_task_finish = true;
			},
			(response) =>
			{
				a_Proxy.m_callback_task_finish = true;
			});
		return a_Proxy;
	}
}
