/*
 * Holds the result of extending accessory equip slots, read as ints from the server response
 * dictionary. It covers silver and gold coin totals before and after, and the maximum accessory
 * count before, after, and at its cap.
 */
using System.Collections.Generic;

public class EquipExtensionResponseVO
{
	public EquipExtensionResponseVO()
	{
		silver_coin_before = 0;
		silver_coin_after = 0;
		gold_coin_before = 0;
		gold_coin_after = 0;
		max_equ_accessory_cnt_before = 0;
		max_equ_accessory_cnt_after = 0;
		max_equ_accessory_cnt_limit = 0;
	}
	
	/// <summary>
	/// Every value is read by key through DictionaryUtil.GetInt. The parameterless constructor sets
	/// all seven values to zero instead.
	/// </summary>
	public EquipExtensionResponseVO ( Dictionary<string, System.Object> dict )
	{
		silver_coin_before = DictionaryUtil.GetInt ( dict, "silver_coin_before" );
		silver_coin_after = DictionaryUtil.GetInt ( dict, "silver_coin_after" );
		gold_coin_before = DictionaryUtil.GetInt ( dict, "gold_coin_before" );
		gold_coin_after = DictionaryUtil.GetInt ( dict, "gold_coin_after" );
		max_equ_accessory_cnt_before = DictionaryUtil.GetInt ( dict, "max_equ_accessory_cnt_before" );
		max_equ_accessory_cnt_after = DictionaryUtil.GetInt ( dict, "max_equ_accessory_cnt_after" );
		// The cap comes from its own key, separate from the after value, so it is reported
		// independently of the current maximum.
		max_equ_accessory_cnt_limit = DictionaryUtil.GetInt ( dict, "max_equ_accessory_cnt_limit" );
	}

	/// <summary> 銀貨 実行前 </summary>
	public int silver_coin_before { private set; get; }
	/// <summary> 銀貨 実行後 </summary>
	public int silver_coin_after { private set; get; }
	/// <summary> 金貨 実行前 </summary>
	public int gold_coin_before { private set; get; }
	/// <summary> 金貨 実行後 </summary>
	public int gold_coin_after { private set; get; }
	/// <summary> アクセサリ最大装備数 実行前 </summary>
	public int max_equ_accessory_cnt_before { private set; get; }
	/// <summary> アクセサリ最大装備数 実行後 </summary>
	public int max_equ_accessory_cnt_after { private set; get; }
	/// <summary> アクセサリ最大装備数 上限 </summary>
	public int max_equ_accessory_cnt_limit { private set; get; }
}
