// クエストクリア状態
public enum QuestClearType
{
    /// <summary>
    /// UNDEFINED is 0, so a zeroed value means neither new nor cleared.
    /// </summary>
    UNDEFINED = 0,
    NEW,
    CLEARED,
}
