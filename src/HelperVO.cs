using System;

/// <summary>
/// A player who can help in a quest (QuestHelper's helper_list[]): who they are, how they relate to the player, their
/// favorite characters, and the one of them picked to help.
/// </summary>
public class HelperVO
{
	public HelperVO()
	{
		helper_token = string.Empty;
		user_name = string.Empty;
		user_profile = string.Empty;
		user_base = string.Empty;
		favorite = new FavoriteVO();
	}

	/// <summary>The tutorial's helper: the fourth character of the tutorial party.</summary>
	public HelperVO(tutorial_party_mast_VO a_tutorial_party) : this()
	{
		CharaVO chara = new CharaVO();
		chara.SetupForTutorial(a_tutorial_party.chara4_id, a_tutorial_party.chara4_lv, a_tutorial_party.CreateChara4Slots());
		favorite = new FavoriteVO(chara);
	}

	public string helper_token { get; set; }
	public int relation { get; set; }
	public long user_id { get; set; }
	public string user_name { get; set; }
	public string user_profile { get; set; }
	public string user_base { get; set; }
	public long last_login_dt { get; set; }
	public int rank { get; set; }
	public FavoriteVO favorite { get; set; }

	/// <summary>Which favorite character of the helper is picked.</summary>
	public FavoriteCharaIndex m_HelperFavoriteCharaIndex { get; set; }

	/// <summary>The picked character (the main favorite when that slot is empty).</summary>
	public CharaVO m_HelperChara
	{
		get { return favorite.GetCharaVO(m_HelperFavoriteCharaIndex, true); }
	}

	private TimeSpan SinceLastLogin
	{
		get { return TimeUtil.GetNowUnixDateTime() - TimeUtil.ConvertUnixtimeToLocalDateTime(last_login_dt); }
	}

	/// <summary>Whole days since the helper last played.</summary>
	public int m_LastLoginDay
	{
		get { return SinceLastLogin.Days; }
	}

	/// <summary>Whole hours since the helper last played.</summary>
	public int m_LastLoginHours
	{
		get { return (int)SinceLastLogin.TotalHours; }
	}

	/// <summary>Whole minutes since the helper last played.</summary>
	public int m_LastLoginMinutes
	{
		get { return (int)SinceLastLogin.TotalMinutes; }
	}
}
