/// <summary>
/// Normal quest data definitions: the chapter categories, in the order of QuestConst's category ids.
/// </summary>
public class NormalQuestData
{
	public enum ChapterCategoty
	{
		NORMAL,
		SPECIAL,
		EVENT,
	}
}
