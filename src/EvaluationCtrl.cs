/// <summary>
/// クリア評価（1～3、3 が最高）。受けたダメージの割合と、目標時間内のクリアで上がる。
/// </summary>
public static class EvaluationCtrl
{
	/// <summary>この割合以下の被ダメージなら評価が上がる</summary>
	private const float DAMAGE_RATE_BORDER = 0.5f;

	/// <summary>
	/// evaluationType 0: ダメージと時間の両方、1: ダメージのみ、2: 時間のみで評価する。aimTime が 0 以下なら時間は満たしたものとする。
	/// </summary>
	public static int CalcEvaluation(float receiveDamage, int totalMaxHp, long clearTime, float aimTime, int evaluationType)
	{
		// A non-positive max HP counts as passing. For example, 40 damage against 100 HP is 0.4,
		// which is within 0.5.
		bool isDamageOk = totalMaxHp <= 0 || receiveDamage / totalMaxHp <= DAMAGE_RATE_BORDER;
		bool isTimeOk = aimTime <= 0f || clearTime <= aimTime;
		switch (evaluationType)
		{
			case 1:
				return isDamageOk ? 3 : 1;
			case 2:
				return isTimeOk ? 3 : 1;
			default:
				// Scores 1 plus one for each passed check, so passing damage and failing time
				// gives 2.
				return 1 + (isDamageOk ? 1 : 0) + (isTimeOk ? 1 : 0);
		}
	}
}
