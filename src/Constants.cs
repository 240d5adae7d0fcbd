/// <summary>
/// 表の定数.
/// </summary>
public static class Constants
{
	public static class TableConstant
	{
		/// <summary>共通 SE の番号（SoundManagerCtrl.PlayCommonSE に渡す COMMON_SE_* の別名）</summary>
		public static class COMMON_SE
		{
			public const int ENTER_1 = SoundManagerCtrl.COMMON_SE_DECIDE;
			public const int CANCEL = SoundManagerCtrl.COMMON_SE_CANCEL;
			public const int OPEN = SoundManagerCtrl.COMMON_SE_OPEN;
			public const int CLOSE = SoundManagerCtrl.COMMON_SE_CLOSE;
		}
	}
}
