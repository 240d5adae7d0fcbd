/// <summary>
/// 画面ごとの共通 SE の番号（SoundManagerCtrl.PlayCommonSE に渡す COMMON_SE_* の別名）.
/// </summary>
public static class SoundType
{
	/// <summary>購入・誕生日登録などのカード型ダイアログ</summary>
	public static class IdCard
	{
		public static class SoundCommonSE
		{
			public const int PURCHASE_OPEN = SoundManagerCtrl.COMMON_SE_OPEN;
			public const int PURCHASE_CLOSE = SoundManagerCtrl.COMMON_SE_CLOSE;
			public const int PURCHASE = SoundManagerCtrl.COMMON_SE_DECIDE;
			public const int PURCHASE_CONFIRM = SoundManagerCtrl.COMMON_SE_OK;
			public const int CLOSE = SoundManagerCtrl.COMMON_SE_CANCEL;
		}
	}
}
