/// <summary>
/// The chapter categories of the quest page (SVO.m_SelectChapterCategoryId).
/// </summary>
public enum ChapterCategoryEnum
{
	NORMAL_CHAPTER = 0,
}
