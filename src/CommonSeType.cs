/// <summary>
/// 共通 SE の番号（SoundManagerCtrl.PlayCommonSE に渡す COMMON_SE_* の別名）.
/// </summary>
public static class CommonSeType
{
	/// <summary>数の増減ボタン</summary>
	public const int MODIFY_CHANGE_NUM_BUTTON = SoundManagerCtrl.COMMON_SE_SELECT;
}
