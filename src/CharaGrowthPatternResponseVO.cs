/*
 * Carries one character's growth result: level and experience before and after, and the experience
 * gained. The gain is split into normal and friend-only material parts, each with a boosted total.
 * The same before-and-after data is kept for trust. Every member is set through the constructor,
 * whose arguments all default to empty, zero or null, or later through SetParam and
 * SetParamForTutorial; other code can only read them.
 */
using System.Collections.Generic;

/// <summary>
/// キャラクター 成長結果のレスポンスVO
/// </summary>
public class CharaGrowthPatternResponseVO
{
	/// <summary>
	/// コンストラクター
	/// </summary>
	public CharaGrowthPatternResponseVO(string a_chara_id = "", 
										string a_chara_group_id = "",
										int a_level_before = 0,
										int a_level_after = 0,
										long a_exp = 0,
										long a_exp_boost_effect = 0,
										long a_exp_buff = 0,
										long a_exp_buff_boost_effect = 0,
										long a_exp_before = 0,
										long a_exp_after = 0,
										List<long> a_exp_table = null,
										int a_trust_level_before = 0,
										int a_trust_level_after = 0,
										long a_trust_exp_before = 0,
										long a_trust_exp_after = 0,
										List<long> a_trust_exp_table = null)
	{
		chara_id					= a_chara_id;
		chara_group_id				= a_chara_group_id;
		level_before				= a_level_before;
		level_after					= a_level_after;
		exp							= a_exp;
		exp_boost_effect			= a_exp_boost_effect;
		exp_buff					= a_exp_buff;
		exp_buff_boost_effect		= a_exp_buff_boost_effect;
		exp_before					= a_exp_before;
		exp_after					= a_exp_after;
		// Stores the caller's list reference as is; when the argument is omitted, exp_table stays
		// null.
		exp_table					= a_exp_table;
		trust_level_before			= a_trust_level_before;
		trust_level_after			= a_trust_level_after;
		trust_exp_before			= a_trust_exp_before;
		trust_exp_after				= a_trust_exp_after;
		// Likewise null when omitted, until SetParam supplies a list.
		trust_exp_table				= a_trust_exp_table;
	}

	/// <summary>
	/// 成長キャラクターのID
	/// </summary>
	public string chara_id { get; private set; }

	/// <summary>
	/// 成長キャラクターの キャラグループID
	/// </summary>
	public string chara_group_id { get; private set; }
	
	/// <summary>
	/// 成長前のレベル
	/// </summary>
	public int level_before { get; private set; }

	/// <summary>
	/// 成長後のレベル
	/// </summary>
	public int level_after { get; private set; }

	/// <summary>
	/// 消費した経験値
	/// </summary>
	public long exp { get; private set; }

	/// <summary>
	/// 消費した経験値にブーストによるボーナスを加算した値
	/// </summary>
	public long exp_boost_effect { get; private set; }
	
	/// <summary>
	/// フレンド専用素材による経験値
	/// </summary>
	public long exp_buff { get; private set; }
	
	/// <summary>
	/// フレンド専用素材による経験値にブーストによるボーナスを加算した値
	/// </summary>
	public long exp_buff_boost_effect { get; private set; }

	/// <summary>
	/// 成長前の経験値
	/// </summary>
	public long exp_before { get; private set; }

	/// <summary>
	/// 成長後の経験値
	/// </summary>
	public long exp_after { get; private set; }

	/// <summary>
	/// 成長後の経験値テーブル
	/// </summary>
	public List<long> exp_table { get; private set; }

	/// <summary>
	/// 成長前の信頼レベル
	/// </summary>
	public int trust_level_before { get; private set; }

	/// <summary>
	/// 成長後の信頼レベル
	/// </summary>
	public int trust_level_after { get; private set; }

	/// <summary>
	/// 成長前の信頼経験値
	/// </summary>
	public long trust_exp_before { get; private set; }

	/// <summary>
	/// 成長後の信頼経験値
	/// </summary>
	public long trust_exp_after { get; private set; }

	/// <summary>
	/// 成長後の信頼経験値テーブル
	/// </summary>
	public List<long> trust_exp_table { get; private set; }

	/// <summary>
	/// パラメーターを後から設定
	/// </summary>
	public void SetParam(string a_chara_id = "", 
						int a_trust_level_before = 0,
						int a_trust_level_after = 0,
						long a_trust_exp_before = 0,
						long a_trust_exp_after = 0,
						List<long> a_trust_exp_table = null)
	{
		// Overwrites chara_id and every trust field, and any omitted argument resets its field to
		// the default. For example, SetParam(id) alone zeroes the trust levels and trust
		// experience and nulls trust_exp_table. The level, experience and chara_group_id values
		// from the constructor are left as they were.
		chara_id					= a_chara_id;
		trust_level_before			= a_trust_level_before;
		trust_level_after			= a_trust_level_after;
		trust_exp_before			= a_trust_exp_before;
		trust_exp_after				= a_trust_exp_after;
		trust_exp_table				= a_trust_exp_table;
	}

	/// <summary>
	/// チュートリアル用、強化結果パラメーターを設定
	/// </summary>
	/// <param name="a_chara_id"></param>
	public void SetParamForTutorial( string a_chara_id )
	{
		// Sets only chara_id and a new empty exp_table, so a reader of the table gets an empty
		// list rather than null; all other fields keep their earlier values.
		chara_id					= a_chara_id;
		exp_table					= new List<long>();
	}
}
