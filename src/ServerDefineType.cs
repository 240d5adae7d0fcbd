/// <summary>
/// The game server a build talks to. Saved by name in PlayerPrefs (MemberProxy.SaveServerDefine), so names must stay.
/// </summary>
public enum ServerDefineType
{
	None,
	Live,
	Review,
	Stage,
	Staging2,
	Stage2,
	Stage3,
	Dev3,
	Dev4,
	Stage4,
	Stage5,
	Stage6,
	Stage7,
	Stage8,
	Stage9,
	Stage10,
	Asia,
}
