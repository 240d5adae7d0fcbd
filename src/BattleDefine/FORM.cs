namespace BattleDefine
{
	/// <summary>
	/// キャラの形態（クエスト結果に送る）
	/// </summary>
	public enum FORM
	{
		NORMAL = 0,
		BRING_OUT = 1,
	}
}
