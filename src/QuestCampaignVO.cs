using System.Collections.Generic;

/// <summary>
/// A quest key campaign on a chapter (QuestList's quest_key_campaign): its discount as a fraction (0.5 shows as 50) and
/// its period (unix ms).
/// </summary>
public class QuestCampaignVO
{
	public QuestCampaignVO(Dictionary<string, object> a_dic)
	{
		apply_value = DictionaryUtil.GetDouble(a_dic, "apply_value");
		campaign_from_time = DictionaryUtil.GetLong(a_dic, "campaign_from_time");
		campaign_to_time = DictionaryUtil.GetLong(a_dic, "campaign_to_time");
	}

	public double apply_value { get; set; }
	public long campaign_from_time { get; set; }
	public long campaign_to_time { get; set; }
}
