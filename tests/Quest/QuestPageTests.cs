using Xunit;

/// <summary>
/// The quest page (SQ_QuestPageCtrl) as far as the placeholder scene carries it: on opening it fetches the quest list,
/// the characters, the helpers, the parties and the items from the server stand-in, takes the default party, and
/// builds its common UI (background and quest info dialog).
/// </summary>
public class QuestPageTests
{
	const string Seed = @"{
		""users"": [ { ""profile"": { ""user_name"": ""Aoi"" }, ""chara"": [ { ""chara_id"": ""c001"", ""level"": 30 } ] } ],
		""new_user"": {
			""profile"": { ""tutorial_progress"": { ""8001"": 99, ""1"": 10, ""9001"": 99 } },
			""chara"": [ { ""chara_id"": ""c001"", ""chara_group_id"": ""g001"", ""level"": 1 } ],
			""party"": [ { ""party_no"": 1, ""default"": true, ""leader_chara_id"": ""c001"" } ] } }";

	[Fact]
	public void QuestPageLoadsItsListsAndTheDefaultPartyThenBuildsItsCommonUi()
	{
		using (QuestWorld world = new QuestWorld(Seed))
		{
			QuestWorld.CharaMasters();
			QuestWorld.Prefab("ui/QuestInfo/QuestInfoDialogPrefab", "QuestInfoDialogPrefab\n  +RectTransform\n  +Animator\n  +QuestInfoDialogCtrl\n");
			MemberProxy.GetUserData();
			QuestWorld.Wait(MemberProxy.m_GetUserData);

			world.OnScreen = ctrl => QuestWorld.Deepen(ctrl.gameObject, 3);
			SQ_QuestPageCtrl page = world.Load<SQ_QuestPageCtrl>(SQManager.SQ.QUEST_PAGE);
			Assert.True(QuestWorld.Until(() => QuestWorld.Get<QuestInfoDialogCtrl>(page, "m_QuestInfoDialogCtrl") != null));

			Assert.NotNull(SVO.chara_list.GetCharaVOByCharaId("c001"));
			Assert.Single(SVO.helper_list);
			PartyVO party = QuestWorld.Get<PartyVO>(page, "m_PartyVO");
			Assert.Equal(1, party.party_no);
			Assert.Equal("c001", party.leader_chara.chara_id);
		}
	}
}
