/// <summary>
/// Trust levels start at 1, so a default value of 0 matches no named member.
/// </summary>
public enum CharacterTrustState : int
{
	Normal = 1,
	Like = 2,
	Love = 3
}
