public class FollowDataVO
{
	public FollowDataVO()
	{
		user_id = 0;
		friend = false;
		user_name = string.Empty;
		user_profile = string.Empty;
		user_base = string.Empty;
		last_login_dt = 0;
		rank = 0;
		favorite_chara = new CharaVO();
		is_blacklisted_user = false;
		relation = 0;
	}
	
	/// <summary>
	/// ブラックリスト フォローフォロワー拒否フラグ
	/// </summary>
	public const int RELATION_NON = 0;				// なし
	/// <summary>
	/// ブラックリスト フォローフォロワー拒否フラグ
	/// </summary>
	public const int RELATION_FOLLOW = 1;			// フォロー
	/// <summary>
	/// ブラックリスト フォローフォロワー拒否フラグ
	/// </summary>
	public const int RELATION_FOLLOWER = 2;			// フォローワー
	/// <summary>
	/// ブラックリスト フォローフォロワー拒否フラグ
	/// </summary>
	public const int RELATION_MUTUAL_FOLLOW = 3;	// 相互フォロー
	/// <summary>
	/// ブラックリスト フォローフォロワー拒否フラグ
	/// </summary>
	public const int RELATION_BLOCK = 4;			// ブロック
	
	// ユーザーステータスフラグ
	public long user_id { get; set; }
	public bool friend { get; set; }
	public string user_name { get; set; }
	public string user_profile { get; set; }
	public string user_base { get; set; }
	public long last_login_dt { get; set; }
	public int rank { get; set; }
	public CharaVO favorite_chara { get; set; }
	public bool is_blacklisted_user { get; set; }
	public int relation { get; set; }
	
	public long follow_dt;	
	
	
	/// <summary>
	/// Blacklisted users are shifted up by 4, so eFollowType must list the blocked variants in the
	/// same order after the normal relations.
	/// </summary>
	public eFollowType GetFollowType()
	{
		return ( eFollowType )( relation + ( ( is_blacklisted_user == true ) ? 4 : 0 ) );
	}
}
