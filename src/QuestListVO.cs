using System.Collections.Generic;

/// <summary>
/// One chapter of quests (QuestList's chapter[]): its id and number, whether it is a main (N) or event (S) chapter, its
/// period, and its quests by difficulty (quest) and its free quests; with counts of its cleared quests and missions.
/// </summary>
public class QuestListVO
{
	public int remain_quest { get; set; }
	public string flag { get; set; }
	public long from_time { get; set; }
	public long to_time { get; set; }
	public string chapter_id { get; set; }
	public string chapter_type { get; set; }
	public string event_type { get; set; }
	public string event_id { get; set; }
	public int chapter_no { get; private set; }
	public QuestCampaignVO actPointCampaignVO { get; set; }
	public Dictionary<int, List<QuestVO>> quest = new Dictionary<int, List<QuestVO>>();
	public Dictionary<int, List<QuestVO>> free_quest = new Dictionary<int, List<QuestVO>>();
	public battle_chapter_mast_VO m_battle_area_mast_VO { get; private set; }

	public void GetClientMaster()
	{
		m_battle_area_mast_VO = battle_chapter_mast_Proxy.Get_battle_chapter_VO_From_id(chapter_id);
	}

	public void SetChapterNumber(int a_chapter_no)
	{
		chapter_no = a_chapter_no;
	}

	/// <summary>True for an event chapter.</summary>
	public bool IsEvent()
	{
		return chapter_type == "S";
	}

	/// <summary>True while the chapter is open (unix ms; 0 leaves that side open).</summary>
	public bool IsInHeldTime()
	{
		long now = TimeUtil.GetNowUnixTimeStamp();
		return (from_time == 0 || from_time <= now) && (to_time == 0 || now < to_time);
	}

	private IEnumerable<QuestVO> AllQuests()
	{
		foreach (List<QuestVO> list in quest.Values)
		{
			foreach (QuestVO vo in list)
			{
				yield return vo;
			}
		}
	}

	public int m_QuestCount
	{
		get
		{
			int count = 0;
			foreach (QuestVO vo in AllQuests())
			{
				count++;
			}
			return count;
		}
	}

	public int m_QuestClearedCount
	{
		get
		{
			int count = 0;
			foreach (QuestVO vo in AllQuests())
			{
				if (vo.flag == "cleared")
				{
					count++;
				}
			}
			return count;
		}
	}

	/// <summary>The missions of the chapter's quests that have missions.</summary>
	public int m_MissionCount
	{
		get
		{
			int count = 0;
			foreach (QuestVO vo in AllQuests())
			{
				if (!vo.IsNullAllMission())
				{
					count += vo.mission_clear.Count;
				}
			}
			return count;
		}
	}

	public int m_MissionAchievementCount
	{
		get
		{
			int count = 0;
			foreach (QuestVO vo in AllQuests())
			{
				if (!vo.IsNullAllMission())
				{
					count += vo.mission_clear.FindAll(x => x).Count;
				}
			}
			return count;
		}
	}

	/// <summary>True when none of the chapter's quests has a mission.</summary>
	public bool IsNullAllQuestMission
	{
		get
		{
			foreach (QuestVO vo in AllQuests())
			{
				if (!vo.IsNullAllMission())
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>True when the chapter has quests of that difficulty and all are cleared.</summary>
	public bool IsAllClearedNormalQuest(int a_difficulty)
	{
		List<QuestVO> list;
		return quest.TryGetValue(a_difficulty, out list) && list.Count > 0 && list.TrueForAll(x => x.flag == "cleared");
	}

	/// <summary>True when the event chapter has quests and all of every difficulty are cleared.</summary>
	public bool IsAllClearedSpecialQuest()
	{
		return m_QuestCount > 0 && m_QuestClearedCount == m_QuestCount;
	}
}
