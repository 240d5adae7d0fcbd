// パラメータ種別
public enum ParamType
{
	/// <summary>
	/// Values run from Hp at 0 to Luck at 5.
	/// </summary>
	Hp = 0
	,Attack
	,Defence
	,Speed
	,Tech
	,Luck
}

// アチーブメント種別の列挙
public enum eAchievementType
{
	/// <summary>
	/// The sentinels UNDEFINED at -99 and NONE at -1 sit below GENERAL at 0.
	/// </summary>
	UNDEFINED = -99
	,NONE = -1
	,GENERAL = 0
	,QUEST
	,REQUEST
	,POWERUP
	,COLLECT
	,CRUSADE
	,LEVEL
	,BOOKS
	,GACHA
	,SNS
}
