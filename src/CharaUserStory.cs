/*
 * Tracks a character's stories in three lists, main, sub and costume. Each entry holds a scenario
 * id, open and read flags, a costume item id and its unlock condition record from master data.
 * UpdateReadFlag marks the first entry matching a scenario id, searching main, then sub, then
 * costume. The count and new-story checks group main with costume and treat sub on its own. The
 * counts include an entry only once its condition record is set, as GetClientMaster does.
 */
using System.Collections.Generic;

public class CharaStoryListVO
{
	public List<CharaStoryVO> main { get; set; }			// メインSTORY
	public List<CharaStoryVO> sub { get; set; }				// サブSTORY
	public List<CharaStoryVO> costume { get; set; }			// コスチュームSTORY
	
	public CharaStoryListVO()
	{
		main = new List<CharaStoryVO>();
		sub = new List<CharaStoryVO>();
		costume = new List<CharaStoryVO>();
	}
	
	/*================================================================================*/
	public void UpdateReadFlag( string scenarioEventId )
	{
		// サーバーから取得したシナリオIDでキー検索し、既読フラグを立てる
		for( int index = 0 ; index < main.Count ; ++index )
		{
			// Returns at the first match, so a duplicate id in the same or a later list stays
			// unread. An id found nowhere changes nothing.
			if( main[ index ].scenario_id == scenarioEventId )
			{
				main[ index ].read = true;
				return;
			}
		}
		for( int index = 0 ; index < sub.Count ; ++index )
		{
			if( sub[ index ].scenario_id == scenarioEventId )
			{
				sub[ index ].read = true;
				return;
			}
		}
		for( int index = 0 ; index < costume.Count ; ++index )
		{
			if( costume[ index ].scenario_id == scenarioEventId )
			{
				costume[ index ].read = true;
				return;
			}
		}
	}

	/*================================================================================*/
	/// <summary>
	/// 新ストーリー有、無チェック
	/// </summary>
	/// <param name="type">チェック対象STORYタイプ</param>
	/// <returns>true 新ストーリー有</returns>
	public bool IsExistNewStory(STORY_TYPE type = STORY_TYPE.MAIN)
	{
		// MAIN
		if (type != STORY_TYPE.SUB)
		{
			// 開封済み って言われているストーリーの中で
			// 未読のストーリーを持っているか調べる
			if (main.Exists(x => x.open == true && x.read == false))
			{
				// Every type except SUB, including COSTUME, checks main and costume together.
				return true;
			}
			
			// 開封済み って言われているコスチュームストーリーの中で
			// 未読のストーリーを持っているか調べる
			if (costume.Exists(x => x.open == true && x.read == false))
			{
				return true;
			}
		}
		else
		{
			// 開封済み って言われているストーリーの中で
			// 未読のストーリーを持っているか調べる
			if (sub.Exists(x => x.open == true && x.read == false))
			{
				return true;
			}
		}
		
		// Unlike GetUnreadStoryCnt, these checks do not skip entries lacking a condition record.
		// So this can return true while the unread count is 0.
		return false;
	}
	
	public enum STORY_TYPE
	{
		MAIN	= 0,
		SUB		= 1,
		COSTUME	= 2,
	}
	
	/// <summary>
	/// 開放済みの物語の数
	/// </summary>
	/// <returns></returns>
	public int GetOpenedStoryCntByDisplayMode( CharaStoryListVO.STORY_TYPE type = STORY_TYPE.MAIN )
	{
		int num = 0;
		// Only MAIN selects main plus costume; SUB and COSTUME both count the sub list alone.
		if( type == CharaStoryListVO.STORY_TYPE.MAIN )
		{
			num += this.GetOpenedStoryCnt( main );
			num += this.GetOpenedStoryCnt( costume );
		}
		else
		{
			num += this.GetOpenedStoryCnt( sub );
		}
		return num;
	}
	
	private int GetOpenedStoryCnt( List<CharaStoryVO> list )
	{
		int num = 0;
		for( int index = 0; index < list.Count; ++index )
		{
			// An entry without a condition record is left out even when open is true.
			if( list[ index ].m_chara_story_condition_mast_VO == null )
			{
				continue;
			}
			
			if( list[ index ].open == true )
			{
				++num;
			}
		}
		return num;
	}
	
	/// <summary>
	/// 開放済みで未読の物語の数
	/// </summary>
	/// <returns></returns>
	public int GetUnreadStoryCntByDisplayMode( CharaStoryListVO.STORY_TYPE type = STORY_TYPE.MAIN )
	{
		int num = 0;
		// Same grouping as GetOpenedStoryCntByDisplayMode: COSTUME falls to the sub branch.
		if( type == CharaStoryListVO.STORY_TYPE.MAIN )
		{
			num += this.GetUnreadStoryCnt( main );
			num += this.GetUnreadStoryCnt( costume );
		}
		else
		{
			num += this.GetUnreadStoryCnt( sub );
		}
		return num;
	}
	
	private int GetUnreadStoryCnt( List<CharaStoryVO> list )
	{
		int num = 0;
		for( int index = 0; index < list.Count; ++index )
		{
			if( list[ index ].m_chara_story_condition_mast_VO == null )
			{
				continue;
			}
			
			// Example: three loaded entries flagged open/read, open/unread and closed/unread give
			// a count of 1.
			if( list[ index ].open == true && list[ index ].read == false )
			{
				++num;
			}
		}
		return num;
	}
}

/// <summary>
/// One story entry; its unlock condition record is fetched on demand by GetClientMaster.
/// </summary>
public class CharaStoryVO
{
	public CharaStoryVO()
	{
		scenario_id = string.Empty;		// シナリオのID
		open = false;					// 開放済みか？
		read = false;					// 既読か？
		costume_id = string.Empty;		// コスチュームのアイテムID
	}
	
	public string scenario_id { get; set; }		// シナリオのID
	public bool open { get; set; }				// 開放済みか？
	public bool read { get; set; }				// 既読か？
	public string costume_id { get; set; }		// コスチュームのアイテムID

	public chara_story_condition_mast_VO m_chara_story_condition_mast_VO { get; set; }	// 解放条件はここから

	public static readonly string SCENARIO_TYPE_MAIN = "main";
	public static readonly string SCENARIO_TYPE_SUB = "sub";
	public static readonly string SCENARIO_TYPE_COSTUME = "cos";
	
	/*================================================================================*/
	/// <summary>
	/// クライアントマスターから必要なデータの取得
	/// </summary>
	public void GetClientMaster()
	{
		// Fetches only while null, so a loaded record stays even if scenario_id changes later. A
		// null lookup result is retried on the next call.
		if( m_chara_story_condition_mast_VO == null )
		{
			m_chara_story_condition_mast_VO = chara_story_condition_mast_Proxy.Get_chara_story_condition_mast_VOs_From_scenario_id( this.scenario_id );
		}
	}
	
	/// <summary>
	/// 該当シナリオのアイテム名を返す
	/// </summary>
	/// <returns></returns>
	public string GetCostumeName()
	{
		// The name is looked up from master data on every call, keyed by costume_id.
		return item_mast_Proxy.GetItemNameFromID( this.costume_id );
	}
}
