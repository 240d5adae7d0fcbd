/// <summary>
/// サウンドの定数
/// </summary>
public static class SoundConst
{
	/// <summary>
	/// 共通SEの番号（SoundManagerCtrl.PlayCommonSE に渡す）
	/// </summary>
	public static class CUE_NAME_COMMON
	{
		public const int OK		= SoundManagerCtrl.COMMON_SE_OK;
		public const int DECIDE	= SoundManagerCtrl.COMMON_SE_DECIDE;
		public const int NG		= SoundManagerCtrl.COMMON_SE_ERROR;
	}
}
