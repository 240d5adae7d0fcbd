/*
 * Builds the shop goods list from the "shop" array of a response dictionary, keeping happybox
 * goods or normal goods according to the ShopItemType passed in. Each kept entry is parsed into a
 * ShopItemVO with its prices per currency, stock, discount and validity window. It is then added
 * only when shop_mast_Proxy has a master record for its goods_id. GetEquipItem and GetSkillItem
 * later resolve each goods_id through that master to find the first equipment or skill extension
 * item.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopItemListVO
{
	public class ShopItemVO
	{
		public string goods_id { get; set; }
		public string[] reward_order { get; set; }
		public string item_id { get; set; }
		public int gold_price { get; set; }
		public int silver_price { get; set; }
		public int copper_price { get; set; }
		public int gold_original_price { get; set; }
		public int silver_original_price { get; set; }
		public int copper_original_price { get; set; }
		public int stock_num { get; set; }
		public int max_stock_num { get; set; }
		public bool is_discount { get; set; }
		public int discount_rate { get; set; }
		public long discount_from { get; set; }
		public long discount_to { get; set; }
		public bool is_validation { get; set; }
		public long validation_from_time { get; set; }
		public long validation_to_time { get; set; }
	}

	public  List<ShopItemVO> List;

    /// <summary>
    /// Leaves List null, so GetEquipItem and GetSkillItem need an object built by the dictionary
    /// constructor.
    /// </summary>
    public ShopItemListVO()
    {
        List = null;
    }

	public ShopItemListVO(Dictionary<string, object> dict,ShopItemType type)
	{
		List = new List<ShopItemVO>();
        string goods_id;
		List<Dictionary<string, object>> items = DictionaryUtil.GetListDictionary(dict, "shop");
		for (int i = 0; i < items.Count; i++) {
			ShopItemVO vo = new ShopItemVO ();
			Dictionary<string, object> item = items [i];
            goods_id = DictionaryUtil.GetString(item, "goods_id");
            // Logs every goods_id, including those skipped below.
            new BaseDebug().Log(string.Format("goods_id[{0}]",goods_id));
            // Happybox goods go only into the HAPPYBOX list, and all other goods only into the
            // NORMAL list. Goods of the other kind are skipped before any parsing.
            if(OutGameUtility.isHappyboxByItemId(goods_id))
            {
                if(type!=ShopItemType.HAPPYBOX){
                    continue;
                }
            }
            else 
            {
                if(type!=ShopItemType.NORMAL){
                    continue;
                }
            }
            
 			vo.goods_id = goods_id;
			vo.reward_order = DictionaryUtil.GetListString (item, "reward_order").ToArray ();
			// Prices are keyed by the currency codes "G", "S" and "C" for gold, silver and copper;
			// a missing code leaves that price at 0, and "original_price" is read the same way
			// below.
			Dictionary<string, object> prices = DictionaryUtil.GetDictionary (item, "price");
			if (prices.ContainsKey ("G")) {
				vo.gold_price = GetPrice (prices, "G");
			}
			if (prices.ContainsKey ("S")) {
				vo.silver_price = GetPrice (prices, "S");
			}
			if (prices.ContainsKey ("C")) {
				vo.copper_price = GetPrice (prices, "C");
			}

			prices = DictionaryUtil.GetDictionary (item, "original_price");
			if (prices.ContainsKey ("G")) {
				vo.gold_original_price = GetPrice (prices, "G");
			}
			if (prices.ContainsKey ("S")) {
				vo.silver_original_price = GetPrice (prices, "S");
			}
			if (prices.ContainsKey ("C")) {
				vo.copper_original_price = GetPrice (prices, "C");
			}

			vo.stock_num = DictionaryUtil.GetInt (item, "stock_num");
			vo.max_stock_num = DictionaryUtil.GetInt (item, "max_stock_num");
			vo.is_discount = DictionaryUtil.GetBool (item, "discount");
			vo.discount_rate = DictionaryUtil.GetInt (item, "discount_rate");
			vo.discount_from = DictionaryUtil.GetLong (item, "discount_from");
			vo.discount_to = DictionaryUtil.GetLong (item, "discount_to");


			// is_validation is true when "validation_to_time" reads as a non-empty string; the
			// window times themselves are read as longs.
			vo.is_validation = !string.IsNullOrEmpty (DictionaryUtil.GetString (item, "validation_to_time"));
			vo.validation_from_time = DictionaryUtil.GetLong (item, "validation_from_time");
			vo.validation_to_time = DictionaryUtil.GetLong (item, "validation_to_time");

            string goodsId = vo.goods_id;
            // Goods without a shop master record are parsed but not added to List.
            shop_mast_VO mast = shop_mast_Proxy.GetItemMasterFromGoodsId(goodsId);
            if(mast != null)
            {
  			    if(type!=ShopItemType.HAPPYBOX) {
    			    string itemInfo = shop_mast_Proxy.GetItemMasterFromGoodsId (goodsId).item_info;
    			    // For normal goods, item_id is the second ':'-separated field of the master
    			    // item_info, e.g. "a:b" gives "b"; happybox goods get their item id from
    			    // OutGameUtility instead.
    			    string[] itemInfoStr = itemInfo.Split (new char[]{ ':' });
    			    string itemId = itemInfoStr [1];
    			    vo.item_id = itemId;
  			    } else {
                    vo.item_id = OutGameUtility.getHappyboxItemId(goodsId);
  			    }
			    List.Add (vo);
            }
        }
	}

	// 通貨を取得します
	private int GetPrice(Dictionary<string, object> prices, string currency) {

		// Returns 0 when the currency key is absent.
		if(prices.ContainsKey (currency)){
			return DictionaryUtil.GetInt (prices, currency);
		}

		return 0;
	}
  
  /// <summary>
  /// Returns the first item in list order whose master item id is an equipment extension item, or
  /// null if there is none; each goods_id needs a shop master record, which the constructor checks
  /// before adding.
  /// </summary>
  public ShopItemVO GetEquipItem()
  {
      for (int i = 0; i < List.Count; i++) {

      string goodsId = List[i].goods_id;

      string itemInfo = shop_mast_Proxy.GetItemMasterFromGoodsId (goodsId).item_info;
      string[] itemInfoStr = itemInfo.Split (new char[]{ ':' });
      string itemId = itemInfoStr [1];

      if(item_mast_Proxy.IsEquipExtensionItem(itemId))
      {
        return List[i];
      }
     }
     return null;
  }


     /// <summary>
     /// Same scan as GetEquipItem, but matching skill extension items.
     /// </summary>
     public ShopItemVO GetSkillItem()
  {
      for (int i = 0; i < List.Count; i++) {

      string goodsId = List[i].goods_id;

      string itemInfo = shop_mast_Proxy.GetItemMasterFromGoodsId (goodsId).item_info;
      string[] itemInfoStr = itemInfo.Split (new char[]{ ':' });
      string itemId = itemInfoStr [1];

      if(item_mast_Proxy.IsSkillExtensionItem(itemId))
      {
        return List[i];
      }
     }
     return null;
  }
}
