using UnityEngine;
using Xunit;

/// <summary>
/// The user info screen (SQ_UserInfoPageCtrl) on the player's own page: the record is fetched and shown in the record
/// window (UserInfoPageRecordWindow), and the record button switches between the info and the detail page.
/// </summary>
public class UserInfoTests
{
	const string Seed = @"{ ""new_user"": {
		""chara"": [ { ""chara_id"": ""c001"", ""level"": 20, ""trust_level"": 2 }, { ""chara_id"": ""c002"", ""level"": 10, ""trust_level"": 3 } ],
		""accessory"": [ { ""accessory_uqid"": 1, ""accessory_id"": ""a001"", ""type"": ""skl"" } ] } }";

	[Fact]
	public void OwnPageShowsTheRecordAndSwitchesToTheDetailPage()
	{
		using (QuestWorld world = new QuestWorld(Seed))
		{
			QuestWorld.CharaMasters();
			// Both animator groups get an empty Animator array, so the dialog's transitions run
			// with no Animator.
			world.OnScreen = ctrl =>
			{
				if (!(ctrl is SQ_UserInfoPageCtrl info)) return;
				UserInfoPageDialog dialog = QuestWorld.Get<UserInfoPageDialog>(info, "m_UserInfoPageDialog");
				foreach (string group in new[] { "m_InfoUIAnimator", "m_DetailUIAnimator" })
				{
					var animators = new UserInfoPageDialog.UITransitionAnimator();
					QuestWorld.Set(animators, "m_AnimatorArray", new Animator[0]);
					QuestWorld.Set(dialog, group, animators);
				}
			};
			MemberProxy.GetUserData();
			QuestWorld.Wait(MemberProxy.m_GetUserData);
			// Target user id -1 opens the player's own page.
			SVO.m_TargetUserId = -1;
			SQ_UserInfoPageCtrl page = world.Load<SQ_UserInfoPageCtrl>(SQManager.SQ.USER_INFO, true);
			Assert.True(QuestWorld.Until(() => page.mode == SQ_UserInfoPageCtrl.MODE.INPUT_WAIT));

			// The record follows the seed: 2 characters, levels 20 + 10 = 30, trust 2 + 3 = 5, and
			// one "skl" accessory for a skill total of 1.
			Assert.Equal(2, SVO.m_MemberRecord.chara_cnt);
			UserInfoPageDialog shown = QuestWorld.Get<UserInfoPageDialog>(page, "m_UserInfoPageDialog");
			UserInfoPageRecordWindow record = QuestWorld.Get<UserInfoPageRecordWindow>(shown, "m_UserInfoPageRecordWindow");
			Assert.Equal("2", QuestWorld.Get<UnityEngine.UI.Text>(record, "m_Chara_cntText").text);
			Assert.Equal("30", QuestWorld.Get<UnityEngine.UI.Text>(record, "m_Chara_total_levelText").text);
			Assert.Equal("5", QuestWorld.Get<UnityEngine.UI.Text>(record, "m_Chara_total_trust_levelText").text);
			Assert.Equal("1", QuestWorld.Get<UnityEngine.UI.Text>(record, "m_Skill_total_numText").text);

			Assert.True(QuestWorld.Until(() => shown.IsUserInfo));
			// The record button flips between the info page and the detail page.
			QuestWorld.Tap(shown.RecordButton);
			Assert.True(QuestWorld.Until(() => shown.IsUserInfoDetail));
			QuestWorld.Tap(shown.RecordButton);
			Assert.True(QuestWorld.Until(() => shown.IsUserInfo));
		}
	}
}
