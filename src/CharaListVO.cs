using System.Collections.Generic;

/// <summary>
/// キャラクターリスト VO
/// </summary>
public class CharaListVO
{
	/// <summary>
	/// コンストラクター
	/// </summary>
	public CharaListVO()
	{
		chara = new List<CharaVO>();
		favorite_chara_id = string.Empty;
	}

	/// <summary>
	/// キャラクターリスト
	/// </summary>
	public List<CharaVO> chara { get; set; }

	/// <summary>
	/// お気に入りのキャラクター id
	/// </summary>
	public string favorite_chara_id { get; set; }

	public string favorite_chara_group_id { get; set; }

	/// <summary>
	/// キャラ idでキャラを検索
	/// </summary>
	/// <param name="chara_id"></param>
	/// <returns></returns>
	public CharaVO GetCharaVOByCharaId( string chara_id )
	{
		// Returns the first match, or null when no character has this ID.
		for( int i = 0; i < chara.Count; i++ )
		{
			if( chara[i].chara_id == chara_id )
			{
				return chara[i];
			}
		}
		return null;
	}

	/// <summary>
	/// キャラグループ idで キャラデータを返す
	/// </summary>
	/// <param name="chara_group_id"></param>
	/// <returns></returns>
	public CharaVO GetCharaVOByCharaGroupId(string chara_group_id)
	{
		// Returns the first character in the group, or null when none is found.
		for( int i = 0; i < chara.Count; i++ )
		{
			if( chara[i].chara_group_id == chara_group_id )
			{
				return chara[i];
			}
		}
		return null;
	}

	/// <summary>
	/// マスターレアリティ URのキャラクターを持っているか
	/// </summary>
	/// <returns>URのキャラクターを持っていればtrueを返す</returns>
	public bool IsHasRarityUR()
	{
		for (int i = 0; i < chara.Count; i++)
		{
			// 40 is the UR rarity value, the same as AccessoryVO.RARITY_UR. This reads the master
			// VO, so it must be loaded for every character.
			if (chara[i].m_chara_mast_VO.rarity == 40u)
			{
				return true;
			}
		}
		return false;
	}
}
