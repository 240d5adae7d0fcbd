/// <summary>
/// Google Play Games の実績ID（gpgs_type 1 が achievements[0]）。このビルドには登録された実績がない
/// </summary>
public static class GPGSIds
{
	public static readonly string[] achievements = new string[0];
}
