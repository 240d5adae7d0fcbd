/// <summary>
/// 範囲判定の結果（BattleCollisionUtil.CheckInRangeResult から受け取る）
/// </summary>
public struct CollisionResult
{
	public bool IsHit;
	public UnityEngine.Vector3 Pos;

	/// <summary>
	/// Lets a CheckInRangeResult be assigned directly, copying only its hit flag and position.
	/// </summary>
	public static implicit operator CollisionResult(BattleCollisionUtil.CheckInRangeResult result)
	{
		return new CollisionResult { IsHit = result.IsHit, Pos = result.Pos };
	}
}
