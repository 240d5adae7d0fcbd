using System.Collections.Generic;
using Xunit;

/// <summary>
/// The quest result (SQ_QuestResultCtrl): after a battle cleared, the screen registers the result with QuestResult for
/// the quest QuestStart began, keeps the quest's record (clear time, combo) and opens the result with what came back.
/// </summary>
public class QuestResultTests
{
	static SQ_QuestResultCtrl.MODE Mode(SQ_QuestResultCtrl result)
	{
		return QuestWorld.Get<SQ_QuestResultCtrl.MODE>(result, "m_Mode");
	}

	[Fact]
	public void ClearedQuestIsRegisteredItsRecordKeptAndTheResultOpens()
	{
		using (QuestWorld world = new QuestWorld(QuestStartTests.Seed.Replace(@"""profile"": { ""tutorial_progress""", @"""profile"": { ""max_party_cnt"": 4, ""tutorial_progress""")))
		{
			QuestWorld.CharaMasters();
			QuestStartTests.QuestMasters();
			QuestWorld.Prefab("itembox/ItemBoxDialogPrefab", "ItemBoxDialogPrefab\n  +RectTransform\n  +Animator\n    runtimeAnimatorController = @Animators/Window\n  +ItemBoxDialog\n");
			MemberProxy.GetUserData();
			QuestWorld.Wait(MemberProxy.m_GetUserData);
			QuestProxy.List(null);
			QuestWorld.Wait(QuestProxy.m_List);
			CharaProxy.List();
			QuestWorld.Wait(CharaProxy.m_List);
			PartyProxy.List(null);
			QuestWorld.Wait(PartyProxy.m_List);

			// The quest started as the quest page starts it, and its battle cleared.
			SVO.battle_quest = SVO.main_quests[0].quests[0].quest[1][0];
			SVO.battle_party = SVO.party_list.default_party;
			SVO.battle_party.SetReference();
			SVO.battle_helper = null;
			QuestProxy.QuestStart(false);
			QuestWorld.Wait(QuestProxy.m_QuestStart);
			SVO.m_QuestRegisterBattleVO = new QuestRegisterBattleVO(new List<bool> { true, false, false }, new List<Dictionary<string, object>>(), "clear", 0,
				new List<Dictionary<string, object>>(), "c001", 42000L, 1, 12, 500f, 30f, 900, false, 0,
				new Dictionary<string, int> { { "c001", 80 } }, new Dictionary<string, int> { { "c001", 1 } }, new Dictionary<string, int> { { "c001", 100 } }, null);
			PlayerPrefsEx.DeleteKey(OutGameConst.key_QuestRecordDatas);

			world.OnScreen = ctrl => { if (ctrl is SQ_QuestResultCtrl) for (int i = 0; i < 3; i++) QuestWorld.Deepen(ctrl.gameObject, 3); };
			SQ_QuestResultCtrl result = world.Load<SQ_QuestResultCtrl>(SQManager.SQ.QUEST_RESULT);
			Assert.True(QuestWorld.Until(() => Mode(result) >= SQ_QuestResultCtrl.MODE.UI_OPEN_LOOP), Mode(result).ToString());

			Assert.Equal(BaseProxy.STATUS_SUCCESS, QuestProxy.m_QuestRegister.GetStatusCode());
			// The server's party limit is kept.
			Assert.Equal(4, SVO.user_data.max_party_cnt);
			Assert.True(SVO.m_QuestRegisterResponseVO.first_clear);
			// The first clear is the quest's record.
			List<QuestResultRecordVO> records = UnityJsonHelper.FromJson<QuestResultRecordVO>(PlayerPrefsEx.GetString(OutGameConst.key_QuestRecordDatas, null));
			QuestResultRecordVO record = Assert.Single(records);
			Assert.Equal("q001", record.quest_id);
			Assert.Equal(42000L, record.clear_time);
			Assert.Equal(12, record.max_combo);
		}
	}
}
