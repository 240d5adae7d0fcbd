/*
 * Holds the character list's sort and filter state: a sort kind, an order mode, on/off flags per
 * element, per character type and per rarity, and a fixed element/type filter. The constructor
 * turns every element and rarity flag on. It leaves the type flags empty. Copy takes another
 * instance's state into fresh lists and then calls DisplayCharaSortType. That method rebuilds the
 * type labels and their grouped chara_type values from master data. It resets the type flags to
 * all-on whenever their count no longer matches the label count.
 */
using System.Collections.Generic;

public class CharaSortVO
{
	public enum eCharaSortElement
	{
		FILTER_ELEMENT_JIN = 0,
		FILTER_ELEMENT_GI,
		FILTER_ELEMENT_REI,
		FILTER_ELEMENT_CHI,
		FILTER_ELEMENT_SHIN,

		MAX
	}

	public enum eCharaSortKind
	{
		SORT_KIND_LEVEL = 0,
		SORT_KIND_HP,
		SORT_KIND_ATTACK,
		SORT_KIND_DEFENSE,
		SORT_KIND_TOTAL,
		SORT_KIND_LIMIT_OVER,
		SORT_KIND_GET_ORDER,
		SORT_KIND_TRUST_LEVEL,
		SORT_KIND_RARITY,

		COUNT,
	}

	public enum eCharaSortRarity
	{
		FILTER_RARITY_SR = 0,
		FILTER_RARITY_UR,

		COUNT
	}
	
	public const int SORT_ORDER_MODE_ASCENDING	= 0;
	public const int SORT_ORDER_MODE_DESCENDING = 1;

	public CharaSortVO()
	{
		// Kind 0 is SORT_KIND_LEVEL and order mode 1 is SORT_ORDER_MODE_DESCENDING, so a new
		// instance sorts by level, descending.
		m_SortKind = 0;
		m_SortOrderMode = 1;
		m_CharaFilterType = new List<string>();
		m_CharaFilterTypeID = new List<CharaSortFilterType>();
		
		// 属性フィルターは全てOnにする
		m_ElementFilter = new List<bool>();
		for( int i = 0 ; i < ( int )eCharaSortElement.MAX ; i++ )
		{
			m_ElementFilter.Add( true );
		}
		
		// Starts empty; DisplayCharaSortType sees count 0 and fills it with one true per type
		// label.
		m_TypeFilter = new List<bool>();
		
		m_RarityFilter = new List<bool>();
		for( int i = 0 ; i < ( int )eCharaSortRarity.COUNT ; ++i )
		{
			m_RarityFilter.Add( true );
		}
		m_FixedSortFilter = new FixedSortFilter();
	}

	/// <summary>
	/// ソート種別
	/// </summary>
	public int m_SortKind { get; set; }
	
	/// <summary>
	/// 昇順・降順ソート
	/// </summary>
	public int m_SortOrderMode { get; set; }
	
	/// <summary>
	/// 職種フィルター
	/// </summary>
	public List<string> m_CharaFilterType { get; set; }
	/// <summary>
	/// Parallel to m_CharaFilterType: the group at index i collects every chara_type whose master
	/// row shows the label at index i.
	/// </summary>
	public List<CharaSortFilterType> m_CharaFilterTypeID { get; set; }
	
	/// <summary>
	/// 属性フィルター
	/// </summary>
	public List<bool> m_ElementFilter { get; set; }
	
	/// <summary>
	/// タイプフィルター
	/// </summary>
	public List<bool> m_TypeFilter { get; set; }

	/// <summary>
	/// レアリティフィルター
	/// </summary>
	public List<bool> m_RarityFilter { get; set; }

	public FixedSortFilter m_FixedSortFilter { get; set; }

	/// <summary>
	/// 指定されたソート状態をコピーする
	/// </summary>
	/// <param name="a_CharaSortVO"></param>
	public void Copy( CharaSortVO a_CharaSortVO )
	{
		m_SortKind = a_CharaSortVO.m_SortKind;
		m_SortOrderMode = a_CharaSortVO.m_SortOrderMode;
		
		// New lists are built so that later flag changes on either instance do not reach the
		// other.
		m_ElementFilter = new List<bool>();
		for( int i = 0 ; i < a_CharaSortVO.m_ElementFilter.Count ; i++ )
		{
			m_ElementFilter.Add( a_CharaSortVO.m_ElementFilter[ i ] );
		}
		m_TypeFilter = new List<bool>();
		for( int i = 0 ; i < a_CharaSortVO.m_TypeFilter.Count ; i++ )
		{
			m_TypeFilter.Add( a_CharaSortVO.m_TypeFilter[ i ] );
		}
		m_RarityFilter = new List<bool>();
		for( int i = 0 ; i < a_CharaSortVO.m_RarityFilter.Count ; ++i )
		{
			m_RarityFilter.Add( a_CharaSortVO.m_RarityFilter[ i ] );
		}
		// Values are copied into this instance's own FixedSortFilter rather than sharing the
		// source object.
		m_FixedSortFilter.element = a_CharaSortVO.m_FixedSortFilter.element;
		m_FixedSortFilter.type = a_CharaSortVO.m_FixedSortFilter.type;
		
		//リストタイプが少し違うので、再表示用の配列を作りなおす
		DisplayCharaSortType();
	}
	
	/// <summary>
	/// キャラソート種別リストを取得し、再表示用の配列を作り直す
	/// </summary>
	public void DisplayCharaSortType()
	{
		List<chara_sort_mast_VO> allsort = chara_sort_mast_Proxy.m_chara_sort_mast_VOs.elements;
		List<chara_mast_VO> allchara = chara_mast_Proxy.m_chara_mast_VOs.elements;
		m_CharaFilterType.Clear();
		m_CharaFilterTypeID.Clear();
		for( int j = 0; j < allsort.Count; j++ )
		{
			//すでにリストにある場合
			if ( m_CharaFilterType.Contains( allsort[j].description ) )
			{
				// No character lookup is done here: a repeated description's chara_type joins the
				// most recently added group. This holds whether or not any character uses that
				// type.
				m_CharaFilterTypeID[m_CharaFilterTypeID.Count-1].types.Add(allsort[j].chara_type);
			}
			//存在しないかもしれないので確認
			else
			{
				// 存在しているかチェックを掛ける
				for( int k = 0; k < allchara.Count; k++ )
				{
					// A description is added only once some character in chara_mast has that
					// chara_type. Otherwise the row is skipped, and a later row with the same
					// description may still start the group.
					if( allsort[ j ].chara_type == allchara[ k ].chara_type )
					{
						string charaType = allsort[ j ].chara_type;
						this.m_CharaFilterType.Add( allsort[ j ].description );
						this.m_CharaFilterTypeID.Add(new CharaSortFilterType(charaType));
						break;
					}
				}
			}
		}
		
		// Example: flags saved for 5 types against 6 labels now gives 6 fresh true flags, dropping
		// the earlier choices. Matching counts keep the flags as they are.
		if( this.m_TypeFilter.Count == 0 || this.m_TypeFilter.Count != this.m_CharaFilterType.Count )
		{
			this.m_TypeFilter.Clear();
			for( int i = 0; i < this.m_CharaFilterType.Count; ++i )
			{
				this.m_TypeFilter.Add( true );
			}
		}
	}
}
