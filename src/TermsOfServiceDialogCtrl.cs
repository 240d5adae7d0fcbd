/// <summary>
/// 利用規約の同意ダイアログ
/// </summary>
public class TermsOfServiceDialogCtrl : StandardDialogCtrl
{
	/// <summary>
	/// 開くときにSEを鳴らすか
	/// </summary>
	public void SetPlaySe(bool a_IsPlay)
	{
		SetUseCustomSE(!a_IsPlay);
	}
}
