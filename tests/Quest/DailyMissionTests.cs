using Xunit;

/// <summary>
/// Daily missions (no screen controller of their own in the game's scripts; DailyMissionProxy as the menu calls it):
/// the day's missions are listed with their reward, and a cleared one's reward is received.
/// </summary>
public class DailyMissionTests
{
	const string Seed = @"{ ""content"": {
		""DailyMissionList"": { ""to_time"": 1900000000000, ""daily_mission"": [ { ""daily_mission_id"": ""dm1"", ""daily_mission_type"": ""quest"",
			""target_times"": 3, ""clear_times"": 3, ""receive_time"": 0, ""reward_order"": [ ""daily_mission_reward"" ],
			""daily_mission_reward"": [ { ""reward_type"": ""gold_coin"", ""gold_coin"": 10 } ] } ] },
		""DailyMissionReceive"": { ""reward_order"": [ ""daily_mission_reward"" ],
			""daily_mission_reward"": [ { ""reward_type"": ""gold_coin"", ""gold_coin"": 10, ""present"": true, ""reason"": ""daily mission"" } ] } } }";

	[Fact]
	public void MissionsAreListedAndACompletedOnesRewardIsReceived()
	{
		using (new QuestWorld(Seed))
		{
			DailyMissionProxy.DailyMissionListCall();
			QuestWorld.Wait(DailyMissionProxy.DailyMissionListProxy);
			DailyMissionVO mission = Assert.Single(SVO.dailyMission_list.mission_list);
			Assert.Equal("dm1", mission.daily_mission_id);
			Assert.Equal(3, mission.clear_times);
			Assert.Equal(1900000000000L, SVO.dailyMission_list.to_time);

			MemberProxy.GetUserData();
			QuestWorld.Wait(MemberProxy.m_GetUserData);
			long gold = SVO.user_data.gold_coin;
			int presents = SVO.user_data.present_cnt;
			DailyMissionProxy.DailyMissionReceiveRewardCall(mission.daily_mission_id);
			QuestWorld.Wait(DailyMissionProxy.DailyMissionReceiveProxy);
			Assert.Equal(new[] { "daily_mission_reward" }, SVO.dailyMission_reward.reward_order);
			Assert.Equal(presents + 1, SVO.user_data.present_cnt);

			// The reward is the player's.
			MemberProxy.GetUserData();
			QuestWorld.Wait(MemberProxy.m_GetUserData);
			Assert.Equal(gold + 10, SVO.user_data.gold_coin);
		}
	}
}
