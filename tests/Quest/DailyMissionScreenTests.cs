/*
 * Drives the daily mission screen against the game server seeded with Seed. QuestWorld loads the
 * screen, sets private fields, taps controls and waits. Open writes the two master tables, loads
 * the user data and registers an OnScreen hook. The hook builds the banner row, six reward info
 * rows and any missing scroll content as the screen's prefab would, then Open waits for
 * CLICK_WAIT. Each test makes a new QuestWorld from Seed, or from a copy edited with
 * string.Replace, so each edit must match Seed's text exactly.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The mission job through its screen (SQ_DailyMissionCtrl, opened as My Page opens it) on the server stand-in: the daily
/// missions listed under their banner, an unreached one's reward info shown, a reached one's reward received with its
/// result dialog, the achievements' banner scrolled to and a reached achievement received, and back to My Page.
/// </summary>
public class DailyMissionScreenTests
{
	/// <summary>
	/// The player starts with 70 gold. dm1 is reached (3 of 3) and receiving it pays 10, giving 80.
	/// dm2 is at 1 of 4. ac1 is reached (5 of 5) and its incentive pays 20, giving 100.
	/// </summary>
	const string Seed = @"{ ""new_user"": { ""profile"": { ""gold_coin"": 70 } }, ""content"": {
		""DailyMissionList"": { ""to_time"": 1900000000000, ""daily_mission"": [
			{ ""daily_mission_id"": ""dm1"", ""daily_mission_type"": ""main"", ""target_times"": 3, ""clear_times"": 3, ""receive_time"": 0,
				""reward_order"": [ ""daily_mission_reward"" ], ""daily_mission_reward"": [ { ""reward_type"": ""gold_coin"", ""gold_coin"": 10 } ] },
			{ ""daily_mission_id"": ""dm2"", ""daily_mission_type"": ""gft"", ""target_times"": 4, ""clear_times"": 1, ""receive_time"": 0,
				""reward_order"": [ ""daily_mission_reward"" ], ""daily_mission_reward"": [ { ""reward_type"": ""gold_coin"", ""gold_coin"": 5 } ] } ] },
		""DailyMissionReceive"": { ""reward_order"": [ ""daily_mission_reward"" ],
			""daily_mission_reward"": [ { ""reward_type"": ""gold_coin"", ""gold_coin"": 10, ""present"": false } ] },
		""AchievementList"": { ""achievements"": [ { ""achievement_id"": ""ac1"", ""current_times"": 5, ""times"": 5, ""achievement_dt"": 1, ""incentive"": ""G:20"" } ] },
		""EventAchievementList"": { ""event_achievement_list"": [] },
		""AchievementReceive"": { ""reward_order"": [ ""incentive"" ],
			""incentive"": [ { ""reward_type"": ""gold_coin"", ""gold_coin"": 20, ""present"": false } ] } } }";

	static string[] Rows(SQ_DailyMissionCtrl screen)
	{
		// Reads each row's m_Title in child order, the same order TapRow indexes.
		return System.Array.ConvertAll(QuestWorld.Get<Transform>(screen, "m_ContentParent").GetComponentsInChildren<cDailyMissionContentButtonCtrl>(),
			row => QuestWorld.Get<Text>(row, "m_Title").text);
	}

	static void TapRow(SQ_DailyMissionCtrl screen, int a_Index)
	{
		QuestWorld.Tap(QuestWorld.Get<Transform>(screen, "m_ContentParent").GetComponentsInChildren<cDailyMissionContentButtonCtrl>()[a_Index]);
	}

	/// <summary>Opens the screen as the program does, its prefab's rows and references laid; returns it listing.</summary>
	static SQ_DailyMissionCtrl Open(QuestWorld world)
	{
		QuestWorld.Master("daily_mission_mast_VOs", @"{ ""elements"": [
			{ ""daily_mission_id"": ""dm1"", ""mission_name"": ""Battle"", ""complete_cinditon"": ""Win 3 battles"", ""clear_item_info"": ""G:10"" },
			{ ""daily_mission_id"": ""dm2"", ""mission_name"": ""Gift"", ""complete_cinditon"": ""Give 4 gifts"", ""clear_item_info"": ""G:5"" } ] }");
		QuestWorld.Master("achievement_mast_VOs", @"{ ""elements"": [ { ""achievement_id"": ""ac1"", ""desc"": ""Clear 5 quests"" } ] }");
		daily_mission_mast_proxy.mfLoadAsync();
		achievement_mast_proxy.mfLoadAsync();
		// Banner images from the server stand-in, which has none: the banners show their blank image.
		SVO.m_SakashoAssetBaseUrl = world.Server.Url + "/";
		MemberProxy.GetUserData();
		QuestWorld.Wait(MemberProxy.m_GetUserData);
		// Gives the icon pool a prefab to create reward icons from.
		QuestWorld.Set(SA.m_ItemIconPoolCtrl, "m_IconPrefab", QuestWorld.Row<cItemIconController>().GetComponent<cItemIconController>());

		world.OnScreen = ctrl =>
		{
			// The hook sees every screen QuestWorld loads, so it acts only on the daily mission
			// one.
			if (!(ctrl is SQ_DailyMissionCtrl)) return;
			// The banner row, the info dialog's reward rows and the scroll's content, as the screen's prefab has them.
			var banners = QuestWorld.Get<cDailyMissionBannerScrollerCtrl>(ctrl, "m_BannerScrollerCtrl");
			QuestWorld.ScrollRow<cDailyMissionBannerCtrl>(banners);
			var info = QuestWorld.Get<cDailyMissionRewardInfoDialogCtrl>(ctrl, "m_RewardInfoDialogCtrl");
			// Six reward rows are made. The info dialog shows as many as the mission has rewards
			// and hides the rest, as the asserts on rows 0 and 1 check.
			var contents = new cDailyMissionRewardInfoContentCtrl[6];
			for (int i = 0; i < contents.Length; i++)
			{
				contents[i] = QuestWorld.Row<cDailyMissionRewardInfoContentCtrl>().GetComponent<cDailyMissionRewardInfoContentCtrl>();
				contents[i].transform.SetParent(info.transform, false);
			}
			QuestWorld.Set(info, "m_ContentList", contents);
			QuestWorld.Deepen(ctrl.gameObject, 2);
			foreach (ScrollRect scroll in ctrl.GetComponentsInChildren<ScrollRect>(true))
				if (scroll.content == null) scroll.content = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
		};
		SQ_DailyMissionCtrl screen = world.Load<SQ_DailyMissionCtrl>(SQManager.SQ.DAILY_MISSION);
		// The message reports the mode the screen stopped in if it never reaches CLICK_WAIT.
		Assert.True(QuestWorld.Until(() => screen.mode == SQ_DailyMissionCtrl.MODE.CLICK_WAIT), screen.mode.ToString());
		return screen;
	}

	[Fact]
	public void MissionsAreListedARewardInfoShownAndReachedRewardsReceived()
	{
		using (QuestWorld world = new QuestWorld(Seed))
		{
			SQ_DailyMissionCtrl screen = Open(world);
			Assert.Equal(new[] { "Battle", "Gift" }, Rows(screen));

			// The unreached mission shows its reward info: its condition, its progress and the reward of its master.
			TapRow(screen, 1);
			var info = QuestWorld.Get<cDailyMissionRewardInfoDialogCtrl>(screen, "m_RewardInfoDialogCtrl");
			Assert.True(QuestWorld.Until(() => info.IsOpen()));
			Assert.Equal("Give 4 gifts", QuestWorld.Get<Text>(info, "m_MissionTitle").text);
			// The progress gauge is clear_times / target_times = 1 / 4 = 0.25.
			Assert.Equal(0.25f, QuestWorld.Get<Image>(info, "m_CompletionGaugeImage").fillAmount);
			var contents = QuestWorld.Get<cDailyMissionRewardInfoContentCtrl[]>(info, "m_ContentList");
			Assert.True(contents[0].gameObject.activeSelf);
			Assert.False(contents[1].gameObject.activeSelf);
			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(info, "m_CancelButton"));
			// Cancelling the info dialog returns the screen to CLICK_WAIT at once, with no frames
			// run.
			Assert.Equal(SQ_DailyMissionCtrl.MODE.CLICK_WAIT, screen.mode);

			// The reached one's reward is received and shown in the result dialog: the mission is received, the gold the player's.
			TapRow(screen, 0);
			Assert.True(QuestWorld.Until(() => screen.mode == SQ_DailyMissionCtrl.MODE.REWARD_DIALOG), screen.mode.ToString());
			Assert.Equal(eDailyMissionContentClearState.RECEIVED, SVO.dailyMission_list.mission_list[0].clear_state);
			// 70 starting gold plus dm1's 10.
			Assert.Equal(80, SVO.user_data.gold_coin);
			var result = QuestWorld.Get<cDailyMissionRewardDialogCtrl>(screen, "m_RewardDialogCtrl");
			Assert.True(QuestWorld.Until(() => result.IsOpen()));
			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(result, "m_CancelButton"));
			Assert.Equal(SQ_DailyMissionCtrl.MODE.CLICK_WAIT, screen.mode);

			// The achievements' banner scrolled in lists them; the reached one is received.
			var banners = QuestWorld.Get<cDailyMissionBannerScrollerCtrl>(screen, "m_BannerScrollerCtrl");
			// The right arrow moves the banners to the achievement tab. The rows are replaced by
			// ac1, titled by its master desc.
			QuestWorld.Tap(banners.ArrowRightButton);
			Assert.True(QuestWorld.Until(() => Rows(screen).Length == 1 && Rows(screen)[0] == "Clear 5 quests"), string.Join(",", Rows(screen)));
			Assert.Equal(eDailyMission_TabCategory.ACHIEVEMENT, banners.CurrentTabCategory);
			TapRow(screen, 0);
			Assert.True(QuestWorld.Until(() => screen.mode == SQ_DailyMissionCtrl.MODE.REWARD_DIALOG), screen.mode.ToString());
			// 80 plus ac1's incentive of 20. The receive time is set non-zero once received.
			Assert.Equal(100, SVO.user_data.gold_coin);
			Assert.NotEqual(0L, SVO.achievement_list.list[0].incentive_receive_dt);
			Assert.True(QuestWorld.Until(() => result.IsOpen()));
			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(result, "m_CancelButton"));
			Assert.Equal(SQ_DailyMissionCtrl.MODE.CLICK_WAIT, screen.mode);

			// The header's return button goes back to My Page.
			screen.OnReturnButtonClickCallback();
			// With no jump state set, the return button leads to My Page.
			Assert.True(QuestWorld.Until(() => SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.MY_PAGE));
		}
	}

	[Fact]
	public void AnUnreachedAchievementsGoldRewardIsShownWithTheGoldName()
	{
		// ac1 becomes 2 of 5 with achievement_dt 0, so tapping it opens the reward info instead of
		// receiving.
		using (QuestWorld world = new QuestWorld(Seed.Replace(@"""current_times"": 5, ""times"": 5, ""achievement_dt"": 1", @"""current_times"": 2, ""times"": 5, ""achievement_dt"": 0")))
		{
			SQ_DailyMissionCtrl screen = Open(world);
			QuestWorld.Tap(QuestWorld.Get<cDailyMissionBannerScrollerCtrl>(screen, "m_BannerScrollerCtrl").ArrowRightButton);
			Assert.True(QuestWorld.Until(() => Rows(screen).Length == 1 && Rows(screen)[0] == "Clear 5 quests"), string.Join(",", Rows(screen)));
			TapRow(screen, 0);
			var info = QuestWorld.Get<cDailyMissionRewardInfoDialogCtrl>(screen, "m_RewardInfoDialogCtrl");
			Assert.True(QuestWorld.Until(() => info.IsOpen()));
			var row = QuestWorld.Get<cDailyMissionRewardInfoContentCtrl[]>(info, "m_ContentList")[0];
			// The G:20 incentive's row is named with the gold currency text from the text master.
			Assert.Equal(text_mast_Proxy.Get_string("CURRENCY_GOLD_NAME"), QuestWorld.Get<Text>(row, "m_NameText").text);
		}
	}

	[Fact]
	public void AMissionWithAnEmptyRewardListHasNoRowAndTheOthersAreListed()
	{
		// Only dm2's reward list matches this text, so dm2 gets an empty list while dm1 keeps its
		// reward.
		using (QuestWorld world = new QuestWorld(Seed.Replace(@"""daily_mission_reward"": [ { ""reward_type"": ""gold_coin"", ""gold_coin"": 5 } ]", @"""daily_mission_reward"": [ ]")))
		{
			SQ_DailyMissionCtrl screen = Open(world);
			Assert.Equal(new[] { "Battle" }, Rows(screen));
		}
	}

	[Fact]
	public void OpenedFromTheQuestPageItReturnsThere()
	{
		using (QuestWorld world = new QuestWorld(Seed))
		{
			// Set before Open so the screen reads it. Return then leads to the quest page instead
			// of My Page.
			SVO.QuestJumpState = SQ_QuestPageCtrl.JUMP_STATE_FROM_MISSION;
			SQ_DailyMissionCtrl screen = Open(world);
			screen.OnReturnButtonClickCallback();
			Assert.True(QuestWorld.Until(() => SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.QUEST_PAGE));
		}
	}
}
