/*
 * Reads the player's coin balance from a response dictionary into id, name, description and the
 * free, paid and total amounts.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopGoldPurchaseVO
{
	public int id { get; set; }
	public string name { get; set; }
	public string description { get; set; }
	public int free { get; set; }
	public int paid { get; set; }
	public int total { get; set; }

	public ShopGoldPurchaseVO(Dictionary<string, object> dict)
	{
		// Only the first entry of "balances" is used; the list needs at least one entry, because
		// indexing an empty List throws ArgumentOutOfRangeException.
		List<Dictionary<string, object>> balances = DictionaryUtil.GetListDictionary(dict, "balances");

		this.id = DictionaryUtil.GetInt(balances[0], "id");
		this.name = DictionaryUtil.GetString(balances[0], "name");
		this.description = DictionaryUtil.GetString(balances[0], "description");
		this.free = DictionaryUtil.GetInt(balances[0], "free");
		this.paid = DictionaryUtil.GetInt(balances[0], "paid");
		this.total = DictionaryUtil.GetInt(balances[0], "total");
	}
}
