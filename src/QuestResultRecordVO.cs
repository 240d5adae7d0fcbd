using System;

/// <summary>
/// Best records of one quest kept on the device (JSON in PlayerPrefs): fastest clear time in milliseconds and
/// highest max combo.
/// </summary>
[Serializable]
public class QuestResultRecordVO
{
	public string chapter_id;
	public string quest_id;
	public long clear_time;
	public int max_combo;
}
