using Xunit;

/// <summary>
/// Achievements (AchievementProxy as the mission menu calls it): the list is read with each achievement's progress,
/// and a reached one's reward is received into the present box.
/// </summary>
public class AchievementTests
{
	const string Seed = @"{ ""content"": {
		""AchievementList"": { ""moddt"": 5, ""achievements"": [ { ""achievement_id"": ""ac1"", ""current_times"": 5, ""times"": 5, ""achievement_dt"": 1 } ] },
		""AchievementReceive"": { ""reward_order"": [ ""incentive"" ],
			""incentive"": [ { ""reward_type"": ""gold_coin"", ""gold_coin"": 20, ""present"": true, ""reason"": ""achievement"" } ] } } }";

	[Fact]
	public void AchievementsAreListedAndAReachedOnesRewardIsReceived()
	{
		using (new QuestWorld(Seed))
		{
			AchievementProxy.AchievementListCall();
			QuestWorld.Wait(AchievementProxy.AchievementListProxy);
			AchievementVO achievement = Assert.Single(SVO.achievement_list.list);
			Assert.Equal("ac1", achievement.achievement_id);
			Assert.Equal(5, achievement.current_times);
			Assert.Equal(5L, SVO.achievement_list.moddt);

			MemberProxy.GetUserData();
			QuestWorld.Wait(MemberProxy.m_GetUserData);
			long gold = SVO.user_data.gold_coin;
			int presents = SVO.user_data.present_cnt;
			AchievementProxy.AchievementReceiveRewardCall(achievement.achievement_id);
			QuestWorld.Wait(AchievementProxy.AchievementReceiveProxy);
			Assert.NotNull(SVO.achievement_reward);
			Assert.Equal(presents + 1, SVO.user_data.present_cnt);

			MemberProxy.GetUserData();
			QuestWorld.Wait(MemberProxy.m_GetUserData);
			Assert.Equal(gold + 20, SVO.user_data.gold_coin);
		}
	}
}
