/*
 * Stores follow list sort settings: sort kind, order mode, and one visibility flag per
 * ViewFilter_Type value.
 */
using System.Collections.Generic;

//--------------------------------------------------------------------------------
/// <summary>
/// フォローリストソートVO
/// </summary>
//--------------------------------------------------------------------------------
public class FollowSortVO
{
	public FollowSortVO()
	{
		m_SortKind = 0;
		m_SortOrderMode = 0;
		m_ViewFilter = new List<bool>();
		
		// Adds one true flag per filter type below Max, so with only BlockList defined the list
		// holds a single true.
		for( int i = 0; i < (int)ViewFilter_Type.Max; i++ )
		{
			m_ViewFilter.Add( true );
		}
	}
	
	public enum FollowSort_Order
	{
		DESCENDING = 0,		// 降順
		ASCENDING  = 1,		// 昇順
	}

	// ソート設定状態保存封筒タイプ
	public enum FollowSortVOSaveType
	{
		FOLLOW	= 0,
		SEARCH	= 1,
	}

	public enum ViewFilter_Type
	{
		BlockList = 0,
		Max,
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// ソートの基準()
	/// </summary>
	//--------------------------------------------------------------------------------
	public int m_SortKind { get; set; }				// ソートの基準(降順、昇順等)
	public int m_SortOrderMode { get; set; }		// 昇順か降順
	public List<bool> m_ViewFilter { get; set; }	// フィルター
	
	
	/// <summary>
	/// Copies the sort values and builds a new filter list, so later edits to either object's flags
	/// do not affect the other. The source list must be non-null.
	/// </summary>
	public void Copy( FollowSortVO a_FollowSortVO )
	{
		m_SortKind = a_FollowSortVO.m_SortKind;
		m_SortOrderMode = a_FollowSortVO.m_SortOrderMode;
		m_ViewFilter = new List<bool>();
		
		for( int i = 0; i < a_FollowSortVO.m_ViewFilter.Count; i++ )
		{
			m_ViewFilter.Add( a_FollowSortVO.m_ViewFilter[i] );
		}
	}
}
