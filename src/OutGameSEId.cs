/// <summary>
/// Common SE indices of SoundManagerCtrl.PlayCommonSE used by the out-game dialogs.
/// </summary>
public enum OutGameSEId
{
	OK = SoundManagerCtrl.COMMON_SE_OK,
	OPEN_COMMON_DIALOG = SoundManagerCtrl.COMMON_SE_OPEN,
	OPEN_CLOSE_COMMON_DIALOG = SoundManagerCtrl.COMMON_SE_CLOSE,
}
