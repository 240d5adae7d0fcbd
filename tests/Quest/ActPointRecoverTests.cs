using Xunit;

/// <summary>
/// Act points short of a quest's cost: the quest page opens the act point recover screen (SQ_ActPointRecoverCtrl) over
/// itself; its dialog lists the act point items ("que" in the item master) with the counts ItemList gave.
/// </summary>
public class ActPointRecoverTests
{
	static string Seed(int a_ItemCount)
	{
		// 2 act points against a quest cost of 5 opens the recover screen; each item gives param
		// 10, so using one leaves 12 points and a count of a_ItemCount - 1.
		return @"{
		""users"": [ { ""profile"": { ""user_name"": ""Aoi"" }, ""chara"": [ { ""chara_id"": ""c001"", ""chara_group_id"": ""g001"", ""level"": 30 } ] } ],
		""new_user"": {
			""profile"": { ""tutorial_progress"": { ""8001"": 99, ""1"": 10, ""9001"": 99 },
				""quest_key"": { ""curr"": 2, ""max"": 30, ""recovery_speed"": 300, ""first_recovery_time"": 0 } },
			""chara"": [ { ""chara_id"": ""c001"", ""chara_group_id"": ""g001"", ""level"": 1 } ],
			""party"": [ { ""party_no"": 1, ""default"": true, ""leader_chara_id"": ""c001"" } ],
			""item"": [ { ""item_id"": ""i001"", ""item_type"": ""quest_key"", ""param"": 10, ""cnt"": " + a_ItemCount + @" } ] },
		""content"": { ""QuestList"": { ""main"": { ""part"": [ { ""part_no"": 1, ""chapter"": [ { ""chapter_id"": ""m001"", ""flag"": ""open"",
			""quest"": [ { ""quest_id"": ""m001-q001"", ""dificality"": [ { ""dificality"": 1, ""cost"": 5, ""flag"": ""open"", ""mission_clear"": [ false, false, false ] } ] } ] } ] } ] },
			""event"": {} } } }";
	}

	/// <summary>Opens the quest page and starts its quest with too few act points; returns the recover screen's dialog.</summary>
	static ActPointRecoverDialogCtrl OpenRecover(QuestWorld world, out SQ_QuestPageCtrl page)
	{
		QuestWorld.CharaMasters();
		QuestStartTests.QuestMasters();
		QuestWorld.Master("item_mast_VOs", @"{ ""elements"": [ { ""item_id"": ""i001"", ""item_type"": ""que"", ""icon_type"": ""con"", ""name"": ""Key"", ""description"": ""+10"" } ] }");
		item_mast_Proxy.mfLoadAsync();
		// The prefab is given as an outline of the object and its components.
		QuestWorld.Prefab("ui/QuestInfo/QuestInfoDialogPrefab", "QuestInfoDialogPrefab\n  +RectTransform\n  +Animator\n  +QuestInfoDialogCtrl\n");
		MemberProxy.GetUserData();
		QuestWorld.Wait(MemberProxy.m_GetUserData);
		QuestWorld.Set(SA.m_ItemIconPoolCtrl, "m_IconPrefab", QuestWorld.Row<cItemIconController>().GetComponent<cItemIconController>());

		world.OnScreen = ctrl =>
		{
			QuestWorld.QuestPage(ctrl);
			if (!(ctrl is SQ_ActPointRecoverCtrl)) return;
			QuestWorld.Deepen(ctrl.gameObject, 1);
		};
		SQ_QuestPageCtrl p = page = world.Load<SQ_QuestPageCtrl>(SQManager.SQ.QUEST_PAGE);
		// The page must reach CLICK_LOOP before a chapter is chosen, and again before a quest is
		// started.
		Assert.True(QuestWorld.Until(() => QuestWorld.Get<SQ_QuestPageCtrl.MODE>(p, "m_Mode") == SQ_QuestPageCtrl.MODE.CLICK_LOOP));
		QuestListVO chapter = SVO.main_quests[0].quests[0];
		QuestWorld.Get<QuestChapterListCtrl>(page, "m_QuestChapterListCtrl").m_SelectQuestListVO = chapter;
		page.OnChapterClickCallback();
		Assert.True(QuestWorld.Until(() => QuestWorld.Get<SQ_QuestPageCtrl.MODE>(p, "m_Mode") == SQ_QuestPageCtrl.MODE.CLICK_LOOP));

		page.OnStartButtonClickCallback(chapter.quest[1][0]);
		// Waits for the dialog's rows as well as the screen, since the row is looked up next.
		Assert.True(QuestWorld.Until(() => SQ_ActPointRecoverCtrl.Instance != null && UnityEngine.Object.FindObjectOfType<ActPointRecoverContentCtrl>() != null));
		return QuestWorld.Get<ActPointRecoverDialogCtrl>(SQ_ActPointRecoverCtrl.Instance, "m_ActPointRecoverDialogCtrl");
	}

	[Fact]
	public void TappingAnActPointItemUsesItThroughItemboxQuestkeyAndTheRowShowsWhatIsLeft()
	{
		using (QuestWorld world = new QuestWorld(Seed(3)))
		{
			OpenRecover(world, out SQ_QuestPageCtrl page);
			ActPointRecoverContentCtrl row = UnityEngine.Object.FindObjectOfType<ActPointRecoverContentCtrl>();
			UnityEngine.UI.Text own = QuestWorld.Get<UnityEngine.UI.Text>(row, "m_TextItemOwnValue");
			// The owned count comes from Seed(3).
			Assert.Equal("3", own.text);

			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(row, "m_ButtonContent"));
			Assert.True(QuestWorld.Until(() => own.text == "2"));
			// 2 + 10 = 12 points, and the item drops from 3 to 2.
			Assert.Equal(12, SVO.user_data.quest_key.curr);
			Assert.Equal(2, SVO.item_list.GetItemVoFromId("i001").cnt);
		}
	}

	[Fact]
	public void WithNoActPointItemTheRowIsDisabledAndYesGoesToTheShopMarkedAsFromTheQuestPage()
	{
		using (QuestWorld world = new QuestWorld(Seed(0)))
		{
			ActPointRecoverDialogCtrl dialog = OpenRecover(world, out SQ_QuestPageCtrl page);
			ActPointRecoverContentCtrl row = UnityEngine.Object.FindObjectOfType<ActPointRecoverContentCtrl>();
			Assert.True(QuestWorld.Get<UnityEngine.GameObject>(row, "m_ObjectDisable").activeSelf);
			Assert.False(QuestWorld.Get<ButtonCtrl>(dialog, "m_ButtonClose").gameObject.activeSelf);

			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(dialog, "m_ButtonYes"));
			// The jump state is set by the tap itself, before the change to the shop screen has
			// finished.
			Assert.Equal(SQ_QuestPageCtrl.JUMP_STATE_FROM_SHOP, SVO.QuestJumpState);
			Assert.True(QuestWorld.Until(() => SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.SHOP));
		}
	}
}
