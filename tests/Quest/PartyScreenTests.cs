using UnityEngine;
using Xunit;

/// <summary>
/// The party screen (SQ_PartyCtrl) as the quest page or My Page opens it: the page of the party the quest page sent (else
/// the default one), with its members' status; the arrows page through the parties; back, the party shown is made the
/// default and the screen it came from comes again.
/// </summary>
public class PartyScreenTests
{
	const string Seed = @"{ ""new_user"": { ""chara"": [ { ""chara_id"": ""c001"", ""chara_group_id"": ""g001"", ""level"": 3, ""max_level"": 50 } ],
		""party"": [ { ""party_no"": 1, ""default"": true, ""leader_chara_id"": ""c001"" },
			{ ""party_no"": 2, ""sub1_chara_id"": ""c001"" }, { ""party_no"": 3 } ] } }";

	/// <summary>The player's characters with their masters, then the party screen loaded with its status panels laid out.</summary>
	static SQ_PartyCtrl Open(QuestWorld world)
	{
		QuestWorld.CharaMasters();
		QuestWorld.Master("chara_sort_mast_VOs", @"{ ""elements"": [] }");
		chara_sort_mast_Proxy.mfLoadAsync();
		QuestWorld.Master("game_const_mast_VOs", @"{ ""elements"": [ { ""id"": ""PARAM_TECH_UNIT"", ""param"": ""100"" } ] }");
		game_const_mast_Proxy.mfLoadAsync();
		// Kiri's stats with no growth table: her level's stats are the master's.
		QuestWorld.Master("chara_mast_VOs", @"{ ""elements"": [ { ""chara_id"": ""c001"", ""chara_name"": ""Kiri"", ""accessory_default_id"": ""a001"",
			""attack_default"": 120, ""hp_default"": 900, ""hp_growth_id"": ""-"", ""attack_growth_id"": ""-"", ""defense_growth_id"": ""-"",
			""tech_growth_id"": ""-"", ""speed_growth_id"": ""-"", ""luck_growth_id"": ""-"" } ] }");
		Resources.UnloadUnusedAssets();
		chara_mast_Proxy.mfLoadAsync();
		CharaProxy.List();
		QuestWorld.Wait(CharaProxy.m_List);

		world.OnScreen = ctrl =>
		{
			if (!(ctrl is SQ_PartyCtrl)) return;
			QuestWorld.Deepen(ctrl.gameObject, 3);
			foreach (PartyCharaStatusCtrl status in ctrl.GetComponentsInChildren<PartyCharaStatusCtrl>(true))
			{
				QuestWorld.Set(status, "m_ElementIconPrefab", QuestWorld.Row<ElementIconCtrl>());
				QuestWorld.Set(status, "m_CharaTypePrefab", QuestWorld.Row<CharaTypeIconCtrl>());
				QuestWorld.Set(status, "m_CharaStatusAccessoryCtrls", new CharaStatusAccessoryCtrl[0]);
				QuestWorld.Deepen(status.gameObject, 2);
			}
		};
		SQ_PartyCtrl screen = world.Load<SQ_PartyCtrl>(SQManager.SQ.PARTY);
		Assert.True(QuestWorld.Until(() => screen.mode == SQ_PartyCtrl.MODE.CLICK_WAIT), screen.mode.ToString());
		Assert.True(QuestWorld.Until(() => QuestWorld.Get<PartySetCtrl>(screen, "m_PartySetCtrl").IsOpen()));
		return screen;
	}

	static bool Shown(SQ_PartyCtrl screen, int a_Slot)
	{
		return QuestWorld.Get<GameObject>(QuestWorld.Get<PartyCharaStatusCtrl[]>(screen, "m_PartyCharaStatusCtrls")[a_Slot], "m_Container").activeSelf;
	}

	[Fact]
	public void PartySentByTheQuestPageIsShownPagedMadeDefaultAndTheQuestPageComesBack()
	{
		using (QuestWorld world = new QuestWorld(Seed))
		{
			SVO.QuestJumpState = SQ_QuestPageCtrl.JUMP_STATE_FROM_PARTY;
			SVO.m_TransratePartyNo = 2;
			SQ_PartyCtrl screen = Open(world);
			PartySetCtrl set = QuestWorld.Get<PartySetCtrl>(screen, "m_PartySetCtrl");
			Pager pager = QuestWorld.Get<Pager>(set, "m_Pager");

			// Party 2: its sub 1 is shown, the leader's panel is hidden.
			Assert.Equal(1, pager.currentIndex);
			Assert.False(Shown(screen, 0));
			Assert.True(Shown(screen, 1));
			PartyCharaStatusCtrl sub1 = QuestWorld.Get<PartyCharaStatusCtrl[]>(screen, "m_PartyCharaStatusCtrls")[1];
			Assert.Equal("Kiri", QuestWorld.Get<UnityEngine.UI.Text>(sub1, "m_CharaNameText").text);
			Assert.Equal("3/50", QuestWorld.Get<UnityEngine.UI.Text>(sub1, "m_LVText").text);
			Assert.Equal("120", QuestWorld.Get<UnityEngine.UI.Text>(sub1, "m_ATKText").text);

			// The right arrow pages on to party 3, the last: it goes no further.
			QuestWorld.Tap(set.m_ArrowRight);
			QuestWorld.Tap(set.m_ArrowRight);
			Assert.Equal(2, pager.currentIndex);
			Assert.False(Shown(screen, 1));

			// Back: party 3 is the default now, and the quest page is opened again.
			screen.OnReturnButtonClickCallback();
			Assert.True(QuestWorld.Until(() => SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.QUEST_PAGE), screen.mode.ToString());
			Assert.Equal(3, SVO.party_list.default_party_no);
		}
	}

	[Fact]
	public void FromMyPageTheDefaultPartyIsShownAndBackWithItUnchangedGoesToMyPage()
	{
		using (QuestWorld world = new QuestWorld(Seed))
		{
			SVO.QuestJumpState = SQ_QuestPageCtrl.JUMP_STATE_NONE;
			PartyProxy.m_SetDefault.m_callback_task_finish = false;
			SQ_PartyCtrl screen = Open(world);
			Assert.Equal(0, QuestWorld.Get<Pager>(QuestWorld.Get<PartySetCtrl>(screen, "m_PartySetCtrl"), "m_Pager").currentIndex);
			Assert.True(Shown(screen, 0));

			// The default party stays the default: no SetDefault is sent.
			screen.OnReturnButtonClickCallback();
			Assert.True(QuestWorld.Until(() => SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.MY_PAGE), screen.mode.ToString());
			Assert.False(PartyProxy.m_SetDefault.m_callback_task_finish);
		}
	}
}
