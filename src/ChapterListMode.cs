/// <summary>
/// List modes of QuestChapterListCtrl.ListMode: main chapters, the event list, and the chapters of one selected event.
/// </summary>
public static class ChapterListMode
{
	public const int NORMAL = (int)QuestChapterCtrl.enMode.normal;
	public const int EVENT_NORMAL = (int)QuestChapterCtrl.enMode.special;
	public const int EVENT_BOSS = (int)QuestChapterCtrl.enMode.selectedEvent;
}
