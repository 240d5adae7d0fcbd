/*
 * Holds an archived event with its image, update times and chapters, and reports whether any
 * chapter still has no cleared quest.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アーカイブイベントVO
/// </summary>
public class ArchiveEventVO
{
	public string event_id = string.Empty;

	public string image_url = string.Empty;

	public long data_update_time;

	public long data_last_update_time;

	public List<ArchiveChapterVO> chapter_list = new List<ArchiveChapterVO>();

	public ArchiveEventVO()
	{
	}

	public ArchiveEventVO(string eventId, string imageUrl, long dataUpdateTime, long dataLastUpdateTime, List<ArchiveChapterVO> chapterList)
	{
		event_id = eventId;
		image_url = imageUrl;
		data_update_time = dataUpdateTime;
		data_last_update_time = dataLastUpdateTime;
		chapter_list = chapterList;
	}

	/// <summary>
	/// True when at least one chapter has no cleared quest; an empty chapter counts as such. False
	/// when every chapter has a cleared quest or there are no chapters.
	/// </summary>
	public bool IsAllNotCleared()
	{
		bool isAllNotCleared = chapter_list.Exists(x =>
		{
			return x.IsQuestsAllNotCleared();
		});
		return isAllNotCleared;
	}
}
