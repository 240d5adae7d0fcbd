// プレイヤーの状態
public enum SakashoPlayerStatus
{
	/// <summary>
	/// NewPlayer is 0, and ContinuePlayer and TakeoverPlayer follow as 1 and 2.
	/// </summary>
	NewPlayer = 0,
	ContinuePlayer,
	TakeoverPlayer,
}
