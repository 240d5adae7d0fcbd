/// <summary>
/// ログインボーナスの報酬1つ（種類、ID、アイテムの種類、個数）
/// </summary>
public class loginBonusRewardItemVO
{
	public string reward_type { get; set; }
	public string id { get; set; }
	public string type { get; set; }
	/// <summary>
	/// Only the count is numeric; the three identifiers are kept as strings.
	/// </summary>
	public int cnt { get; set; }
}
