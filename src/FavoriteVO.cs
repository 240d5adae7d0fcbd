/*
 * Keeps favorite characters in a fixed array indexed by FavoriteCharaIndex; only the MAIN slot is
 * filled at construction.
 */
using UnityEngine;

/// <summary>
/// お気に入りVO
/// </summary>
public class FavoriteVO
{
	public FavoriteVO( CharaVO a_main_chara = null )
	{
		chara_array = new CharaVO[ (int)FavoriteCharaIndex.MAX ];
		chara_array[ (int)FavoriteCharaIndex.MAIN ] = a_main_chara;
	}
	
	public CharaVO[] chara_array { get; set; }
	public CharaVO GetCharaVO( FavoriteCharaIndex a_index = FavoriteCharaIndex.MAIN, bool isProxy = false )
	{
		// With isProxy true, an empty slot falls back to the MAIN character, which may itself be
		// null.
		if ( isProxy == true && chara_array[ (int)a_index ] == null )
		{
			return chara_array[ (int)FavoriteCharaIndex.MAIN ];
		}
		else
		{
			return chara_array[ (int)a_index ];
		}
	}
	
	
	public FavoriteCharaIndex FindCharaIndex( string a_chara_id, FavoriteType a_favorite_type )
	{
		for ( int i = 0; i < (int)FavoriteCharaIndex.MAX; i++ )
		{
			FavoriteCharaIndex type = ( FavoriteCharaIndex )i;
			
			// 集計対象の種類でない
			if ( ( type.ToFavoriteType() ) != a_favorite_type ) continue;
			
			if ( chara_array[i] == null ) continue;

			if ( chara_array[i].chara_id == a_chara_id )
			{
				return type;
			}
		}

		// MAX serves as the not-found result, reached after skipping slots of another favorite
		// type and empty slots.
		return FavoriteCharaIndex.MAX;
	}
}
