/*
 * Holds the outcome of a request: success degree, progress and per-coin before/after totals,
 * reward lists, the character whose growth is reported, and any character stories opened. The
 * constructor fills every collection and grown_chara, so both query methods can be called on a
 * fresh instance without meeting a null.
 */
using System.Collections.Generic;

public class RequestResultVO
{
	/// <summary>
	/// Expected values of success_degree; the constructor starts it as an empty string, which
	/// matches none of them.
	/// </summary>
	public const string SUCCESS_DEGREE_FAILURE = "failure";
	public const string SUCCESS_DEGREE_SUCCESS = "success";
	public const string SUCCESS_DEGREE_EXCELLENT = "excellent";

	public RequestResultVO()
	{
		this.success_degree = string.Empty;
		this.progress_before = 0;
		this.progress_after = 0;
		this.gold_coin_before = 0;
		this.gold_coin_after = 0;
		this.silver_coin_before = 0;
		this.silver_coin_after = 0;
		this.copper_coin_before = 0;
		this.copper_coin_after = 0;
		this.trust_up_event = false;
		this.reward_order = new List<string>();
		this.pickup_reward = new List<RewardBase>();
		this.trust_level_up_reward = new List<RewardBase>();
		this.grown_chara = new CharaGrowthPatternResponseVO(string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, 0, 0, null, 0, 0, 0, 0, null);
		this.chara_story_open = new List<Dictionary<string, object>>();
		this.cleared_request_type_id = string.Empty;
		this.cleared_request_id = string.Empty;
	}

	public string success_degree { get; set; }

	public int progress_before { get; set; }

	public int progress_after { get; set; }

	public int gold_coin_before { get; set; }

	public int gold_coin_after { get; set; }

	public int silver_coin_before { get; set; }

	public int silver_coin_after { get; set; }

	public int copper_coin_before { get; set; }

	public int copper_coin_after { get; set; }

	public bool trust_up_event { get; set; }

	public string scenario_id { get; set; }

	public List<string> reward_order { get; set; }

	public List<RewardBase> pickup_reward { get; set; }

	public List<RewardBase> trust_level_up_reward { get; set; }

	public CharaGrowthPatternResponseVO grown_chara { get; set; }

	public List<Dictionary<string, object>> chara_story_open { get; set; }

	public string cleared_request_type_id { get; set; }

	public string cleared_request_id { get; set; }

	/// <summary>
	/// レベルアップしたキャラクターのID
	/// </summary>
	/// <returns>The trust levelup chara I.</returns>
	public string GetTrustLevelupCharaId()
	{
		// レベルアップを確認
		if (this.grown_chara.trust_level_before != this.grown_chara.trust_level_after)
		{
			// Any change in trust level, in either direction, counts as a level-up here; otherwise
			// null is returned, not an empty string.
			return this.grown_chara.chara_id;
		}
		return null;
	}

	/// <summary>
	/// 新規キャラクターストーリー開放を確認
	/// </summary>
	/// <returns><c>true</c>, if open new chara story was ised, <c>false</c> otherwise.</returns>
	public bool IsOpenedNewCharaStory()
	{
		// Any entry in chara_story_open counts, whatever it contains.
		return this.chara_story_open.Count > 0;
	}
}
