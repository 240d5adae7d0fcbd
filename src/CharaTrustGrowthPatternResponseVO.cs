/*
 * Records a character's trust level and trust experience before and after awakening, together with
 * the experience table per trust level. Values can only be set through the constructor. Its
 * defaults give an empty id, zero levels and experience, and a null table.
 */
using System.Collections.Generic;

public class CharaTrustGrowthPatternResponseVO
{
	public CharaTrustGrowthPatternResponseVO( string a_chara_id = "", int a_trust_level_before = 0, int a_trust_level_after = 0, long a_trust_exp_before = 0, long a_trust_exp_after = 0, List<long> a_trust_exp_table = null )
	{
		this.chara_id = a_chara_id;
		this.trust_level_before = a_trust_level_before;
		this.trust_level_after = a_trust_level_after;
		this.trust_exp_before = a_trust_exp_before;
		this.trust_exp_after = a_trust_exp_after;
		// The list reference is stored as passed, so later changes to the caller's list show here;
		// it is null when omitted.
		this.trust_exp_table = a_trust_exp_table;
	}
	/// <summary>
	/// キャラID
	/// </summary>
	public string chara_id { get; private set; }
	
	/// <summary>
	/// 覚醒前の親密度レベル
	/// </summary>
	public int trust_level_before { get; private set; }
	
	/// <summary>
	/// 覚醒後の親密度レベル
	/// </summary>
	public int trust_level_after { get; private set; }
	
	/// <summary>
	/// 覚醒前の親密度経験値
	/// </summary>
	public long trust_exp_before { get; private set; }
	
	/// <summary>
	/// 覚醒後の親密度経験値
	/// </summary>
	public long trust_exp_after { get; private set; }
	
	/// <summary>
	/// 親密度レベルごとの経験値テーブル.
	/// </summary>
	public List<long> trust_exp_table { get; private set; }
}
