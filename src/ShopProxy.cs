/*
 * Wraps the shop list and shop purchase server calls. Each method builds a BaseProxy, issues the
 * named call with its parameters and returns the proxy at once. The success handler copies the
 * response into the shared SVO data; both success and failure handlers set m_callback_task_finish,
 * the only completion signal set here.
 */
using System.Collections.Generic;

/** 更新契約情報 */
public class ShopProxy
{
	/** ダミーレスポンス（動作テスト用） */
	const string List_DummyResponse = "{\"shop\":[{\"goods_id\":\"itm14011\",\"reward_order\":[\"item\"],\"price\":{\"S\":0,\"G\":0,\"C\":10},\"original_price\":{\"S\":10,\"G\":10},\"stock_num\":10,\"max_stock_num\":90,\"discount\":true,\"discount_rate\":80,\"discount_to\":1472655600000},{\"goods_id\":\"itm14011\",\"reward_order\":[\"item\"],\"price\":{\"S\":1,\"G\":1},\"original_price\":{\"S\":10,\"G\":10},\"stock_num\":-1,\"max_stock_num\":-1,\"discount\":false,\"discount_rate\":80,\"discount_to\":1472655600000},{\"goods_id\":\"itm14011\",\"reward_order\":[\"item\"],\"price\":{\"S\":1,\"G\":1},\"original_price\":{\"S\":10,\"G\":10},\"stock_num\":10,\"max_stock_num\":70,\"discount\":true,\"discount_rate\":80,\"discount_to\":1472655600000},{\"goods_id\":\"itm14011\",\"reward_order\":[\"item\"],\"price\":{\"S\":1,\"G\":1},\"original_price\":{\"S\":10,\"G\":10},\"stock_num\":3,\"max_stock_num\":60,\"discount\":false,\"discount_rate\":80,\"discount_to\":1472655600000},{\"goods_id\":\"itm14011\",\"reward_order\":[\"item\"],\"price\":{\"S\":1,\"G\":1},\"original_price\":{\"S\":10,\"G\":10},\"stock_num\":10,\"max_stock_num\":50,\"discount\":true,\"discount_rate\":80,\"discount_to\":1472655600000},{\"goods_id\":\"itm14011\",\"reward_order\":[\"item\"],\"price\":{\"S\":1,\"G\":1},\"original_price\":{\"S\":10,\"G\":10},\"stock_num\":2,\"max_stock_num\":40,\"discount\":false,\"discount_rate\":80,\"discount_to\":1472655600000},{\"goods_id\":\"itm14011\",\"reward_order\":[\"item\"],\"price\":{\"S\":1,\"G\":1},\"original_price\":{\"S\":10,\"G\":10},\"stock_num\":10,\"max_stock_num\":30,\"discount\":true,\"discount_rate\":80,\"discount_to\":1472655600000},{\"goods_id\":\"itm14011\",\"reward_order\":[\"item\"],\"price\":{\"S\":1,\"G\":1},\"original_price\":{\"S\":10,\"G\":10},\"stock_num\":10,\"max_stock_num\":20,\"discount\":true,\"discount_rate\":80,\"discount_to\":1472655600000},{\"goods_id\":\"itm14011\",\"reward_order\":[\"item\"],\"price\":{\"S\":1,\"G\":1},\"original_price\":{\"S\":10,\"G\":10},\"stock_num\":10,\"max_stock_num\":10,\"discount\":true,\"discount_rate\":80,\"discount_to\":1472655600000},{\"goods_id\":\"itm14011\",\"reward_order\":[\"item\"],\"price\":{\"S\":1,\"G\":1},\"original_price\":{\"S\":10,\"G\":10},\"stock_num\":10,\"max_stock_num\":10,\"discount\":true,\"discount_rate\":80,\"discount_to\":1472655600000},]}";
	
	//-----------------
	const string Buy_DummyResponse = "{\"reward_order\":[\"item_got\"]{\"item_got\":[{\"goods_id\":\"itm14011\",\"currency\":\"G\",\"price\":100},{\"goods_id\":\"itm14012\",\"currency\":\"G\",\"price\":200},{\"goods_id\":\"itm14013\",\"currency\":\"G\",\"price\":300},{\"goods_id\":\"itm14014\",\"currency\":\"G\",\"price\":400},{\"goods_id\":\"itm14015\",\"currency\":\"G\",\"price\":500},{\"goods_id\":\"itm14021\",\"currency\":\"S\",\"price\":100},{\"goods_id\":\"itm14022\",\"currency\":\"S\",\"price\":200},{\"goods_id\":\"itm14023\",\"currency\":\"S\",\"price\":300},{\"goods_id\":\"itm14024\",\"currency\":\"S\",\"price\":400},{\"goods_id\":\"itm14025\",\"currency\":\"S\",\"price\":500},{\"goods_id\":\"itm14031\",\"currency\":\"G\",\"price\":100},{\"goods_id\":\"itm14032\",\"currency\":\"G\",\"price\":200},{\"goods_id\":\"itm14033\",\"currency\":\"G\",\"price\":300},{\"goods_id\":\"itm14034\",\"currency\":\"G\",\"price\":400},{\"goods_id\":\"itm14035\",\"currency\":\"G\",\"price\":500},]}";

