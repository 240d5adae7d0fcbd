/*
 * Holds a chapter id with its archived quests; IsQuestsAllNotCleared is true when no quest has
 * is_clear set, including when the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// クエスト章VO
/// </summary>
public class ArchiveChapterVO
{
	public string chapter_id = string.Empty;

	public List<ArchiveQuestVO> quest_list = new List<ArchiveQuestVO>();

	public ArchiveChapterVO()
	{
	}

	public ArchiveChapterVO(string chapterId, List<ArchiveQuestVO> questList)
	{
		chapter_id = chapterId;
		quest_list = questList;
	}

	public bool IsQuestsAllNotCleared()
	{
		bool isAllNotCleared = !quest_list.Exists(x =>
		                                          {
			return x.is_clear;
		});
		return isAllNotCleared;
	}
}
