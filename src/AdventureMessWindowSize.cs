/// <summary>
/// メッセージ枠の大きさ・高さ・位置の種類.
/// </summary>
public class AdventureMessWindowSize
{
	/// <summary>
	/// 1行の文字数(20文字まで / それ以上).
	/// </summary>
	public enum eMwinSize
	{
		eSize20,
		eSize25,
	}

	/// <summary>
	/// 行数(2行まで / 3行).
	/// </summary>
	public enum eMwinIdt
	{
		eIdt2,
		eIdt3,
	}

	/// <summary>
	/// 位置(ScriptCommandConst.WindowPosition に対応).
	/// </summary>
	public enum eMwinPos
	{
		ePosC,
		ePosL,
		ePosR,
		ePosP,
		ePosT,
	}
}
