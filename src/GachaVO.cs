using System.Collections.Generic;

/// <summary>
/// One step of a gacha (an element of GachaList's gacha_control[].gacha): how it is drawn and what a draw costs.
/// A cost is written "G:900;S:75" (gold coin 900 or silver coin 75; C copper coin, T gacha ticket); a step without its own
/// cost for single draws takes the default costs the caller gives.
/// </summary>
public class GachaVO
{
	public GachaVO(string a_gacha_control_id, Dictionary<string, object> a_gacha, Dictionary<CurrencyType, int> a_default_consume)
	{
		gacha_control_id = a_gacha_control_id;
		step_no = DictionaryUtil.GetInt(a_gacha, "step_no");
		step_type = DictionaryUtil.GetString(a_gacha, "step_type");
		step_disp = DictionaryUtil.GetInt(a_gacha, "step_disp") != 0;
		count_one = DictionaryUtil.GetInt(a_gacha, "count_one");
		count_n = DictionaryUtil.GetInt(a_gacha, "count_n");
		times_n = DictionaryUtil.GetInt(a_gacha, "times_n");
		k_gacha_max_time = DictionaryUtil.GetInt(a_gacha, "k_gacha_max_time");
		k_term_times = DictionaryUtil.GetInt(a_gacha, "k_term_times");
		discount_type = DictionaryUtil.GetString(a_gacha, "discount_type");
		discount_banner_url = DictionaryUtil.GetString(a_gacha, "discount_banner_url");
		discount_end_dt = DictionaryUtil.GetLong(a_gacha, "discount_end_dt");
		image_id = DictionaryUtil.GetString(a_gacha, "image_id");
		isFixedGacha = DictionaryUtil.GetString(a_gacha, "step_type") == "Fixed";
		consume_one = ParseConsume(DictionaryUtil.GetString(a_gacha, "consume_item_info_1"));
		if (consume_one.Count == 0 && a_default_consume != null)
		{
			consume_one = new Dictionary<CurrencyType, int>(a_default_consume);
		}
		consume_n = ParseConsume(DictionaryUtil.GetString(a_gacha, "consume_item_info_n"));
	}

	public string gacha_control_id { get; private set; }
	public int step_no { get; private set; }
	public string step_type { get; private set; }
	public bool step_disp { get; private set; }
	public int count_one { get; private set; }
	public int count_n { get; private set; }
	public int times_n { get; private set; }
	public int k_gacha_max_time { get; private set; }
	public int k_term_times { get; private set; }
	public string discount_type { get; private set; }
	public string discount_banner_url { get; private set; }
	/// <summary>割引の終わる時刻</summary>
	public long discount_end_dt { get; private set; }
	public string image_id { get; private set; }
	public bool isFixedGacha { get; private set; }
	public Dictionary<CurrencyType, int> consume_one { get; private set; }
	public Dictionary<CurrencyType, int> consume_n { get; private set; }

	/// <summary>True when this step is sold at a discount.</summary>
	public bool isDiscountGacha
	{
		get { return !string.IsNullOrEmpty(discount_type) && discount_type != "normal"; }
	}

	/// <summary>
	/// The draw buttons of this step: one per currency a draw can be paid with (single draws first, then the many-draws).
	/// </summary>
	public List<GachaButtonType> m_GachaButtonTypeList(GachaGroupVO a_GachaGroupVO)
	{
		List<GachaButtonType> list = new List<GachaButtonType>();
		if (count_one != 0)
		{
			foreach (CurrencyType type in consume_one.Keys)
			{
				list.Add(ButtonType(type, false));
			}
		}
		if (count_n != 0)
		{
			foreach (CurrencyType type in consume_n.Keys)
			{
				list.Add(ButtonType(type, true));
			}
		}
		return list;
	}

	private static GachaButtonType ButtonType(CurrencyType type, bool many)
	{
		switch (type)
		{
			case CurrencyType.GOLD_COIN: return GachaButtonType.GOLD_COIN_BUTTON;
			case CurrencyType.SILVER_COIN: return GachaButtonType.SILVER_COIN_BUTTON;
			case CurrencyType.COPPER_COIN: return many ? GachaButtonType.COPPER_COIN_MANY_BUTTON : GachaButtonType.COPPER_COIN_ONCE_BUTTON;
			case CurrencyType.GACHA_TICKET: return many ? GachaButtonType.GACHA_TICKET_MANY_BUTTON : GachaButtonType.GACHA_TICKET_BUTTON;
		}
		return GachaButtonType.UNDEFIND;
	}

	/// <summary>"G:900;S:75" as currency and amount.</summary>
	private static Dictionary<CurrencyType, int> ParseConsume(string info)
	{
		Dictionary<CurrencyType, int> consume = new Dictionary<CurrencyType, int>();
		foreach (string part in info.Split(';'))
		{
			string[] pair = part.Split(':');
			if (pair.Length != 2)
			{
				continue;
			}
			CurrencyType type = CurrencyType.UNDEFIND;
			switch (pair[0])
			{
				case "G": type = CurrencyType.GOLD_COIN; break;
				case "S": type = CurrencyType.SILVER_COIN; break;
				case "C": type = CurrencyType.COPPER_COIN; break;
				case "T": type = CurrencyType.GACHA_TICKET; break;
			}
			consume[type] = int.Parse(pair[1]);
		}
		return consume;
	}
}