	//-0---------------------------------------------------------------------------------0-
	//! @brief 契約情報APIの呼出
	//-0---------------------------------------------------------------------------------0-
	public static BaseProxy List()
	{
		var proxy = new BaseProxy();
		
		// ShopList takes no parameters.
		var parameters = new Dictionary<string, object>
		{
		};
		
		// Both handlers set the finish flag, so a caller waiting on it also finishes on failure;
		// on failure the shop lists keep their earlier values.
		proxy.Call( "ShopList", parameters,
			(res) =>
			{
				// The same response is parsed twice, once per item type, into the normal and
				// happy-box lists.
				SVO.shop_item_list = new ShopItemListVO( res, ShopItemType.NORMAL );
                SVO.happy_item_list = new ShopItemListVO(res, ShopItemType.HAPPYBOX);                
				proxy.m_callback_task_finish = true;
				return;
			}, 
			(res) =>
			{
				proxy.m_callback_task_finish = true;
				return;
			}
		);
		return proxy;
	}
	/// <summary>
	/// Buys count units of goodsId with the given currency key. On success the coin balances,
	/// reward-driven capacity values and present-box lists are refreshed from the response before
	/// the finish flag is set.
	/// </summary>
	public static BaseProxy Buy( string goodsId, string currency, int count )
	{
		var proxy = new BaseProxy();
		
		// goods_id, num and currency are sent as given, with no checks here.
		var parameters = new Dictionary<string, object>
		{
			{ "goods_id", goodsId },
			{ "num"     , count   },
			{ "currency", currency },
		};
	
		proxy.Call( "ShopBuy", parameters,
			(res) =>
			{
                // ユーザー情報を読み込む
				SVO.user_data.gold_coin   = DictionaryUtil.GetInt ( res, "gold_coin_after"   );
				// Balances are replaced with the server's after-purchase values rather than
				// adjusted locally; copper is read as a long, gold and silver as ints.
				SVO.user_data.copper_coin = DictionaryUtil.GetLong( res, "copper_coin_after" );
				SVO.user_data.silver_coin = DictionaryUtil.GetInt ( res, "silver_coin_after" );
                // 報酬情報の処理
                List<string> reward_list = DictionaryUtil.GetListString(res, "reward_order");
                // reward_order lists response keys, and each key names a list of reward
                // dictionaries; e.g. ["item_got"] makes the loop read res["item_got"]. Null
                // entries are skipped.
                for (int i = 0; i < reward_list.Count; i++)
                {
                    string reward_key = reward_list[i];
                    var reward_item_list = DictionaryUtil.GetListDictionary(res, reward_key);
                    for (int j = 0; j < reward_item_list.Count; j++)
                    {
	                    var item = reward_item_list[j];
                        if (item == null) continue;

                        // スキル付き装具と装備付き装備品はここで更新いたします
                        if (item.ContainsKey("item_type"))
                        {
                       		string item_type = DictionaryUtil.GetString(item, "item_type");
                            // A reward of type "spw" updates the skill accessory capacity and
                            // stores the skill extension response; "spe" does the same for equip
                            // accessories. When several such rewards come back, the last one
                            // processed wins.
                            if (item_type == "spw")
                            {
		                        SVO.user_data.max_skl_accessory_cnt			  = DictionaryUtil.GetInt( item, "max_skl_accessory_cnt_after"  );
		                        SVO.user_data.max_skl_accessory_cnt_limit	  = DictionaryUtil.GetInt( item, "max_skl_accessory_cnt_limit"  );
		                        SVO.skill_extension_response = new SkillExtensionResponseVO( item );
                            }
                            else if (item_type == "spe")
                            {
		                        SVO.user_data.max_equ_accessory_cnt			  = DictionaryUtil.GetInt( item, "max_equ_accessory_cnt_after"  );
		                        SVO.user_data.max_equ_accessory_cnt_limit	  = DictionaryUtil.GetInt( item, "max_equ_accessory_cnt_limit"  );
		                        SVO.equip_extension_response = new EquipExtensionResponseVO( item );
                            }
                        }
                    }
                }

                // The present-box deserializers then read the accessory, character, item and
                // character story lists from the same response.
                PresentBoxProxy.AccessoryListDeserialize(res, null);
                PresentBoxProxy.CharaListDeserialize(res);
                PresentBoxProxy.ItemListDeserialize(res);
                PresentBoxProxy.CharaStoryListDeserialize(res);

                proxy.m_callback_task_finish = true;
                return;		
			}, 
			(res) =>
			{
				// Failure only sets the flag; no user data changes.
				proxy.m_callback_task_finish = true;
				return;
			}
		);
		return proxy;
	}
}
