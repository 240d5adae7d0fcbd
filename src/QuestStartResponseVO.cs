using System.Collections.Generic;

/// <summary>
/// The answer to QuestStart: the EXP boost and quest keys left, the quest's number for its result, the rarity drawn and
/// the drop tokens of the boxes.
/// </summary>
public class QuestStartResponseVO
{
	public QuestStartResponseVO(MandateVO a_exp_boost, MandateVO a_quest_key, string a_quest_no, int a_rarity, List<DropVO> a_drop)
	{
		exp_boost = a_exp_boost;
		quest_key = a_quest_key;
		quest_no = a_quest_no;
		rarity = a_rarity;
		drop = a_drop;
	}

	public MandateVO exp_boost { get; private set; }
	public MandateVO quest_key { get; private set; }
	public string quest_no { get; private set; }
	public int rarity { get; private set; }
	public List<DropVO> drop { get; private set; }
}
