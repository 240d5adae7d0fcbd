using System.Collections.Generic;

/// <summary>
/// The player's parties (PartyList) and which one is the default.
/// </summary>
public class PartyListVO
{
	public List<PartyVO> party = new List<PartyVO>();
	public int default_party_no;

	/// <summary>The default party, or the first one when no party has its number.</summary>
	public PartyVO default_party
	{
		get
		{
			PartyVO vo = party.Find(x => x.party_no == default_party_no);
			return vo ?? (party.Count > 0 ? party[0] : null);
		}
	}

	/// <summary>Points every party's members at the player's characters.</summary>
	public void SetReference()
	{
		foreach (PartyVO vo in party)
		{
			vo.SetReference();
		}
	}

	/// <summary>The player's party before a_PartyVO (by party number order), or null at the first.</summary>
	public static PartyVO GetPrevPartyVO(PartyVO a_PartyVO)
	{
		return Neighbour(a_PartyVO, -1);
	}

	/// <summary>The player's party after a_PartyVO, or null at the last.</summary>
	public static PartyVO GetNextPartyVO(PartyVO a_PartyVO)
	{
		return Neighbour(a_PartyVO, 1);
	}

	private static PartyVO Neighbour(PartyVO a_PartyVO, int a_step)
	{
		List<PartyVO> parties = SVO.party_list.party;
		int index = parties.FindIndex(x => x.party_no == a_PartyVO.party_no) + a_step;
		return index >= 0 && index < parties.Count ? parties[index] : null;
	}
}
