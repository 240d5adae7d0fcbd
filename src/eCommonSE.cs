/// <summary>
/// 共通SEの番号（SoundManagerCtrl.PlayCommonSE に渡す。SoundManagerCtrl.COMMON_SE_* と同じ値）
/// </summary>
public enum eCommonSE
{
	BIG_BUTTON = SoundManagerCtrl.COMMON_SE_DECIDE,
	SELECT = SoundManagerCtrl.COMMON_SE_SELECT,
}
