public partial class SoundManagerCtrl
{
	/// <summary>
	/// 操作ごとの共通SEの番号（PlayCommonSE に渡す）
	/// </summary>
	public enum BtID
	{
		FLICK = COMMON_SE_LISE_SCROLL,		// リストを弾いた
		PAGE_FLIP = COMMON_SE_PAGE_CHANGE,	// ページをめくった
	}

	/// <summary>
	/// 共通SEの番号（PlayCommonSE に渡す）
	/// </summary>
	public static class COMMON_SE
	{
		public const int TOUCH = COMMON_SE_SELECT;	// タッチした
	}

	/// <summary>
	/// バトルのメニューの共通SEの番号（uint にして PlayCommonSE に渡す）
	/// </summary>
	public enum CommonSE : uint
	{
		DECIDE = COMMON_SE_DECIDE,			// 決定
		CANCEL = COMMON_SE_CANCEL,			// キャンセル
		SUB_MENU = COMMON_SE_OPEN,			// サブメニューを開いた
		CLOSE_WINDOW = COMMON_SE_CLOSE,		// ウィンドウを閉じた
	}

	public void PlayCommonSE(uint type)
	{
		PlayCommonSE((int)type);
	}
}
