/// <summary>
/// ショップ画面の共通 SE の番号（SoundManagerCtrl.PlayCommonSE に渡す COMMON_SE_* の別名）.
/// </summary>
public static class Adx2CommonCueSheetVolume
{
	/// <summary>
	/// Several names share one sound. SHOP_BackType and SHOP_Exchange_Change both use the tab tap
	/// SE, so changing that common constant affects both shop actions.
	/// </summary>
	public const int SHOP_BackList = SoundManagerCtrl.COMMON_SE_CANCEL;
	public const int SHOP_BackType = SoundManagerCtrl.COMMON_SE_TAB_TAP;
	public const int SHOP_IAP_Try = SoundManagerCtrl.COMMON_SE_DECIDE;
	public const int SHOP_IAP_Back = SoundManagerCtrl.COMMON_SE_CLOSE;
	public const int SHOP_TAP = SoundManagerCtrl.COMMON_SE_CHARA_TAP_FACE;
	public const int SHOP_CharaBody = SoundManagerCtrl.COMMON_SE_CHARA_TAP_OTHER;
	public const int SHOP_Exchange_Change = SoundManagerCtrl.COMMON_SE_TAB_TAP;
	public const int SHOP_Exchange_Detail = SoundManagerCtrl.COMMON_SE_OPEN;
}
