/// <summary>
/// What an item use did to the item (ItemboxQuestkey's item: its id and how many are left).
/// </summary>
public class ItemResultVO
{
	public string itemId { get; set; }
	public int cntAfter { get; set; }
}
