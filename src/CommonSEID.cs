/// <summary>
/// ボタンを押したときの共通SEの番号（SoundManagerCtrl.PlayCommonSE に渡す）
/// </summary>
public static class CommonSEID
{
	/// <summary>
	/// Each value aliases a SoundManagerCtrl common SE number, so changing those constants changes
	/// these button sounds.
	/// </summary>
	public const int Push_OK		= SoundManagerCtrl.COMMON_SE_OK;
	public const int Push_Cancel	= SoundManagerCtrl.COMMON_SE_CANCEL;
	public const int Push_Conf		= SoundManagerCtrl.COMMON_SE_DECIDE;
}
