/// <summary>
/// SE 番号の定義（SoundManagerCtrl.PlayCommonSE に渡す COMMON_SE_* の別名）.
/// </summary>
public static class SoundDefine
{
	/// <summary>戻る</summary>
	public const int SE_1008 = SoundManagerCtrl.COMMON_SE_CANCEL;
	/// <summary>キャラの体以外をタッチ</summary>
	public const int SE_1013 = SoundManagerCtrl.COMMON_SE_CHARA_TAP_FACE;
	/// <summary>キャラの体をタッチ</summary>
	public const int SE_1014 = SoundManagerCtrl.COMMON_SE_CHARA_TAP_OTHER;
}
