/// <summary>
/// A bonus running on a quest (QuestList's quest[].bonus): its id, text and period (unix ms).
/// </summary>
public class QuestBonusVO
{
	public int bonus_id { get; set; }
	public string desc { get; set; }
	public long from_time { get; set; }
	public long to_time { get; set; }
}
