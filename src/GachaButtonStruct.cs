/// <summary>
/// ガチャボタン一つを作るためのデータ（どのガチャを・どの通貨で・単発か・ボックスなら何回分か）.
/// </summary>
public class GachaButtonStruct
{
	/// <summary>ボックスガチャのボタンの回数</summary>
	public enum BoxSpinButtonType
	{
		ONE = 1,
		TEN = 10,
		HUNDRED = 100,
	}

	public GachaVO gachaVO;
	public GachaButtonType buttonType;
	/// <summary>単発か（false は N 連）</summary>
	public bool isOneSpin;
	public bool isBoxGacha;
	public int boxRemainCount;
	public BoxSpinButtonType boxSpinType = BoxSpinButtonType.ONE;

	/// <summary>有料の通貨（金のコイン）で回すボタンか</summary>
	public bool IsPaidGacha()
	{
		return buttonType == GachaButtonType.GOLD_COIN_BUTTON;
	}

	/// <summary>ボタンの通貨</summary>
	public CurrencyType currencyType
	{
		get
		{
			switch (buttonType)
			{
				case GachaButtonType.GOLD_COIN_BUTTON: return CurrencyType.GOLD_COIN;
				case GachaButtonType.SILVER_COIN_BUTTON: return CurrencyType.SILVER_COIN;
				case GachaButtonType.COPPER_COIN_ONCE_BUTTON:
				case GachaButtonType.COPPER_COIN_MANY_BUTTON: return CurrencyType.COPPER_COIN;
				case GachaButtonType.GACHA_TICKET_BUTTON:
				case GachaButtonType.GACHA_TICKET_MANY_BUTTON:
				case GachaButtonType.GACHA_TICKET_THREE_BUTTON:
				case GachaButtonType.GACHA_TIKECT_NOT_BOX_BUTTON: return CurrencyType.GACHA_TICKET;
				default: return CurrencyType.UNDEFIND;
			}
		}
	}

	/// <summary>一回押した時に回す回数（ボックスは残り回数まで）</summary>
	public int spinCount
	{
		get
		{
			// A box button spins up to its tier but never more than remain: a TEN button with 4
			// left spins 4. Other gachas take count_one or count_n from the step.
			if (isBoxGacha) return System.Math.Min((int)boxSpinType, boxRemainCount);
			return isOneSpin ? gachaVO.count_one : gachaVO.count_n;
		}
	}

	/// <summary>一回押した時の値段（ボックスは一回分の値段×回数）</summary>
	public int cost
	{
		get
		{
			// Single and box spins are priced from consume_one and N-spins from consume_n; a
			// currency missing from the chosen table gives a cost of 0. For a box, the per-spin
			// price is multiplied by spinCount, so 150 each for 4 spins costs 600.
			var consume = isOneSpin || isBoxGacha ? gachaVO.consume_one : gachaVO.consume_n;
			int price;
			if (consume == null || !consume.TryGetValue(currencyType, out price)) return 0;
			return isBoxGacha ? price * spinCount : price;
		}
	}
}
