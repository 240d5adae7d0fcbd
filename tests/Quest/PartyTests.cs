using Xunit;

/// <summary>
/// The party job: the party the player puts together is saved with PartySetParty and made the default with
/// SetDefault, and the party list read back from the server stand-in holds it.
/// </summary>
public class PartyTests
{
	const string Seed = @"{ ""new_user"": { ""chara"": [
		{ ""chara_id"": ""c001"", ""chara_group_id"": ""g001"", ""level"": 1 },
		{ ""chara_id"": ""c002"", ""chara_group_id"": ""g002"", ""level"": 1 },
		{ ""chara_id"": ""c003"", ""chara_group_id"": ""g003"", ""level"": 1 } ],
		""party"": [ { ""party_no"": 1, ""default"": true, ""leader_chara_id"": ""c001"" } ] } }";

	[Fact]
	public void PartySavedWithSetPartyAndSetDefaultIsTheDefaultPartyReadBack()
	{
		using (new QuestWorld(Seed))
		{
			var party = new PartyVO { party_no = 2, leader_chara_id = "c002", sub1_chara_id = "c001", sub2_chara_id = "c003" };
			PartyProxy.SetParty(party, null, null);
			QuestWorld.Wait(PartyProxy.m_SetParty);
			PartyProxy.SetDefault(party, null, null);
			QuestWorld.Wait(PartyProxy.m_SetDefault);

			SVO.party_list = new PartyListVO();
			PartyProxy.List(null);
			QuestWorld.Wait(PartyProxy.m_List);
			Assert.Equal(2, SVO.party_list.party.Count);
			PartyVO saved = SVO.party_list.default_party;
			Assert.Equal(2, saved.party_no);
			Assert.Equal("c002", saved.leader_chara_id);
			Assert.Equal("c001", saved.sub1_chara_id);
			Assert.Equal("c003", saved.sub2_chara_id);
		}
	}
}
