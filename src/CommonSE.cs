/// <summary>
/// Common SE indices of SoundManagerCtrl.PlayCommonSE for menus.
/// </summary>
public static class CommonSE
{
	public static class TYPE
	{
		public const int MENU_OPEN = SoundManagerCtrl.COMMON_SE_OPEN;
		public const int MENU_CANCEL = SoundManagerCtrl.COMMON_SE_CANCEL;
	}
}
