/// <summary>
/// Static mappings between gacha button types, one-letter currency codes and currency types. Both
/// copper buttons map to COPPER_COIN and all three ticket buttons map to GACHA_TICKET. The letter
/// codes follow the same grouping: G, S, C and I. As a result, converting a button to its letter
/// and then the letter to a currency gives the same result as the direct button-to-currency
/// conversion, for every button type, including UNDEFIND and unlisted values, which give an empty
/// string and then UNDEFIND. Any other string, including lowercase letters or null, maps to
/// UNDEFIND.
/// </summary>
public class GachaFunctionPresenter
{
	public static CurrencyType ConvertGachaButtonTypeIntoCurrencyType(GachaButtonType a_GachaButtonType)
	{
		switch (a_GachaButtonType)
		{
		case GachaButtonType.UNDEFIND:
			return CurrencyType.UNDEFIND;
		case GachaButtonType.GOLD_COIN_BUTTON:
			return CurrencyType.GOLD_COIN;
		case GachaButtonType.SILVER_COIN_BUTTON:
			return CurrencyType.SILVER_COIN;
		case GachaButtonType.COPPER_COIN_ONCE_BUTTON:
		case GachaButtonType.COPPER_COIN_MANY_BUTTON:
			return CurrencyType.COPPER_COIN;
		case GachaButtonType.GACHA_TICKET_BUTTON:
		case GachaButtonType.GACHA_TICKET_MANY_BUTTON:
		case GachaButtonType.GACHA_TIKECT_NOT_BOX_BUTTON:
			return CurrencyType.GACHA_TICKET;
		default:
			return CurrencyType.UNDEFIND;
		}
	}

	public static CurrencyType ConvertGachaButtonTypeStringIntoCurrencyType(string typeStr)
	{
		switch (typeStr)
		{
		case "G":
			return CurrencyType.GOLD_COIN;
		case "S":
			return CurrencyType.SILVER_COIN;
		case "C":
			return CurrencyType.COPPER_COIN;
		case "I":
			return CurrencyType.GACHA_TICKET;
		default:
			return CurrencyType.UNDEFIND;
		}
	}

	public static string ConvertInfoFromGachaButtonType(GachaButtonType a_GachaButtonType)
	{
		switch (a_GachaButtonType)
		{
		case GachaButtonType.UNDEFIND:
			return string.Empty;
		case GachaButtonType.GOLD_COIN_BUTTON:
			return "G";
		case GachaButtonType.SILVER_COIN_BUTTON:
			return "S";
		case GachaButtonType.COPPER_COIN_ONCE_BUTTON:
		case GachaButtonType.COPPER_COIN_MANY_BUTTON:
			return "C";
		case GachaButtonType.GACHA_TICKET_BUTTON:
		case GachaButtonType.GACHA_TICKET_MANY_BUTTON:
		case GachaButtonType.GACHA_TIKECT_NOT_BOX_BUTTON:
			return "I";
		default:
			return string.Empty;
		}
	}
}
