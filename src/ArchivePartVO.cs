/*
 * Groups archived chapters under a part number with an image URL and two update timestamps.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArchivePartVO
{
	public int part_no;

	public string image_url = string.Empty;

	public long data_update_time;

	public long data_last_update_time;

	public List<ArchiveChapterVO> chapter_list = new List<ArchiveChapterVO>();

	public ArchivePartVO()
	{
	}

	/// <summary>
	/// Stores the given list reference in place of the default empty list, so a null argument
	/// leaves chapter_list null.
	/// </summary>
	public ArchivePartVO(int partNo, string imageUrl, long dataUpdateTime, long dataLastUpdateTime, List<ArchiveChapterVO> chapterList)
	{
		part_no = partNo;
		image_url = imageUrl;
		data_update_time = dataUpdateTime;
		data_last_update_time = dataLastUpdateTime;
		chapter_list = chapterList;
	}
}
