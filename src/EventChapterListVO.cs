/*
 * Holds one event's chapter list and display data. This covers type and id, Unix from and to
 * times, per-chapter QuestListVO entries, image URLs with their last-update times, event points
 * and rewards, and an optional campaign. Chapters can be looked up by id or by number. The
 * matching event_control master is fetched by event_id on request, and IsInEventTime compares the
 * period with the server-adjusted current time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventChapterListVO
{
	/// <summary>
	/// Strings and lists start empty, but help_image_urls and actPointCampaignVO start null, so
	/// callers must check those two.
	/// </summary>
	public EventChapterListVO()
	{
		event_type = string.Empty;
		event_id = string.Empty;
		from_time = 0;
		to_time = 0;
		chapter = new List<QuestListVO>();
		webview_url = string.Empty;
		chapter_image_url = string.Empty;
		bg_image_url = string.Empty;
		help_image_urls = null;
		boss_image_url = string.Empty;
		total_event_point = 0;
		event_point_rewards = new List<ScenarioEventPointRewardVO>();
		actPointCampaignVO = null;
		data_update_time = 0;
		chapter_data_last_update_time = 0L;
		bg_data_last_update_time = 0L;
		help_data_last_update_time = 0L;
		boss_data_last_update_time = 0L;
	}

	public string event_type { get; set; }
	public string event_id { get; set; }
	public long from_time { get; set; }
	public long to_time { get; set; }
	public List<QuestListVO> chapter { get; set; }
	public string webview_url { get; set; }
	public string chapter_image_url { get; set; }
	public string bg_image_url { get; set; }
	public string[] help_image_urls { get; set; }
	public string boss_image_url { get; set; }
	public long data_update_time { get; set; }
	public long chapter_data_last_update_time { get; set; }
	public long bg_data_last_update_time { get; set; }
	public long help_data_last_update_time { get; set; }
	public long boss_data_last_update_time { get; set; }
	public int total_event_point { get; set; }
	public List<ScenarioEventPointRewardVO> event_point_rewards { get; set; }
	public QuestCampaignVO actPointCampaignVO { get; set; }
	public event_control_mast_VO m_event_control_mast_VO { get; set; }


/// <summary>
/// event_control_master_numberと一致するマスタの取得
/// </summary>
	public void GetClientMaster()
	{
		// Overwrites m_event_control_mast_VO with whatever the proxy returns for the current
		// event_id, so it must run after event_id is set.
		m_event_control_mast_VO = event_control_mast_Proxy.GetEventControlMastFromEventId( event_id ) ;
	}
	/// <summary>
	/// すでにチャプター一覧は取得済みか調べます。
	/// </summary>
	/// <param name="chapter_id">章ID</param>
	/// <returns>すでにチャプター一覧に存在すればtrue,そうでければfalse</returns>
	public bool IsExistQuestListByChapterId( string chapter_id )
	{
		// List.Exists stops at the first chapter whose chapter_id matches; an empty list gives
		// false.
		return chapter.Exists(delegate(QuestListVO x) {
			return x.chapter_id == chapter_id;
		});
	}

	/// <summary>
	/// すでにチャプター一覧は取得済みか調べます。
	/// </summary>
	/// <param name="chapter_no">章番号</param>
	/// <returns>すでにチャプター一覧に存在すればtrue,そうでければfalse</returns>
	public bool IsExistQuestListByChapterNo( int chapter_no )
	{
		return chapter.Exists(delegate(QuestListVO x) {
			return x.chapter_no == chapter_no;
		});
	}

	/// <summary>
	/// 章の一覧から章IDでクエスト一覧情報を検索して取得します。
	/// </summary>
	/// <param name="chapter_id">章ID</param>
	/// <returns>クエスト一覧情報</returns>
	public QuestListVO GetQuestListVOByChapterId( string chapter_id )
	{
		// A linear scan that returns the first match, or null when nothing matches or the list is
		// empty. With duplicate ids only the earliest entry is reachable.
		for ( int i = 0; i < chapter.Count; i++ )
		{
			if ( chapter[i].chapter_id == chapter_id )
			{
				return chapter[i];
			}
		}
		return null;
	}

	/// <summary>
	/// 章の一覧から章番号でクエスト一覧情報を検索して取得します。
	/// </summary>
	/// <param name="chapter_no">章番号</param>
	/// <returns>クエスト一覧情報</returns>
	public QuestListVO GetQuestListVOByChapterNo( int chapter_no )
	{
		// The same first-match scan as the id lookup, keyed on chapter_no.
		for ( int i = 0; i < chapter.Count; i++ )
		{
			if ( chapter[i].chapter_no == chapter_no )
			{
				return chapter[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// 開催期間内かチェックを行う
	/// </summary>
	/// <returns><c>true</c>, if in event time was ised, <c>false</c> otherwise.</returns>
	public bool IsInEventTime()
	{
		// Both bounds are converted from Unix time to local DateTime, and the event is active only
		// strictly between them. If now equals from_time, the first difference is 0 and the method
		// returns false; the same holds at to_time.
		DateTime fromTime 	= TimeUtil.UnixTimeToDateTime (from_time).ToLocalTime ();
		DateTime toTime 	= TimeUtil.UnixTimeToDateTime (to_time).ToLocalTime ();

		if ((TimeUtil.GetNowDateTimeForSv () - fromTime).TotalSeconds <= 0.0
		   || (toTime - TimeUtil.GetNowDateTimeForSv ()).TotalSeconds <= 0.0) {
			return false;
		}

		return true;
	}
}
