/// <summary>
/// Positions of the parts of the saved quest page place ("{category}-{part}-{normal page count}", QuestProxy).
/// </summary>
public enum SelectHierarchyEnum
{
	ChapterCategoryIdIndex = 0,
	QuestPartIndex,
	NormalQuestPageCntIndex,
}
