using Xunit;

/// <summary>
/// Requests (RequestProxy as the request screen calls it): the slots are checked with their state (one requesting with
/// its character and times, one empty, one unreleased), and the request proposed to the player is read.
/// </summary>
public class RequestTests
{
	const string Seed = @"{ ""content"": {
		""RequestCheck"": { ""request"": [], ""slot"": [
			{ ""slot_no"": 1, ""status"": ""requesting"", ""request_no"": 7, ""request_type_id"": ""rt1"", ""request_id"": ""r1"",
				""chara_id"": ""c001"", ""chara_level"": 3, ""from_time"": 1000, ""to_time"": 2000, ""progress"": 40 },
			{ ""slot_no"": 2, ""status"": ""empty"" }, { ""slot_no"": 3, ""status"": ""unreleased"", ""release_rank"": 20 } ] },
		""RequestProposal"": { ""request"": [ { ""request_type_id"": ""rt2"", ""request_id"": ""r2"", ""scenario_id"": ""s2"" } ] } } }";

	[Fact]
	public void SlotsAreCheckedAndTheProposedRequestIsRead()
	{
		using (new QuestWorld(Seed))
		{
			RequestProxy.Check();
			QuestWorld.Wait(RequestProxy.m_Check);
			Assert.Equal(3, SVO.request_slots.Count);
			RequestSlotVO busy = SVO.request_slots[0];
			Assert.Equal(RequestSlotVO.STATUS_REQUESTING, busy.status);
			Assert.Equal(7L, busy.request_no);
			Assert.Equal("rt1", busy.request_type_id);
			Assert.Equal("c001", busy.chara_id);
			Assert.Equal(2000L, busy.to_time);
			Assert.Equal(RequestSlotVO.STATUS_EMPTY, SVO.request_slots[1].status);
			Assert.Equal(RequestSlotVO.STATUS_UNRELEASED, SVO.request_slots[2].status);
			Assert.Equal(20, SVO.request_slots[2].release_rank);

			RequestProxy.Proposal();
			QuestWorld.Wait(RequestProxy.m_Proposal);
			Assert.Equal("r2", SVO.request_proposal.request_id);
			Assert.Equal("s2", SVO.request_proposal.scenario_id);
		}
	}
}
