/// <summary>
/// キャラのアニメーション（エモート）をオンにするかオフにするかを選ぶダイアログ。
/// Init(オン, オフ) でボタンのコールバックを設定する
/// </summary>
public class EmoteOnOffDialogCtrl : StandardDialogCtrl
{
	/// <summary>
	/// 開くときにSEを鳴らすか
	/// </summary>
	public void SetPlaySe(bool a_IsPlay)
	{
		SetUseCustomSE(!a_IsPlay);
	}
}
