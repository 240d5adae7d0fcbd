/// <summary>
/// サウンドの定数
/// </summary>
public static class SoundConstants
{
	/// <summary>
	/// 共通SEの番号（SoundManagerCtrl.PlayCommonSE に渡す）
	/// </summary>
	public static class CommonSE
	{
		public const int OK				= SoundManagerCtrl.COMMON_SE_OK;
		public const int CANCEL			= SoundManagerCtrl.COMMON_SE_CANCEL;
		public const int START			= SoundManagerCtrl.COMMON_SE_DECIDE;
		public const int SHOP_AMOUNT	= SoundManagerCtrl.COMMON_SE_SELECT;
	}
}
