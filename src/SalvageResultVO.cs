/*
 * Holds the server result of a salvage: its success grade, karma experience before and after,
 * pickup rewards with their display order, the grown character, opened character stories and the
 * return fee. The constructor fills every field with empty lists, zeros or a growth record built
 * from blank and zero arguments. The query methods read these fields to tell which character
 * levelled up, which ones ranked up and whether a story opened.
 */
using UnityEngine;
using System.Collections.Generic;

public class SalvageResultVO : MonoBehaviour
{
	public SalvageResultVO()
	{
		success_degree = string.Empty;
		progress_before = 0;
		progress_after = 0;
		reward_order = new List<string> ();
		pickup_reward = new List<RewardBase>();
		grown_chara = new CharaGrowthPatternResponseVO(string.Empty, string.Empty, 0 ,0 ,0, 0, 0, 0 ,0 ,0, null, 0, 0, 0, 0, null);
		chara_story_open = new List<Dictionary<string, object>>();
		return_fee = 0;
	}

	/**
	 * 成功度
	 */
	public string success_degree { get; set; }
	/**
	 * カルマ経験値更新前経験値
	 */
	public int progress_before { get; set; }
	/**
	 * カルマ経験値更新後経験値
	 */
	public int progress_after { get; set; }
	/**
	 * 報酬順
	 */
	public List<string> reward_order { get; set; }
	/**
	 * pickup報酬
	 */
	public List<RewardBase> pickup_reward { get; set; }
	/**
	 * 成長後のキャラ
	 */
	public CharaGrowthPatternResponseVO grown_chara { get; set; }
	/**
	 * キャラストーリー開放
	 */
	public List<Dictionary<string, object>> chara_story_open { get; set; }
	/**
	 * 撤退手数料(獲得カルマ経験値倍率)
	 */
	public int return_fee { get; set; }

	/// <summary>
	/// Values that success_degree is compared against.
	/// </summary>
	public const string SUCCESS_DEGREE_FAILURE = "failure";
	public const string SUCCESS_DEGREE_SUCCESS = "success";
	public const string SUCCESS_DEGREE_EXCELLENT = "excellent";

	/// <summary>
	/// Returns grown_chara.chara_id when either the level or the trust level differs between before
	/// and after, otherwise null; with the blank record from the constructor both pairs are 0, so
	/// it returns null.
	/// </summary>
	public string GetLevelupOrTrustLevelupCharaId(){
		if (grown_chara.level_before != grown_chara.level_after || grown_chara.trust_level_before != grown_chara.trust_level_after) {
			return grown_chara.chara_id;
		}
		return null;
	}

	/// <summary>
	/// Collects chara_id of each character reward whose rank changed; a null pickup_reward gives an
	/// empty list rather than null.
	/// </summary>
	public List<string> GetRunkupCharaIds(){
		List<string> charaIds = new List<string> ();
		if (pickup_reward == null) {
			return charaIds;
		}
		for(int i = 0; i < pickup_reward.Count; i++ ){
			// Only rewards whose reward_type is the character reward type are cast to
			// CharaRewardVO; all others are passed over.
			if (OutGameConst.rewardtype_chara == pickup_reward[i].reward_type) {
				CharaRewardVO charaRewardVo = pickup_reward[i] as CharaRewardVO;
				int preRank = charaRewardVo.chara_rank_before;
				int afterRank = charaRewardVo.chara_rank_after;
				if(preRank != afterRank){
					charaIds.Add(charaRewardVo.chara_id);
				}
			}
		}
		return charaIds;
	}

	/// <summary>
	/// True when at least one story-open entry is present.
	/// </summary>
	public bool IsOpenedNewCharaStory(){
		if (chara_story_open.Count>0) {
			return true;
		}
		return false;
	}
}
