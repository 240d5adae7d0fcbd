/// <summary>
/// バトルUIの Animator のトリガー名
/// </summary>
public enum AnimTrigger
{
	Open,
	Close,
	Count,
	Count10,
	DamageRate,
	Effect,
	Guard,
	Heal,
	Just,
	JustOpen,
}
