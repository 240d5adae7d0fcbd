/// <summary>
/// The answer to PurchaseSync: the gold coins before and after the purchases were granted, and the item a purchase gave
/// (null when none).
/// </summary>
public class PurchaseSyncResponseVO
{
	public class IapGetItem
	{
		public string item_id { get; set; }
		public int cnt_before { get; set; }
		public int cnt_after { get; set; }
	}

	public int gold_coin_before { get; set; }
	public int gold_coin_after { get; set; }
	public IapGetItem iapGetItem { get; set; }
}
