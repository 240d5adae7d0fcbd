/// <summary>
/// 共通SEの一覧（C01 から順に SoundManagerCtrl.PlayCommonSE の番号 0 から）
/// </summary>
public enum SE_LIST
{
	C06_SE_COMMON_PAGE_OPEN = SoundManagerCtrl.COMMON_SE_OPEN,
	C07_SE_COMMON_PAGE_CLOSE = SoundManagerCtrl.COMMON_SE_CLOSE,
}
