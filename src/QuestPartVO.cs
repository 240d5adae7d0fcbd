using System.Collections.Generic;

/// <summary>
/// One part of the main story (QuestList's main.part[]): its number, its banner image and the chapters in it.
/// </summary>
public class QuestPartVO
{
	public int part_no { get; set; }
	public string part_image_url { get; set; }
	public long data_update_time { get; set; }
	public long data_last_update_time { get; set; }
	public List<QuestListVO> quests = new List<QuestListVO>();
}
