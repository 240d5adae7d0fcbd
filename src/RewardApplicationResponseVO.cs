/*
 * Reads the gold and copper coin totals from before and after a reward was applied, taking them
 * from a response dictionary once, in the constructor. The setters are private, so the values stay
 * fixed afterwards.
 */
using System.Collections.Generic;

public class RewardApplicationResponseVO
{
	public RewardApplicationResponseVO(Dictionary<string, object> a_response)
	{
		this.gold_coin_before = DictionaryUtil.GetInt(a_response, "gold_coin_before");
		this.gold_coin_after = DictionaryUtil.GetInt(a_response, "gold_coin_after");
		this.copper_coin_before = DictionaryUtil.GetLong(a_response, "copper_coin_before");
		this.copper_coin_after = DictionaryUtil.GetLong(a_response, "copper_coin_after");
	}
	
	// 付与前の所持ゴールドコイン枚数、付与後の所持ゴールドコイン枚数
	public int gold_coin_before { get; private set; }
	public int gold_coin_after { get; private set; }
	/// <summary>
	/// Copper totals are read as long while the gold totals are int.
	/// </summary>
	public long copper_coin_before { get; private set; }
	public long copper_coin_after { get; private set; }

}
