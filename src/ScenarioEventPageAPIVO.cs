/*
 * Value objects for a scenario event page: point-exchange rewards, the player's own ranking with
 * the top and nearby ranking rows, and rewards per rank range. The plain classes set their lists
 * to empty in their constructors, so a freshly built object can be iterated without null checks.
 * ScenarioEventRankingVO instead keeps its data in private serialized fields that plain get and
 * set properties expose.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One event-point reward entry: the points it needs, whether it was received, and its rewards with
/// their display order.
/// </summary>
public class ScenarioEventPointRewardVO
{
	public ScenarioEventPointRewardVO()
	{
		event_point = 0;
		received = false;
		reward_order = new List<string>();
		reward = new List<RewardBase>();
	}

	/**イベントPt*/
	public int event_point { get; set; }
	/**(こちらの報酬を)受け取っているか*/
	public bool received { get; set; }
	/**報酬の演出順IDリスト*/
	public List<string> reward_order { get; set; }
	/**イベントPt交換所で交換する報酬（配列）*/
	public List<RewardBase> reward { get; set; }
}

public class ScenarioEventRankingListVO
{
	public ScenarioEventRankingListVO()
	{
		chapter_id = string.Empty;
		event_ranking = 0;
		event_point = 0;
		top_ranking = new List<ScenarioEventRankingVO>();
		around_ranking = new List<ScenarioEventRankingVO>();
	}

	/**(イベントの)チャプターID*/
	public string chapter_id { get; set; }
	/**(該当イベントの)プレイヤー順位*/
	public int event_ranking { get; set; }
	/**(該当イベントの)獲得pt数*/
	public int event_point { get; set; }
	/**トップ10位までのランキング情報*/
	public List<ScenarioEventRankingVO> top_ranking { get; set; }
	/**自分順位周辺5位(前後2位, 自分含め5位)までのランキング情報*/
	public List<ScenarioEventRankingVO> around_ranking { get; set; }
}

/// <summary>
/// Marked Serializable with [SerializeField] private fields, so Unity's serializer stores the m_
/// fields while code goes through the properties; m_rank starts at 1 and m_favorite_chara at a new
/// CharaVO rather than null.
/// </summary>
[System.Serializable]
public class ScenarioEventRankingVO
{
	/**プレイヤーID*/
	[SerializeField]
	long m_user_id = 0;
	/**プレイヤー名*/
	[SerializeField]
	string m_user_name = string.Empty;
	/**プレイヤー順位*/
	[SerializeField]
	int m_rank = 1;
	/**プレイヤーお気に入りキャラ*/
	[SerializeField]
	CharaVO m_favorite_chara = new CharaVO();
	/**プレイヤーイベント順位*/
	[SerializeField]
	int m_event_ranking = 0;
	/**プレイヤー獲得PT*/
	[SerializeField]
	int m_event_point = 0;

	public long user_id{
		get{ return m_user_id; }
		set{ m_user_id = value; }
	}

	public string user_name{
		get{ return m_user_name; }
		set{ m_user_name = value; }
	}

	public int rank{
		get{ return m_rank; }
		set{ m_rank = value; }
	}

	public CharaVO favorite_chara{
		get{ return m_favorite_chara; }
		set{ m_favorite_chara = value; }
	}

	public int event_ranking{
		get{ return m_event_ranking; }
		set{ m_event_ranking = value; }
	}

	public int event_point{
		get{ return m_event_point; }
		set{ m_event_point = value; }
	}
}

/// <summary>
/// Rewards for the ranks from event_rank_from to event_rank_to, with the display order of those
/// rewards.
/// </summary>
public class ScenarioEventRewardRankingVO
{
	public ScenarioEventRewardRankingVO()
	{
		event_rank_from = 0;
		event_rank_to = 0;
		reward_order = new List<string>();
		reward_list = new List<RewardBase>();
	}

	/**報酬の対象イベント順位（開始）*/
	public int event_rank_from { get; set; }
	/**報酬の対象イベント順位（終了）*/
	public int event_rank_to { get; set; }
	/**報酬の演出順IDリスト*/
	public List<string> reward_order { get; set; }
	/**順位報酬（対象順位に到達している場合は受け取り済み）*/
	public List<RewardBase> reward_list { get; set; }
}
