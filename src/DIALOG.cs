/// <summary>
/// 共通ダイアログの窓の種類（CommonDialogCtrl.OpenRq の最初の引数。ボタンの数）
/// </summary>
public enum DIALOG
{
	ONE_BUTTON = 1,
	TWO_BUTTON,
	THREE_BUTTON,
}
