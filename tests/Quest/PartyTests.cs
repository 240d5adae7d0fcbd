/*
 * Takes a new player whose battle tutorial is unfinished onto the quest page and, without any tap,
 * waits until the page has moved into the battle scene, then fetches the party list afresh and
 * checks what was saved. The masters set up first give one battle quest, t001/q001, and its
 * tutorial party, which lists c002, c001 and c003 in that order. The asserts expect that order as
 * leader, first sub and second sub of the one default party.
 */
using System.Linq;
using Xunit;

/// <summary>
/// The party job, where the quest page (SQ_QuestPageCtrl) saves a party: while the battle tutorial (TutorialManager's
/// BATTLE progress, 99 when done) is not finished, the page opens on the next tutorial quest, puts its party together from
/// tutorial_party_mast, saves it with PartySetParty, makes it the default with SetDefault and goes into the battle; the
/// party list read back from the server stand-in holds it.
/// </summary>
public class PartyTests
{
	/// <summary>
	/// The player starts with one default party led by c001, so a leader of c002 afterwards shows
	/// the tutorial party overwrote it; the quest list has no parts.
	/// </summary>
	const string Seed = @"{ ""new_user"": {
		""profile"": { ""tutorial_progress"": { ""8001"": 0 }, ""quest_key"": { ""curr"": 20, ""max"": 30, ""recovery_speed"": 300, ""first_recovery_time"": 0 } },
		""chara"": [ { ""chara_id"": ""c001"", ""chara_group_id"": ""g001"", ""level"": 1 }, { ""chara_id"": ""c002"", ""chara_group_id"": ""g002"", ""level"": 1 },
			{ ""chara_id"": ""c003"", ""chara_group_id"": ""g003"", ""level"": 1 } ],
		""party"": [ { ""party_no"": 1, ""default"": true, ""leader_chara_id"": ""c001"" } ] },
		""content"": { ""QuestList"": { ""main"": { ""part"": [] }, ""event"": {} } } }";

	[Fact]
	public void TutorialQuestPageSavesTheTutorialPartyWithSetPartyAsTheDefaultThenTheBattleLoads()
	{
		using (QuestWorld world = new QuestWorld(Seed))
		{
			QuestWorld.CharaMasters();
			QuestStartTests.QuestMasters();
			// One chara master row per character, built by joining: for n = "2" the row has
			// chara_id "c002" and chara_group_id "g002".
			QuestWorld.Master("chara_mast_VOs", "{ \"elements\": [" + string.Join(",", new[] { "1", "2", "3" }.Select(n => @"{ ""chara_id"": ""c00" + n + @""", ""chara_group_id"": ""g00" + n
				+ @""", ""accessory_default_id"": ""a001"", ""hp_growth_id"": ""-"", ""attack_growth_id"": ""-"", ""defense_growth_id"": ""-"", ""tech_growth_id"": ""-"", ""luck_growth_id"": ""-"", ""speed_growth_id"": ""-"" }")) + "] }");
			// The tutorial party's stage_id "t001-q001" is the chapter and quest id of this single
			// battle quest.
			QuestWorld.Master("battle_quest_mast_VOs", @"{ ""elements"": [ { ""chapter_id"": ""t001"", ""quest_id"": ""q001"", ""quest_name"": ""Lesson"", ""battle_type"": ""N"", ""tutorial_progress"": 1 } ] }");
			QuestWorld.Master("tutorial_party_mast_VOs", @"{ ""elements"": [ { ""stage_id"": ""t001-q001"", ""chara1_id"": ""c002"", ""chara1_lv"": 5, ""chara2_id"": ""c001"", ""chara2_lv"": 5,
				""chara3_id"": ""c003"", ""chara3_lv"": 5 } ] }");
			QuestWorld.Master("chara_special_skill_level_mast_VOs", @"{ ""elements"": [ { ""chara_id"": ""c001"" }, { ""chara_id"": ""c002"" }, { ""chara_id"": ""c003"" } ] }");
			QuestWorld.Master("chara_leader_skill_level_mast_VOs", @"{ ""elements"": [ { ""chara_id"": ""c002"", ""chara_rank"": 1, ""buff_id"": ""b001"" } ] }");
			UnityEngine.Resources.UnloadUnusedAssets();
			chara_mast_Proxy.mfLoadAsync();
			chara_leader_skill_level_mast_Proxy.mfLoadAsync();
			chara_special_skill_level_mast_Proxy.mfLoadAsync();
			battle_quest_mast_Proxy.mfLoadAsync();
			tutorial_party_mast_Proxy.mfLoadAsync();
			MemberProxy.GetUserData();
			QuestWorld.Wait(MemberProxy.m_GetUserData);
			Assert.False(SVO.user_data.IsFinishedTutorial(TutorialManager.CATEGORY.BATTLE));

			world.OnScreen = QuestWorld.QuestPage;
			SQ_QuestPageCtrl page = world.Load<SQ_QuestPageCtrl>(SQManager.SQ.QUEST_PAGE);
			// On a stall the assert message is the page's m_Mode, which shows where the page
			// stopped.
			Assert.True(QuestWorld.Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "SQ_Battle"), QuestWorld.Get<SQ_QuestPageCtrl.MODE>(page, "m_Mode").ToString());
			Assert.Equal("t001", SVO.battle_quest.chapter_id);

			// Emptied first, so the asserts below see only what PartyProxy.List brings back, not a
			// list the page left behind.
			SVO.party_list = new PartyListVO();
			PartyProxy.List(null);
			QuestWorld.Wait(PartyProxy.m_List);
			// Single shows the save replaced party 1 rather than adding a second one; Same shows
			// default_party is that very list entry.
			PartyVO saved = Assert.Single(SVO.party_list.party);
			Assert.Same(saved, SVO.party_list.default_party);
			Assert.Equal(1, saved.party_no);
			Assert.Equal("c002", saved.leader_chara_id);
			Assert.Equal("c001", saved.sub1_chara_id);
			Assert.Equal("c003", saved.sub2_chara_id);
		}
	}
}
