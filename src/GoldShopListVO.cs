/*
 * Keeps the list of things bought with coins and looks entries up by category. The enum's index
 * selects a string in CATEGORY_NAMES, and the first entry whose category equals that string is
 * used. Every getter returns 0 when no entry matches.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 金のコインで買える物の一覧（GoldShopList の goldshop）. 種類ごとの値段と効果量を引く.
/// </summary>
public class GoldShopListVO
{
	/// <summary>買える物の種類. 値は category の文字列（API 名と同じ）</summary>
	public enum CATEGORY
	{
		CONTINUE_GAME,
		QUEST_KEY,
		ADD_SKILL_ACCESSORY_BOX,
		ADD_EQUIP_ACCESSORY_BOX,
		EXP_BOOST,
	}

	/// <summary>
	/// Must stay in the same order as CATEGORY, because GetCategoryName indexes it by the enum's
	/// integer value: EXP_BOOST is 4 and maps to "expboost".
	/// </summary>
	private static readonly string[] CATEGORY_NAMES = { "continuegame", "questkey", "addsklaccessorybox", "addequaccessorybox", "expboost" };

	/// <summary>一件</summary>
	public class GoldShopVO
	{
		public GoldShopVO(string _category, int _gold_coin, int _silver_coin, int _apply_num)
		{
			category = _category;
			gold_coin = _gold_coin;
			silver_coin = _silver_coin;
			apply_num = _apply_num;
		}

		public string category { get; private set; }
		public int gold_coin { get; private set; }
		public int silver_coin { get; private set; }
		/// <summary>効果量（拡張数・ブースト量など）</summary>
		public int apply_num { get; private set; }
	}

	public List<GoldShopVO> gold_shop_list = new List<GoldShopVO>();

	public static string GetCategoryName(CATEGORY a_Category)
	{
		return CATEGORY_NAMES[(int)a_Category];
	}

	/// <summary>その種類の一件（無ければ null）</summary>
	public GoldShopVO Get(CATEGORY a_Category)
	{
		string name = GetCategoryName(a_Category);
		// A linear search, so if a category appears twice the first match wins.
		return gold_shop_list.Find(vo => vo.category == name);
	}

	/// <summary>金のコインの値段（無い物は 0）</summary>
	public int GetCost(CATEGORY a_Category)
	{
		var vo = Get(a_Category);
		return vo == null ? 0 : vo.gold_coin;
	}

	/// <summary>銀のコインの値段（無い物は 0）</summary>
	public int GetCostSilver(CATEGORY a_Category)
	{
		var vo = Get(a_Category);
		return vo == null ? 0 : vo.silver_coin;
	}

	/// <summary>スキル刀装品枠の一回の拡張数</summary>
	public int GetSkillExtensionCount()
	{
		var vo = Get(CATEGORY.ADD_SKILL_ACCESSORY_BOX);
		return vo == null ? 0 : vo.apply_num;
	}

	/// <summary>装備刀装品枠の一回の拡張数</summary>
	public int GetEquipExtensionCount()
	{
		var vo = Get(CATEGORY.ADD_EQUIP_ACCESSORY_BOX);
		return vo == null ? 0 : vo.apply_num;
	}
}
