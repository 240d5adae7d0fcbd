/*
 * Holds one battle quest's server state together with the master rows it resolves, and derives
 * display numbers, map names, level bonuses and item costs from them. GetClientMaster caches the
 * quest, rarity and difficulty master rows, looked up from chapter_id, quest_id, difficulty and
 * rarity. quest_no, chapter_no, FriendAppearMap, MapAddLv, IsNullAllMission and IsLimitQuest read
 * those cached rows, so GetClientMaster has to run first, and again after any of the four keys
 * change. Mission rewards and map names are looked up afresh on each access instead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using SakashoAPI;
using ExtensionMethods;

public class QuestVO
{
	public static string QUEST_TYPE_NORMAL = "N";
	public static string QUEST_TYPE_FREE = "F";

	public QuestVO()
	{
		this.flag = string.Empty;
		this.part_no = 0;
		this.quest_id = string.Empty;
		this.difficulty = 1;
		this.rarity = 1;
		this.limit_rank = 0;
		this.mission_clear = new List<bool>();
		this.bonus = new QuestBonusVO();
		this.cost = 0;
		this.chapter_type = "N";
		this.quest_type = QUEST_TYPE_NORMAL;
		this.battle_item_info = string.Empty;
		this.clear_cnt = 0;
		this.limit_clear_count = 0;
	}

	public string flag { get; set; }

	public int part_no { get; set; }

	public string chapter_id { get; set; }

	public string quest_id { get; set; }

	public int difficulty { get; set; }

	public int rarity { get; set; }

	public int continue_cnt { get; set; }

	public int limit_rank { get; set; }

	public List<bool> mission_clear { get; set; }

	public List<string> reward_order { get; set; }

	public string battle_item_info { get; set; }

	public int clear_cnt { get; set; }

	public int limit_clear_count { get; set; }

	// クエスト報酬マスター
	public List<battle_quest_mission_reward_mast_VO> m_MissonMastList
	{
		// Queried from the mission reward master on every read, keyed by chapter, quest and
		// difficulty; nothing is cached.
		get{
			var l_VOList = battle_quest_mission_reward_mast_Proxy.Get_VO_list_From_id(this.chapter_id,this.quest_id,this.difficulty);
			return l_VOList;
		}
	}

	// ミッション報酬リスト
	public List<string> m_MissionRewardList
	{
		get
		{
			var l_MissonMastList = this.m_MissonMastList;
			// Returns null rather than an empty list when the master has no rows, so callers must
			// check for null.
			if(l_MissonMastList == null || l_MissonMastList.Count == 0)
			{
				return null;
			}
			var l_RewardList = new List<string>();
			for(var i=0; i<l_MissonMastList.Count; i++)
			{
				l_RewardList.Add(l_MissonMastList[i].item_info);
			}
			return l_RewardList;
		}
	}

	public int cost { get; set; }

	public int campaign_cost { get; set; }

	public QuestBonusVO bonus { get; set; }

	public string chapter_type { get; set; }
	public string quest_type { get; set; }

	/// <summary>
	/// バトルクエストマスター
	/// </summary>
	public battle_quest_mast_VO m_battle_quest_mast_VO{ get; private set;}

	/// <summary>
	/// バトルクエストレア度マスター
	/// </summary>
	public battle_quest_rarity_mast_VO m_battle_quest_rarity_VO{ get; private set;}

	/// <summary>
	/// バトルクエスト難易度マスター
	/// </summary>
	public battle_quest_dificality_mast_VO m_battle_quest_dificality_VO{ get; private set;}

	/// <summary>
	/// 挑戦済みかどうか
	/// </summary>
	/// <value>The m quest clear type.</value>
	public QuestClearType m_QuestClearType
	{
		// Only the exact strings "new" and "cleared" are recognised; null, the constructor's empty
		// string and any other value all map to UNDEFINED.
		get{
			if(this.flag=="new")
			{
				return QuestClearType.NEW;
			}
			else if(this.flag=="cleared")
			{
				return QuestClearType.CLEARED;
			}
			else if(this.flag==null)
			{
				return QuestClearType.UNDEFINED;
			}
			// どれにも該当しない場合は、未定義にする
			return QuestClearType.UNDEFINED;
		}
	}

	/// <summary>
	/// クエストNo（表示用）
	/// </summary>
	/// <value>The no of the quest.</value>
	public int quest_no
	{
		get
		{
			// Drops the first character of the master's quest_id and parses the rest, so an id
			// like "x012" yields 12; int.Parse throws if the remainder is not numeric, and an
			// unloaded master throws as well.
			return int.Parse( m_battle_quest_mast_VO.quest_id.Remove(0,1) );
		}
	}

	/// <summary>
    /// チャプターNo（表示用）
	/// </summary>
	/// <value>The no of the chapter.</value>
	public int chapter_no
	{
		get
		{
			// Same scheme as quest_no, applied to the master's chapter_id.
			return int.Parse(m_battle_quest_mast_VO.chapter_id.Remove(0,1));
		}
	}

	/// <summary>
	/// 初回ボーナス報酬リスト
	/// </summary>
	/// <value>The m first clear list.</value>
	public List<RewardBase> m_FirstClearList{ get; set; }

	/// <summary>
	/// クリア報酬リスト
	/// </summary>
	/// <value>The m reward list.</value>
	public List<RewardBase> m_RewardList{ get; set; }

	public int ContinueLimitNum
	{
		get
		{
			return this.continue_cnt;
		}
	}

	public bool UnlimitedContinue
	{
		get
		{
			// Only a negative continue count means no limit; zero and positive counts are limits.
			return ContinueLimitNum < 0;
		}
	}

	public uint FriendAppearMap
	{
		get
		{
			var l_AppearMap = m_battle_quest_rarity_VO.friend_appear_map;
			// A non-positive friend_appear_map falls back to the rarity row's map_num; otherwise
			// the value is cast to uint.
			if(l_AppearMap <= 0)
			{
				return m_battle_quest_rarity_VO.map_num;
			}
			return (uint)l_AppearMap;
		}
	}

	public string GetBattleMapEnemyName()
	{
		return GetBattleMapEnemyName(this.rarity);
	}

	public string GetBattleMapEnemyName(int rarityNum)
	{
		var l_RarityVO = battle_quest_rarity_mast_Proxy.Get_battle_quest_rarity_VO_From_id(this.chapter_id, this.quest_id, this.difficulty, rarityNum);
		var l_MapFile = l_RarityVO.map_file;
		if(l_MapFile.IsNullOrNullStringOrEmpty())
		{
			// Fallback name built from the keys with two-digit padding, e.g. chapter "c1", quest
			// "q3", difficulty 2 and rarity 5 give "c1-q3-02-05".
			return string.Empty + this.chapter_id + "-" + this.quest_id + "-" + this.difficulty.ToString("D2") + "-" + rarityNum.ToString("D2");
		}
		return l_MapFile;
	}

	public bool IsBattleMapNameSwitch
	{
		get
		{
			// True when the rarity master supplies its own map_file for the current rarity,
			// because the name then differs from the padded fallback built here.
			return GetBattleMapEnemyName() != string.Empty + this.chapter_id + "-" + this.quest_id + "-" + this.difficulty.ToString("D2") + "-" + this.rarity.ToString("D2");
		}
	}

	public int MapAddLv
	{
		get
		{
			// Base level plus a per-clear bonus with a capped clear count; e.g. map_add_lv 3,
			// map_clear_add_lv 2, clear_cnt 7 and a cap of 5 give 3 + 2 × 5 = 13.
			return m_battle_quest_rarity_VO.map_add_lv + (int)m_battle_quest_rarity_VO.map_clear_add_lv * AddLvClearCnt;
		}
	}

	public int AddLvClearCnt
	{
		get
		{
			return Mathf.Min(this.clear_cnt, (int)m_battle_quest_dificality_VO.limit_add_lv_clear_cnt);
		}
	}

	//フリークエストかどうか
	public bool IsFreeBossQuest()
	{
		// Until GetClientMaster has run, the quest is not reported as free.
		if (m_battle_quest_mast_VO == null)
		{
			return false;
		}
		
		//ボス討伐以外ならフリークエストはない
		if (m_battle_quest_mast_VO.battle_type != OutGameConst.BATTLE_TYPE_BOSS
			&& m_battle_quest_mast_VO.battle_type != OutGameConst.BATTLE_TYPE_BOSS_AND_LIMIT_TIME)
		{
			return false;
		}
		
		// Only boss battle types reach this check, so a free quest_type on any other battle type
		// still returns false.
		if (quest_type == QUEST_TYPE_FREE)
		{
			return true;
		}
		
		return false;
	}

	public string GetConsumeItemId()
	{
		if (string.IsNullOrEmpty(battle_item_info))
		{
			return string.Empty;
		}

		// battle_item_info is read as "id:count"; the id is the text before the first colon, or
		// the whole string if there is no colon.
		var l_ItemInfos = battle_item_info.Split(':');
		return l_ItemInfos[0];
	}

	public int GetConsumeItemCnt()
	{
		if (string.IsNullOrEmpty(battle_item_info))
		{
			return -1;
		}
		
		var l_ItemInfos = battle_item_info.Split (':');
		
		int l_Num;
		// Needs exactly two parts with a numeric second part: "a:3" gives 3, while "a", "a:x" and
		// "a:1:2" give -1, the same value returned for an empty string.
		if (l_ItemInfos.Length == 2 && int.TryParse (l_ItemInfos [1], out l_Num) == true)
		{
			return l_Num;
		}
		
		return -1;
	}

	public bool IsNullAllMission()
	{
		// True only when each of the three mission type slots on the difficulty row passes
		// IsNullOrNullStringOrEmpty.
		return (m_battle_quest_dificality_VO.mission_type_1.IsNullOrNullStringOrEmpty()
		        && m_battle_quest_dificality_VO.mission_type_2.IsNullOrNullStringOrEmpty()
		        && m_battle_quest_dificality_VO.mission_type_3.IsNullOrNullStringOrEmpty());
	}

	public bool IsLimitQuest()
	{
		return !(this.m_battle_quest_mast_VO.limit_chara_type_group == 0);
	}

	public void GetClientMaster()
	{
		// The quest master ignores difficulty and rarity, and the difficulty master ignores
		// rarity; only the rarity row depends on all four keys.
		m_battle_quest_mast_VO = battle_quest_mast_Proxy.Get_battle_quest_VO_From_id(this.chapter_id, this.quest_id);
		m_battle_quest_rarity_VO = battle_quest_rarity_mast_Proxy.Get_battle_quest_rarity_VO_From_id(this.chapter_id, this.quest_id, this.difficulty, this.rarity);
		m_battle_quest_dificality_VO = battle_quest_dificality_mast_Proxy.Get_battle_quest_dificality_VO_From_id(this.chapter_id, this.quest_id, this.difficulty);
	}
}
