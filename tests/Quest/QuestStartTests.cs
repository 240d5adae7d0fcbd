using Xunit;

/// <summary>
/// A quest starts from the quest page (SQ_QuestPageCtrl): the quest is picked from the list QuestList gave, a helper from
/// QuestHelper's list, the default party goes out, QuestStart is sent (the act points spent come back), and the page
/// closes into the battle screen.
/// </summary>
public class QuestStartTests
{
	/// <summary>
	/// QuestResultRewardTests splices its reply in after the text "content": {, so that text must
	/// stay as written here. Quest m001-q001 costs 5 of the 20 act points.
	/// </summary>
	internal const string Seed = @"{
		""users"": [ { ""profile"": { ""user_name"": ""Aoi"" }, ""chara"": [ { ""chara_id"": ""c001"", ""chara_group_id"": ""g001"", ""level"": 30 } ] } ],
		""new_user"": {
			""profile"": { ""tutorial_progress"": { ""8001"": 99, ""1"": 10, ""9001"": 99 },
				""quest_key"": { ""curr"": 20, ""max"": 30, ""recovery_speed"": 300, ""first_recovery_time"": 0 } },
			""chara"": [ { ""chara_id"": ""c001"", ""chara_group_id"": ""g001"", ""level"": 1 } ],
			""party"": [ { ""party_no"": 1, ""default"": true, ""leader_chara_id"": ""c001"" } ] },
		""content"": { ""QuestList"": { ""main"": { ""part"": [ { ""part_no"": 1, ""chapter"": [ { ""chapter_id"": ""m001"", ""flag"": ""open"",
			""quest"": [ { ""quest_id"": ""m001-q001"", ""dificality"": [ { ""dificality"": 1, ""cost"": 5, ""flag"": ""open"", ""mission_clear"": [ false, false, false ] } ] } ] } ] } ] },
			""event"": {} } } }";

	/// <summary>The quest masters of the seed's quest m001-q001 (a plain battle with a helper).</summary>
	internal static void QuestMasters()
	{
		QuestWorld.Master("battle_quest_mast_VOs", @"{ ""elements"": [ { ""chapter_id"": ""m001"", ""quest_id"": ""q001"", ""quest_name"": ""First"", ""is_helper"": 1, ""battle_type"": ""N"" } ] }");
		QuestWorld.Master("chara_leader_skill_level_mast_VOs", @"{ ""elements"": [ { ""chara_id"": ""c001"", ""chara_rank"": 1, ""buff_id"": ""b001"" } ] }");
		QuestWorld.Master("battle_buff_mast_VOs", @"{ ""elements"": [ { ""id"": ""b001"" } ] }");
		// Kiri's mini character as the party slots show it (a file in her folder).
		QuestWorld.Prefab("mini_chara/c001/c001_n", "c001_n\n  +SkeletonAnimation\n");
		QuestWorld.Master("chara_mast_VOs", @"{ ""elements"": [ { ""chara_id"": ""c001"", ""chara_name"": ""Kiri"", ""minichara_filename_normal"": ""c001_n"", ""accessory_default_id"": ""a001"", ""hp_growth_id"": ""-"",
			""attack_growth_id"": ""-"", ""defense_growth_id"": ""-"", ""tech_growth_id"": ""-"", ""luck_growth_id"": ""-"", ""speed_growth_id"": ""-"" } ] }");
		UnityEngine.Resources.UnloadUnusedAssets();
		chara_mast_Proxy.mfLoadAsync();
		chara_leader_skill_level_mast_Proxy.mfLoadAsync();
		QuestWorld.Master("battle_chapter_mast_VOs", @"{ ""elements"": [ { ""chapter_id"": ""m001"", ""chapter_no"": ""1"", ""chapter_name"": ""Dawn"" } ] }");
		QuestWorld.Master("battle_quest_dificality_mast_VOs", @"{ ""elements"": [ { ""chapter_id"": ""m001"", ""quest_id"": ""q001"", ""dificality"": 1, ""cost"": 5,
			""mission_type_1"": ""ms1"", ""mission_type_2"": ""ms2"", ""mission_type_3"": ""ms3"" } ] }");
		QuestWorld.Master("battle_quest_mission_mast_VOs", @"{ ""elements"": [ { ""mission_type_id"": ""ms1"", ""mission_desc"": ""Clear"" },
			{ ""mission_type_id"": ""ms2"", ""mission_desc"": ""No continue"" }, { ""mission_type_id"": ""ms3"", ""mission_desc"": ""In time"" } ] }");
		QuestWorld.Master("game_const_mast_VOs", @"{ ""elements"": [ { ""id"": ""QUEST_PAGE_TIME_STAMP_TO_HIDE_RECEIVE_TIME_LIMIT"", ""param"": ""0"" }, { ""id"": ""PARAM_TECH_UNIT"", ""param"": ""100"" } ] }");
		battle_chapter_mast_Proxy.mfLoadAsync();
		game_const_mast_Proxy.mfLoadAsync();
		// Each of these is written empty so its proxy loads with no rows.
		foreach (string empty in new[] { "battle_quest_rarity_mast_VOs", "tutorial_party_mast_VOs", "battle_quest_chara_set_mast_VOs", "chara_sort_mast_VOs", "event_control_mast_VOs" })
			QuestWorld.Master(empty, @"{ ""elements"": [] }");
		battle_quest_mast_Proxy.mfLoadAsync();
		battle_quest_rarity_mast_Proxy.mfLoadAsync();
		battle_quest_dificality_mast_Proxy.mfLoadAsync();
		battle_quest_mission_mast_Proxy.mfLoadAsync();
		tutorial_party_mast_Proxy.mfLoadAsync();
		battle_quest_chara_set_mast_Proxy.mfLoadAsync();
		chara_sort_mast_Proxy.mfLoadAsync();
		event_control_mast_Proxy.mfLoadAsync();
		battle_buff_mast_Proxy.mfLoadAsync();
	}

	static SQ_QuestPageCtrl.MODE Mode(SQ_QuestPageCtrl page)
	{
		return QuestWorld.Get<SQ_QuestPageCtrl.MODE>(page, "m_Mode");
	}

	[Fact]
	public void PickedQuestHelperAndPartyAreSentWithQuestStartThenTheBattleLoads()
	{
		using (QuestWorld world = new QuestWorld(Seed))
		{
			QuestWorld.CharaMasters();
			QuestMasters();
			QuestWorld.Prefab("ui/QuestInfo/QuestInfoDialogPrefab", "QuestInfoDialogPrefab\n  +RectTransform\n  +Animator\n  +QuestInfoDialogCtrl\n");
			MemberProxy.GetUserData();
			QuestWorld.Wait(MemberProxy.m_GetUserData);

			world.OnScreen = QuestWorld.QuestPage;
			SQ_QuestPageCtrl page = world.Load<SQ_QuestPageCtrl>(SQManager.SQ.QUEST_PAGE);
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());

			// The chapter and its quest from the list, the helper offered.
			QuestListVO chapter = SVO.main_quests[0].quests[0];
			// The outer index matches the seed's one difficulty, 1.
			QuestVO quest = chapter.quest[1][0];
			Assert.Equal("First", quest.m_battle_quest_mast_VO.quest_name);
			// Setting the selection and calling the callback stand for tapping the chapter.
			QuestWorld.Get<QuestChapterListCtrl>(page, "m_QuestChapterListCtrl").m_SelectQuestListVO = chapter;
			page.OnChapterClickCallback();
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());
			page.OnStartButtonClickCallback(quest);
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());
			// The seed's users list holds one other player, so exactly one helper is expected.
			HelperVO helper = Assert.Single(SVO.helper_list);
			page.OnHelperClickCallback(helper);
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());

			page.OnSortieButtonClickCallback();
			Assert.True(QuestWorld.Until(() => SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.BATTLE), Mode(page).ToString());
			Assert.Same(quest, SVO.battle_quest);
			Assert.Same(helper, SVO.battle_helper);
			Assert.Equal(1, SVO.battle_party.party_no);
			// The quest number comes from the QuestStart reply.
			Assert.False(string.IsNullOrEmpty(SVO.m_QuestStartResponseVO.quest_no));
			// This is the seed's 20 act points less the quest's cost of 5.
			Assert.Equal(15, SVO.user_data.quest_key.curr);
		}
	}
}
