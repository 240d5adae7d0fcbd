/// <summary>
/// 共通ダイアログの種類（CommonDialogCtrl.OpenRq の最初の引数。窓の形を選ぶ番号）
/// </summary>
public enum CommonDialogType
{
	Ok = 1,		// 閉じる／OKだけ
	Error,		// エラー
	Right,		// 右ボタンで進む確認
	Any,		// ボタン自由
}
