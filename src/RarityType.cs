//! レアリティ種別の列挙
public enum RarityType
{
	/// <summary>
	/// Rarities step by ten, from NON at 0 up to UR at 40, leaving gaps between.
	/// </summary>
	NON	= 0
	, N = 10
	, R = 20
	, SR = 30
	, UR = 40
} ;
