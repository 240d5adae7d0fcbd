/*
 * Reads one achievement's progress from a server response dictionary and lazily classifies it by
 * its master record's category. After parsing, next_achievement_vo is null until a caller links
 * another achievement to it. Only incentive_receive_dt can change after construction, through
 * UpdateIncentiveReceiveDt.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementVO
{
	public AchievementVO()
	{
	}

	public AchievementVO(Dictionary<string, object> iResponse)
	{
		achievement_id = DictionaryUtil.GetString(iResponse, "achievement_id");
		current_times = DictionaryUtil.GetInt(iResponse, "current_times");
		times = DictionaryUtil.GetInt(iResponse, "times");
		incentive = DictionaryUtil.GetString(iResponse, "incentive");
		achievement_dt = DictionaryUtil.GetLong(iResponse, "achievement_dt");
		incentive_receive_dt = DictionaryUtil.GetLong(iResponse, "incentive_receive_dt");
		gpgs_type = DictionaryUtil.GetInt(iResponse, "gpgs_type");
		next_achievement_vo = null;

		m_AchievementType = eAchievementType.UNDEFINED;
	}

	// NEXT VO
	public AchievementVO next_achievement_vo
	{
		get;
		set;
	}

	public string achievement_id { get; private set; }

	public int current_times { get; private set; }

	public int times { get; private set; }

	public string incentive { get; private set; }

	public long achievement_dt { get; private set; }

	public long incentive_receive_dt { get; private set; }

	public int gpgs_type { get; private set; }

	// Helper
	private eAchievementType m_AchievementType;
	public eAchievementType AchievementType
	{
		get
		{
			// The master lookup runs only while the cached value is UNDEFINED. After the first
			// read the cached type is returned, so later master changes are not seen.
			if (m_AchievementType == eAchievementType.UNDEFINED)
			{
				var vo = achievement_mast_proxy.GetById( achievement_id );
				switch (vo.achievement_category)
				{
				case "general":
					m_AchievementType = eAchievementType.GENERAL;
					break;
				case "quest":
					m_AchievementType = eAchievementType.QUEST;
					break;
				case "request":
					m_AchievementType = eAchievementType.REQUEST;
					break;
				case "powerup":
					m_AchievementType = eAchievementType.POWERUP;
					break;
				case "collect":
					m_AchievementType = eAchievementType.COLLECT;
					break;
				case "crusade":
					m_AchievementType = eAchievementType.CRUSADE;
					break;
				case "level":
					m_AchievementType = eAchievementType.LEVEL;
					break;
				case "books":
					m_AchievementType = eAchievementType.BOOKS;
					break;
				case "gacha":
					m_AchievementType = eAchievementType.GACHA;
					break;
				case "sns":
					m_AchievementType = eAchievementType.SNS;
					break;
				// A category with no case maps to NONE, which is cached like any other result, so
				// no lookup is repeated for it.
				default:
					m_AchievementType = eAchievementType.NONE;
					break;
				}
			}
			return m_AchievementType;
		}
	}

	// Methods
	public void UpdateIncentiveReceiveDt(long dt)
	{
		// Once this is set to a non-zero value, AchievementListVO no longer counts the entry among
		// cleared, unrewarded achievements.
		incentive_receive_dt = dt;
	}
}
