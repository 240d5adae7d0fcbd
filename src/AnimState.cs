/// <summary>
/// バトルUIの Animator のステート名
/// </summary>
public enum AnimState
{
	Count10,
	CloseLoop,
}
