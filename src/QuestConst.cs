/// <summary>
/// Quest page constants: the chapter category ids of the category buttons (normal, special, event).
/// </summary>
public static class QuestConst
{
	public const int CHAPTER_CATEGORY_ID_NORMAL = 0;
	public const int CHAPTER_CATEGORY_ID_SPECIAL = 1;
	public const int CHAPTER_CATEGORY_ID_EVENT = 2;
}
