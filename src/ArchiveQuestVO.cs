/*
 * Records whether one quest of a chapter is cleared; ArchiveChapterVO reads is_clear for this.
 */
using UnityEngine;

/// <summary>
/// クエストVO
/// </summary>
public class ArchiveQuestVO
{
	public string chapter_id = string.Empty;

	public string quest_id = string.Empty;

	public bool is_clear;

	public ArchiveQuestVO()
	{
	}

	public ArchiveQuestVO(string chapterId, string questId, bool isClear)
	{
		chapter_id = chapterId;
		quest_id = questId;
		is_clear = isClear;
	}
}
