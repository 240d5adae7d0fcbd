/*
 * Builds the in-app purchase product list from a response dictionary. The dictionary constructor
 * reads each entry of "products" into an IapItemVO, drops products whose purchase limit is used
 * up, records whether a birthday is registered, and then sorts the list. The parameterless
 * constructor leaves List null. GetVoById searches the sorted list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopIapListVO
{
	public class IapItemVO
	{
		public int id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int price { get; set; }
		public int label { get; set; }
		public int buy_limit { get; set; }
		public int bought_quantity { get; set; }
		public int group_key { get; set; }
		public string product_id { get; set; }
	}
  
	public  List<IapItemVO> List;
  public  bool IsRegisterBirthDay;

  public ShopIapListVO()
  {
    List = null;
    IsRegisterBirthDay = false;
  }

	public ShopIapListVO(Dictionary<string, object> dict)
	{
		List = new List<IapItemVO>();
    // True when "player_birthday" holds a non-empty string.
    IsRegisterBirthDay = !string.IsNullOrEmpty(DictionaryUtil.GetString(dict, "player_birthday"));
    
    List<Dictionary<string, object>> shops = DictionaryUtil.GetListDictionary(dict, "products");
		for (int i = 0; i < shops.Count; i++) {
			Dictionary<string, object> shop = shops [i];
			IapItemVO vo = new IapItemVO ();
			vo.id = DictionaryUtil.GetInt (shop, "id");
			vo.name = DictionaryUtil.GetString (shop, "name");
			vo.description = DictionaryUtil.GetString (shop, "description");

			vo.label = DictionaryUtil.GetInt(shop, "label");

			vo.buy_limit = DictionaryUtil.GetInt(shop, "buy_limit");
			vo.product_id = DictionaryUtil.GetString(shop, "product_id");
			// bought_quantity is read only for limited products; with buy_limit 0 it stays 0.
			if (vo.buy_limit > 0) 
			{
				vo.bought_quantity = DictionaryUtil.GetInt(shop, "bought_quantity");
			}

			// group_key falls back to 0 when the key is absent or its value is null.
			if (shop.ContainsKey ("group_key") && shop ["group_key"] != null) {
            vo.group_key = DictionaryUtil.GetInt(shop, "group_key");
			} else {
            vo.group_key = 0;
			}
			vo.price = DictionaryUtil.GetInt (shop, "price");
          
         vo.price = DictionaryUtil.GetInt(shop, "price");
         // A limited product whose bought quantity equals its limit is not added: buy_limit 3 with
         // bought_quantity 3 is skipped, while 2 of 3 is kept.
         if (vo.buy_limit > 0)
         {
              if (vo.buy_limit == vo.bought_quantity)
              {
                  continue;
              }
         }

            List.Add(vo);
        }
    
        IapListSort();
	}


    /// <summary>
    /// Linear search returning the first product with the given id, or null; it needs List built by
    /// the dictionary constructor.
    /// </summary>
    public IapItemVO GetVoById(int id)
    {
        for (int i = 0; i < List.Count; i++)
        {
            if (List[i].id == id)
            {
                return List[i];
            }
        }

        return null;
    }


    private void IapListSort()
    {
      if(List == null || List.Count == 0)
        return;
      
      List.Sort(IapItemSortMethod);
    }
  
    /// <summary>
    /// Comparison for List.Sort: products with a positive buy_limit come before those with
    /// buy_limit 0, each group in ascending price, and limited products of equal price in ascending
    /// buy_limit. For example, an unlimited product at 100 and a limited one at 500 put the limited
    /// one first.
    /// </summary>
    private static int IapItemSortMethod(IapItemVO a, IapItemVO b)
    {
        if(a.buy_limit == 0)
        {
         if(b.buy_limit == 0)
         {
              if(a.price > b.price)
                return 1;
              else if(a.price < b.price)
                return -1;
              else
                return 0;
          }
          else
              return 1;
        }
        else
        {
          if(b.buy_limit == 0)
            return -1;
          
          if(a.price > b.price)
            return 1;
          else if(a.price < b.price)
            return -1;
          else
          {   
              if(a.buy_limit > b.buy_limit)
                return 1;
              else if(a.buy_limit < b.buy_limit)
                return -1;
              else
                return 0;
            }
        }
    }
}
