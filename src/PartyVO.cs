/// <summary>
/// One party (PartyList's party[]): its number and its leader and two sub characters (by id and group, and the
/// characters themselves once SetReference has found them in SVO.chara_list).
/// </summary>
public class PartyVO
{
	public PartyVO()
	{
		leader_chara_id = string.Empty;
		sub1_chara_id = string.Empty;
		sub2_chara_id = string.Empty;
		leader_chara_group_id = string.Empty;
		sub1_chara_group_id = string.Empty;
		sub2_chara_group_id = string.Empty;
	}

	/// <summary>The tutorial's party: the first three characters of the tutorial party, set up as it says.</summary>
	public PartyVO(tutorial_party_mast_VO a_tutorial_party) : this()
	{
		leader_chara = Tutorial(a_tutorial_party.chara1_id, a_tutorial_party.chara1_lv, a_tutorial_party.CreateChara1Slots());
		sub1_chara = Tutorial(a_tutorial_party.chara2_id, a_tutorial_party.chara2_lv, a_tutorial_party.CreateChara2Slots());
		sub2_chara = Tutorial(a_tutorial_party.chara3_id, a_tutorial_party.chara3_lv, a_tutorial_party.CreateChara3Slots());
		leader_chara_id = a_tutorial_party.chara1_id;
		sub1_chara_id = a_tutorial_party.chara2_id ?? string.Empty;
		sub2_chara_id = a_tutorial_party.chara3_id ?? string.Empty;
	}

	private static CharaVO Tutorial(string chara_id, int level, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, int>> slots)
	{
		if (chara_id.IsNullOrNullStringOrEmpty())
		{
			return null;
		}
		CharaVO chara = new CharaVO();
		chara.SetupForTutorial(chara_id, level, slots);
		return chara;
	}

	public int party_no { get; set; }
	public string leader_chara_id { get; set; }
	public string sub1_chara_id { get; set; }
	public string sub2_chara_id { get; set; }
	public string leader_chara_group_id { get; set; }
	public string sub1_chara_group_id { get; set; }
	public string sub2_chara_group_id { get; set; }
	public CharaVO leader_chara { get; set; }
	public CharaVO sub1_chara { get; set; }
	public CharaVO sub2_chara { get; set; }

	/// <summary>The sum of the members' power.</summary>
	public int TotalStrength
	{
		get
		{
			int total = 0;
			for (int i = 0; i < 3; i++)
			{
				CharaVO chara = GetByInex(i);
				if (chara != null)
				{
					total += chara.total_power;
				}
			}
			return total;
		}
	}

	/// <summary>The member at a_index: 0 the leader, 1 and 2 the subs.</summary>
	public CharaVO GetByInex(int a_index)
	{
		switch (a_index)
		{
			case 0: return leader_chara;
			case 1: return sub1_chara;
			case 2: return sub2_chara;
		}
		return null;
	}

	/// <summary>The member whose chara_id is a_chara_id, or null.</summary>
	public CharaVO GetByID(string a_chara_id)
	{
		for (int i = 0; i < 3; i++)
		{
			CharaVO chara = GetByInex(i);
			if (chara != null && chara.chara_id == a_chara_id)
			{
				return chara;
			}
		}
		return null;
	}

	/// <summary>Points the members at the player's characters of their ids (null where the player has none).</summary>
	public void SetReference()
	{
		leader_chara = SVO.chara_list.GetCharaVOByCharaId(leader_chara_id);
		sub1_chara = SVO.chara_list.GetCharaVOByCharaId(sub1_chara_id);
		sub2_chara = SVO.chara_list.GetCharaVOByCharaId(sub2_chara_id);
	}

	/// <summary>Takes over the other party's number and members.</summary>
	public void Copy(PartyVO a_other)
	{
		party_no = a_other.party_no;
		leader_chara_id = a_other.leader_chara_id;
		sub1_chara_id = a_other.sub1_chara_id;
		sub2_chara_id = a_other.sub2_chara_id;
		leader_chara_group_id = a_other.leader_chara_group_id;
		sub1_chara_group_id = a_other.sub1_chara_group_id;
		sub2_chara_group_id = a_other.sub2_chara_group_id;
		leader_chara = a_other.leader_chara;
		sub1_chara = a_other.sub1_chara;
		sub2_chara = a_other.sub2_chara;
	}
}
