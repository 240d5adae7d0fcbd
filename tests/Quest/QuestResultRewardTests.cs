/*
 * Plays the quest result screen against hand-made QuestResult replies, each added to
 * QuestStartTests.Seed under quest m001-q001. Cleared loads masters and prefabs and fetches user
 * data, quests, characters and parties. It then starts the quest, fills in a battle outcome and
 * opens the result screen. Each test waits on the screen's m_Mode as it steps through its dialogs,
 * tapping each dialog's decision button to move on, until QUEST_RESULT_COMPLETION_LOOP.
 * ClearedWithNewItemDialog also forgets what was got, so a drop can bring up the new item dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What the quest result screen (SQ_QuestResultCtrl) shows of QuestResult's reply: the player's rank and experience (a
/// rank-up dialog when it rose), each character's experience and level (a level-up dialog for one that grew), the copper
/// coin dropped with its bonus and the drops opened one by one (a new item dialog for one never got before); the growth
/// is kept on the character list when it closes.
/// </summary>
public class QuestResultRewardTests
{
	/// <summary>The quest start test's player and quest, with the seed's QuestResult reply.</summary>
	static string Seed(string questResult)
	{
		// The inserted entry ends with a comma, so this relies on the seed's content object
		// holding at least one more entry after its opening.
		return QuestStartTests.Seed.Replace(@"""content"": {", @"""content"": { ""QuestResult"": { ""m001-q001"": " + questResult + " },");
	}

	static SQ_QuestResultCtrl.MODE Mode(SQ_QuestResultCtrl result)
	{
		return QuestWorld.Get<SQ_QuestResultCtrl.MODE>(result, "m_Mode");
	}

	static string Text(Component owner, string field)
	{
		return QuestWorld.Get<Text>(owner, field).text;
	}

	/// <summary>The quest m001-q001 started and cleared with its first mission; the result screen loaded.</summary>
	static SQ_QuestResultCtrl Cleared(QuestWorld world)
	{
		QuestWorld.CharaMasters();
		QuestStartTests.QuestMasters();
		QuestWorld.Master("item_mast_VOs", @"{ ""elements"": [ { ""item_id"": ""i001"", ""item_type"": ""mat"", ""name"": ""Ore"", ""rarity"": 10 },
			{ ""item_id"": ""i002"", ""item_type"": ""mat"", ""name"": ""Gem"", ""rarity"": 30 } ] }");
		item_mast_Proxy.mfLoadAsync();
		QuestWorld.Prefab("itembox/ItemBoxDialogPrefab", "ItemBoxDialogPrefab\n  +RectTransform\n  +Animator\n    runtimeAnimatorController = @Animators/Window\n  +ItemBoxDialog\n");
		QuestWorld.Prefab("CommonUI/CharaLevelUpDialogPrefab", "CharaLevelUpDialogPrefab\n  +RectTransform\n  +Animator\n    runtimeAnimatorController = @Animators/Window\n"
			+ "  +CharaLevelUpDialogCtrl\n    m_DecisionButton = @OK\n    m_LevelBeforeText = @Before\n    m_LevelAfterText = @After\n"
			+ "  OK\n    +UnityEngine.UI.Image\n    +ButtonCtrl\n  Before\n    +UnityEngine.UI.Text\n  After\n    +UnityEngine.UI.Text\n");
		QuestWorld.Prefab("mini_chara/c001", "c001\n  +RectTransform\n");
		// User data, quest list, characters and parties are each fetched and waited on in turn, so
		// SVO holds the quest and default party the start call reads.
		MemberProxy.GetUserData();
		QuestWorld.Wait(MemberProxy.m_GetUserData);
		QuestProxy.List(null);
		QuestWorld.Wait(QuestProxy.m_List);
		CharaProxy.List();
		QuestWorld.Wait(CharaProxy.m_List);
		PartyProxy.List(null);
		QuestWorld.Wait(PartyProxy.m_List);
		// The quest to play, the default party with SetReference called on it, and no helper are
		// put on SVO before QuestStart runs.
		SVO.battle_quest = SVO.main_quests[0].quests[0].quest[1][0];
		SVO.battle_party = SVO.party_list.default_party;
		SVO.battle_party.SetReference();
		SVO.battle_helper = null;
		QuestProxy.QuestStart(false);
		QuestWorld.Wait(QuestProxy.m_QuestStart);
		// The battle outcome is built by hand: its first list marks the first of three missions
		// cleared and "clear" is the result; the other values are passed as they stand.
		SVO.m_QuestRegisterBattleVO = new QuestRegisterBattleVO(new List<bool> { true, false, false }, new List<Dictionary<string, object>>(), "clear", 0,
			new List<Dictionary<string, object>>(), "c001", 42000L, 1, 12, 500f, 30f, 900, false, 0,
			new Dictionary<string, int> { { "c001", 80 } }, new Dictionary<string, int> { { "c001", 1 } }, new Dictionary<string, int> { { "c001", 100 } }, null);

		world.OnScreen = ctrl =>
		{
			// The hook only touches the result screen, so other screens loaded on the way are left
			// as they are.
			if (!(ctrl is SQ_QuestResultCtrl)) return;
			for (int i = 0; i < 3; i++) QuestWorld.Deepen(ctrl.gameObject, 3);
			// A gauge's level-up and bonus effects are objects of their own under it.
			foreach (ExpGaugeCtrl gauge in ctrl.GetComponentsInChildren<ExpGaugeCtrl>(true))
				foreach (string effect in new[] { "m_LevelUp", "m_AnimatorBonus" })
				{
					var go = new GameObject(effect);
					go.transform.SetParent(gauge.transform, false);
					QuestWorld.Set(gauge, effect, go.AddComponent<Animator>());
				}
		};
		return world.Load<SQ_QuestResultCtrl>(SQManager.SQ.QUEST_RESULT);
	}

	/// <summary>Cleared, with the new item dialog's prefab and nothing remembered as got.</summary>
	static SQ_QuestResultCtrl ClearedWithNewItemDialog(QuestWorld world)
	{
		// Removing the stored got list makes the test's item count as never got, so its drop
		// brings up the new item dialog.
		PlayerPrefs.DeleteKey("GotUserRewardList");
		QuestWorld.Prefab("CommonUI/NewItemDialogPrefab", "NewItemDialogPrefab\n  +RectTransform\n  +Animator\n    runtimeAnimatorController = @Animators/Window\n"
			+ "  +NewItemDialogCtrl\n    m_DecisionButton = @OK\n    m_FlashImage = @Flash\n    m_ItemName = @Name\n    m_ParentItemIconController = @Icon\n"
			+ "  OK\n    +UnityEngine.UI.Image\n    +ButtonCtrl\n  Flash\n    +RectTransform\n  Name\n    +UnityEngine.UI.Text\n  Icon\n    +RectTransform\n");
		GameObject icon = QuestWorld.Template<cItemIconController>("Icon");
		QuestWorld.Deepen(icon, 4);
		// The item icon pool is given this deepened Icon template as its prefab, so the new item
		// dialog has an icon to place under its Icon object.
		QuestWorld.Set(SA.m_ItemIconPoolCtrl, "m_IconPrefab", icon.GetComponent<cItemIconController>());
		return Cleared(world);
	}

	[Fact]
	public void RankExperienceLevelUpAndDropsOfTheReplyAreShownAndTheGrowthKept()
	{
		// The reply has rank 1 to 2 with 40 rank exp, and character c001 going from level 1 to 3
		// with 300 exp. It also has two drops, two i001 and five gold coin, plus 150 copper coin
		// with a bonus of 30.
		using (QuestWorld world = new QuestWorld(Seed(@"{ ""reward_order"": [ ""drop_reward"" ],
			""drop_reward"": [ { ""reward_type"": ""item"", ""item_id"": ""i001"", ""item_type"": ""mat"", ""cnt"": 2, ""box_rarity"": 1 },
				{ ""reward_type"": ""gold_coin"", ""gold_coin"": 5, ""box_rarity"": 3 } ],
			""drop_copper_coin"": 150, ""drop_copper_coin_buff"": 30,
			""rank_before"": 1, ""rank_after"": 2, ""exp"": 40, ""exp_before"": 80, ""exp_after"": 120, ""exp_table"": [ 0, 100, 250 ],
			""party"": [ { ""chara_id"": ""c001"", ""level_before"": 1, ""level_after"": 3, ""exp"": 300, ""exp_before"": 0, ""exp_after"": 300, ""exp_table"": [ 0, 100, 250, 450 ] } ] }")))
		{
			SQ_QuestResultCtrl result = Cleared(world);
			QuestResultScreenCtrl screen = QuestWorld.Get<QuestResultScreenCtrl>(result, "m_QuestResultScreenCtrl");
			ExpGaugeCtrl userGauge = QuestWorld.Get<ExpGaugeCtrl>(screen.m_QuestResultUserInfoCtrl, "m_ExpGaugeCtrl");

			// The player's rank rose: its dialog shows the ranks before and after, and closes on its button.
			UserLevelUpDialogCtrl rankUp = QuestWorld.Get<UserLevelUpDialogCtrl>(result, "m_UserLevelUpDialogCtrl");
			// The rank-up dialog comes first; the rank text already shows the new rank 2 and the
			// gauge the gained "+40".
			Assert.True(QuestWorld.Until(() => Mode(result) == SQ_QuestResultCtrl.MODE.USER_LEVEL_UP_DIALOG_LOOP && rankUp.IsOpen()), Mode(result).ToString());
			Assert.Equal("1", Text(rankUp, "m_RankBeforeText"));
			Assert.Equal("2", Text(rankUp, "m_RankAfterText"));
			Assert.Equal("2", Text(screen.m_QuestResultUserInfoCtrl, "m_RankText"));
			Assert.Equal("+40", Text(userGauge, "m_GotenExp"));
			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(rankUp, "m_DecisionButton"));

			// The character grew two levels: its dialog shows them.
			CharaLevelUpDialogCtrl levelUp = null;
			// The level-up dialog is made from the prefab registered in Cleared, so it is searched
			// for under the screen; the assignment in the condition keeps the found dialog for the
			// asserts.
			Assert.True(QuestWorld.Until(() => Mode(result) == SQ_QuestResultCtrl.MODE.CHARACTER_LEVEL_UP_DIALOG_LOOP
				&& (levelUp = result.GetComponentInChildren<CharaLevelUpDialogCtrl>()) != null && levelUp.IsOpen()), Mode(result).ToString());
			Assert.Equal("c001", levelUp.character_Id);
			Assert.Equal("1", Text(levelUp, "m_LevelBeforeText"));
			Assert.Equal("3", Text(levelUp, "m_LevelAfterText"));
			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(levelUp, "m_DecisionButton"));

			// The drops open one by one, and the copper coin counts its bonus up.
			Assert.True(QuestWorld.Until(() => Mode(result) == SQ_QuestResultCtrl.MODE.QUEST_RESULT_COMPLETION_LOOP), Mode(result).ToString());
			QuestResultCharacterInfoCtrl character = QuestWorld.Get<QuestResultCharacterInfoCtrl[]>(screen, "m_CharacterInfoCtrls")[0];
			// Only the start is checked: the new level 3 followed by rich-text size markup and a
			// slash.
			Assert.StartsWith("3<size=20>/", Text(character, "m_CharacterLevelText"));
			Assert.Equal("+300", Text(QuestWorld.Get<ExpGaugeCtrl>(character, "m_ExpGaugeCtrl"), "m_GotenExp"));
			DropItemCtrl[] drops = screen.GetComponentsInChildren<DropItemCtrl>();
			// Item drops are named by reward id and others by reward type, in the reply's order.
			Assert.Equal(new[] { "i001", "gold_coin" }, System.Array.ConvertAll(drops, d => d.DisplayRewardBase.m_RewardType == RewardType.ITEM ? d.DisplayRewardBase.m_RewardId : d.DisplayRewardBase.reward_type));
			Assert.All(drops, d => Assert.True(d.IsOpen()));
			Assert.Equal(new[] { "2", "5" }, System.Array.ConvertAll(drops, d => Text(d, "m_ItemCountText")));
			// Drop 150 plus bonus 30 gives 180.
			Assert.Equal("180", Text(screen, "m_CopperCoinText"));

			// Next closes the result: the character list keeps the growth.
			QuestWorld.Tap(screen.m_NextButton);
			// Tapping Next leads to m_QuestRegisterResponseVO being cleared; waiting for null
			// marks the result as closed before the list is read.
			Assert.True(QuestWorld.Until(() => SVO.m_QuestRegisterResponseVO == null));
			CharaVO chara = SVO.chara_list.GetCharaVOByCharaId("c001");
			// Level 3 and exp 300 are the reply's level_after and exp_after.
			Assert.Equal(3, chara.level);
			Assert.Equal(300L, chara.exp);
		}
	}

	[Fact]
	public void WithoutRankOrLevelUpNorDropsNoDialogOpensAndTheResultCompletes()
	{
		// Rank and level stay the same, and the reply has no drops or copper coin.
		using (QuestWorld world = new QuestWorld(Seed(@"{ ""rank_before"": 1, ""rank_after"": 1, ""exp"": 15, ""exp_before"": 80, ""exp_after"": 95, ""exp_table"": [ 0, 100 ],
			""party"": [ { ""chara_id"": ""c001"", ""level_before"": 1, ""level_after"": 1, ""exp"": 40, ""exp_before"": 0, ""exp_after"": 40, ""exp_table"": [ 0, 100 ] } ] }")))
		{
			SQ_QuestResultCtrl result = Cleared(world);
			QuestResultScreenCtrl screen = QuestWorld.Get<QuestResultScreenCtrl>(result, "m_QuestResultScreenCtrl");

			// No tap is needed: neither the rank-up nor a level-up dialog opens.
			Assert.True(QuestWorld.Until(() => Mode(result) == SQ_QuestResultCtrl.MODE.QUEST_RESULT_COMPLETION_LOOP), Mode(result).ToString());
			Assert.False(QuestWorld.Get<UserLevelUpDialogCtrl>(result, "m_UserLevelUpDialogCtrl").IsOpen());
			// With includeInactive the search also covers hidden objects, so this shows no
			// level-up dialog was made at all.
			Assert.Null(result.GetComponentInChildren<CharaLevelUpDialogCtrl>(true));
			Assert.Equal("1", Text(screen.m_QuestResultUserInfoCtrl, "m_RankText"));
			Assert.Equal("+15", Text(QuestWorld.Get<ExpGaugeCtrl>(screen.m_QuestResultUserInfoCtrl, "m_ExpGaugeCtrl"), "m_GotenExp"));
			QuestResultCharacterInfoCtrl character = QuestWorld.Get<QuestResultCharacterInfoCtrl[]>(screen, "m_CharacterInfoCtrls")[0];
			Assert.StartsWith("1<size=20>/", Text(character, "m_CharacterLevelText"));
			Assert.Equal("+40", Text(QuestWorld.Get<ExpGaugeCtrl>(character, "m_ExpGaugeCtrl"), "m_GotenExp"));
			Assert.Empty(screen.GetComponentsInChildren<DropItemCtrl>());
			// No drop_copper_coin in the reply shows as "0".
			Assert.Equal("0", Text(screen, "m_CopperCoinText"));
		}
	}

	[Fact]
	public void AFirstGotDropOfRarityOpensTheNewItemDialogAndIsRememberedAsGot()
	{
		using (QuestWorld world = new QuestWorld(Seed(@"{ ""reward_order"": [ ""drop_reward"" ],
			""drop_reward"": [ { ""reward_type"": ""item"", ""item_id"": ""i002"", ""item_type"": ""mat"", ""cnt"": 1, ""box_rarity"": 3 } ] }")))
		{
			SQ_QuestResultCtrl result = ClearedWithNewItemDialog(world);

			// The drop was never got: once its box opens, the new item dialog shows it, and it is kept as got.
			NewItemDialogCtrl dialog = null;
			Assert.True(QuestWorld.Until(() => Mode(result) == SQ_QuestResultCtrl.MODE.RESULT_ACQUISITION_ITEM_DIALOG_LOOP
				&& (dialog = result.GetComponentInChildren<NewItemDialogCtrl>()) != null && dialog.IsOpen()), Mode(result).ToString());
			Assert.Equal("Gem", Text(dialog, "m_ItemName"));
			// i002 is in the got list while the dialog is still open, before its button is tapped.
			Assert.Contains("i002", LocalDataManager.LoadGotUserRewardList());
			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(dialog, "m_DecisionButton"));

			Assert.True(QuestWorld.Until(() => Mode(result) == SQ_QuestResultCtrl.MODE.QUEST_RESULT_COMPLETION_LOOP), Mode(result).ToString());
			Assert.True(dialog.IsClose());
			// The drop's box stays open once the dialog has closed.
			Assert.True(QuestWorld.Get<QuestResultScreenCtrl>(result, "m_QuestResultScreenCtrl").GetComponentInChildren<DropItemCtrl>().IsOpen());
		}
	}

	[Fact]
	public void ANewCharacterDropAfterANewItemShowsTheCharactersNameInTheNewItemDialog()
	{
		// An item drop followed by a new character drop, c001, both with box rarity 3.
		using (QuestWorld world = new QuestWorld(Seed(@"{ ""reward_order"": [ ""drop_reward"" ],
			""drop_reward"": [ { ""reward_type"": ""item"", ""item_id"": ""i002"", ""item_type"": ""mat"", ""cnt"": 1, ""box_rarity"": 3 },
				{ ""reward_type"": ""chara"", ""chara_id"": ""c001"", ""got_method"": ""new"", ""box_rarity"": 3 } ] }")))
		{
			SQ_QuestResultCtrl result = ClearedWithNewItemDialog(world);
			NewItemDialogCtrl dialog = null;
			Assert.True(QuestWorld.Until(() => Mode(result) == SQ_QuestResultCtrl.MODE.RESULT_ACQUISITION_ITEM_DIALOG_LOOP
				&& (dialog = result.GetComponentInChildren<NewItemDialogCtrl>()) != null && dialog.IsOpen()), Mode(result).ToString());
			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(dialog, "m_DecisionButton"));
			// Waiting for the close first matters: without it, the next wait could pass at once on
			// the first dialog, still open with the item.
			Assert.True(QuestWorld.Until(() => dialog.IsClose()));

			// The second drop, the character, opens the dialog again with its own name.
			Assert.True(QuestWorld.Until(() => Mode(result) == SQ_QuestResultCtrl.MODE.RESULT_ACQUISITION_ITEM_DIALOG_LOOP && dialog.IsOpen()), Mode(result).ToString());
			// The same dialog object now shows the character's name rather than the item's "Gem".
			Assert.Equal("Kiri", Text(dialog, "m_ItemName"));
		}
	}
}
