/*
 * Opens the quest page over a seeded player and quest list and drives it through its lists. Each
 * step calls one of the page's callbacks or taps a button, then waits until the page's m_Mode is
 * back at CLICK_LOOP, the mode it rests in between taps. The lists are read back from the rows
 * under each list's ScrollRect content, and each row's data from its private fields by name.
 * OpenPage sets up the masters the rows take their names, costs and recommended force from, and
 * every test calls it before touching the page. SVO holds the quest data that the page and the
 * asserts share.
 */
using System.Linq;
using Xunit;

/// <summary>
/// The quest page's lists (SQ_QuestPageCtrl) past its opening: the main story's parts and each part's chapters, the
/// special category's chapters; a chapter's quests by difficulty, switched with the list's difficulty button; an
/// event's chapters and quests with its help (opened by itself the first time) and its point rewards
/// (QuestEventRewardList).
/// </summary>
public class QuestPageListTests
{
	/// <summary>
	/// Quest list reply with one main part: chapter m001, whose quest m001-q001 is cleared at
	/// difficulty 1 and new at difficulty 3. It also has an "E1" event ev01 with an empty chapter
	/// e000 and a chapter e001, an "S" event ev02 with chapter s001, and ev01's point rewards, 100
	/// points received and 500 not.
	/// </summary>
	const string Seed = @"{
		""users"": [ { ""profile"": { ""user_name"": ""Aoi"" }, ""chara"": [ { ""chara_id"": ""c001"", ""chara_group_id"": ""g001"", ""level"": 30 } ] } ],
		""new_user"": {
			""profile"": { ""tutorial_progress"": { ""8001"": 99, ""1"": 10, ""9001"": 99 },
				""quest_key"": { ""curr"": 20, ""max"": 30, ""recovery_speed"": 300, ""first_recovery_time"": 0 } },
			""chara"": [ { ""chara_id"": ""c001"", ""chara_group_id"": ""g001"", ""level"": 1 } ],
			""party"": [ { ""party_no"": 1, ""default"": true, ""leader_chara_id"": ""c001"" } ] },
		""content"": { ""QuestList"": { ""main"": { ""part"": [ { ""part_no"": 1, ""chapter"": [ { ""chapter_id"": ""m001"", ""flag"": ""open"",
			""quest"": [ { ""quest_id"": ""m001-q001"", ""dificality"": [ { ""dificality"": 1, ""cost"": 5, ""flag"": ""cleared"", ""mission_clear"": [ true, false, false ] },
				{ ""dificality"": 3, ""cost"": 8, ""flag"": ""new"", ""mission_clear"": [ false, false, false ] } ] } ] } ] } ] },
			""event"": { ""E1"": [ { ""event_id"": ""ev01"", ""from_time"": 1000, ""to_time"": 4102444800000, ""moddt"": 1, ""help_image_url"": ""help/ev01_1.png:help/ev01_2.png"",
				""chapter"": [ { ""chapter_id"": ""e000"", ""quest"": [] }, { ""chapter_id"": ""e001"", ""flag"": ""new"",
					""quest"": [ { ""quest_id"": ""e001-q001"", ""dificality"": [ { ""dificality"": 1, ""cost"": 3, ""flag"": ""new"", ""mission_clear"": [] } ] } ] } ] } ],
				""S"": [ { ""event_id"": ""ev02"", ""from_time"": 1000, ""to_time"": 4102444800000, ""chapter"": [ { ""chapter_id"": ""s001"", ""flag"": ""new"",
					""quest"": [ { ""quest_id"": ""s001-q001"", ""dificality"": [ { ""dificality"": 1, ""cost"": 3, ""flag"": ""new"", ""mission_clear"": [] } ] } ] } ] } ] } },
			""QuestEventRewardList"": { ""event_id"": ""ev01"", ""total_event_point"": 120, ""point"": [
				{ ""event_point"": 100, ""reward"": [ { ""reward_type"": ""silver_coin"", ""silver_coin"": 50 } ], ""received"": true },
				{ ""event_point"": 500, ""reward"": [ { ""reward_type"": ""copper_coin"", ""copper_coin"": 900 } ], ""received"": false } ] } } }";

	/// <summary>
	/// Read after each step both as the wait condition and as the failure message, so a stall
	/// reports where the page stopped.
	/// </summary>
	static SQ_QuestPageCtrl.MODE Mode(SQ_QuestPageCtrl page)
	{
		return QuestWorld.Get<SQ_QuestPageCtrl.MODE>(page, "m_Mode");
	}

	/// <summary>The quests the list's rows show.</summary>
	static QuestVO[] Shown(SQ_QuestPageCtrl page)
	{
		return Rows<QuestLineCtrl>(QuestWorld.Get<QuestListCtrl>(page, "m_QuestListCtrl")).Select(row => QuestWorld.Get<QuestVO>(row, "m_QuestVO")).ToArray();
	}

	static T[] Rows<T>(UnityEngine.Component list) where T : UnityEngine.Component
	{
		// GetComponentsInChildren without includeInactive skips inactive objects, so only rows
		// that are showing are counted.
		return QuestWorld.Get<UnityEngine.UI.ScrollRect>(list, "m_ScrollRect").content.GetComponentsInChildren<T>();
	}

	/// <summary>
	/// Masters are registered before the proxies load them, and the user data is fetched before the
	/// page opens; the page is returned once it first reaches CLICK_LOOP.
	/// </summary>
	static SQ_QuestPageCtrl OpenPage(QuestWorld world)
	{
		QuestWorld.CharaMasters();
		QuestStartTests.QuestMasters();
		// Chapter m001's quest has two difficulty rows, 1 at cost 5 and 3 at cost 8 with
		// recommended force 300, which the difficulty test reads back; m002, e001 and s001 get one
		// row each.
		QuestWorld.Master("battle_quest_dificality_mast_VOs", @"{ ""elements"": [ { ""chapter_id"": ""m001"", ""quest_id"": ""q001"", ""dificality"": 1, ""cost"": 5 },
			{ ""chapter_id"": ""m001"", ""quest_id"": ""q001"", ""dificality"": 3, ""cost"": 8, ""recommended_force"": 300 }, { ""chapter_id"": ""m002"", ""quest_id"": ""q001"", ""dificality"": 1, ""cost"": 5 }, { ""chapter_id"": ""e001"", ""quest_id"": ""q001"", ""dificality"": 1, ""cost"": 3 },
			{ ""chapter_id"": ""s001"", ""quest_id"": ""q001"", ""dificality"": 1, ""cost"": 3 } ] }");
		QuestWorld.Master("battle_quest_mast_VOs", @"{ ""elements"": [ { ""chapter_id"": ""m001"", ""quest_id"": ""q001"", ""quest_name"": ""First"", ""battle_type"": ""N"" },
			{ ""chapter_id"": ""m002"", ""quest_id"": ""q001"", ""quest_name"": ""Second"", ""battle_type"": ""N"" }, { ""chapter_id"": ""e001"", ""quest_id"": ""q001"", ""quest_name"": ""Festival"", ""battle_type"": ""N"" },
			{ ""chapter_id"": ""s001"", ""quest_id"": ""q001"", ""quest_name"": ""Rare"", ""battle_type"": ""N"" } ] }");
		QuestWorld.Master("battle_chapter_mast_VOs", @"{ ""elements"": [ { ""chapter_id"": ""m001"", ""chapter_no"": ""1"", ""chapter_name"": ""Dawn"" }, { ""chapter_id"": ""m002"", ""chapter_no"": ""2"", ""chapter_name"": ""Dusk"" },
			{ ""chapter_id"": ""e000"", ""chapter_no"": ""0"", ""chapter_name"": ""Festival"" }, { ""chapter_id"": ""e001"", ""chapter_no"": ""1"", ""chapter_name"": ""Festival 1"" },
			{ ""chapter_id"": ""s001"", ""chapter_no"": ""1"", ""chapter_name"": ""Rare"" } ] }");
		UnityEngine.Resources.UnloadUnusedAssets();
		battle_quest_dificality_mast_Proxy.mfLoadAsync();
		battle_quest_mast_Proxy.mfLoadAsync();
		battle_chapter_mast_Proxy.mfLoadAsync();
		// The quest info dialog prefab is given as a text layout: the object's name, then one "+"
		// line per component.
		QuestWorld.Prefab("ui/QuestInfo/QuestInfoDialogPrefab", "QuestInfoDialogPrefab\n  +RectTransform\n  +Animator\n  +QuestInfoDialogCtrl\n");
		MemberProxy.GetUserData();
		QuestWorld.Wait(MemberProxy.m_GetUserData);
		world.OnScreen = QuestWorld.QuestPage;
		SQ_QuestPageCtrl page = world.Load<SQ_QuestPageCtrl>(SQManager.SQ.QUEST_PAGE);
		Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());
		return page;
	}

	[Fact]
	public void WithTwoPartsThePageOpensOnThePartListAPartListsItsChaptersAndTheSpecialCategoryItsOwn()
	{
		// The replace puts a part 2, holding a new chapter m002, in front of part 1. The list then
		// has two parts and the page opens on the part list; the rows are sorted before comparing,
		// so their order is not assumed.
		using (QuestWorld world = new QuestWorld(Seed.Replace(@"""part"": [ ", @"""part"": [ { ""part_no"": 2, ""chapter"": [ { ""chapter_id"": ""m002"", ""flag"": ""new"",
			""quest"": [ { ""quest_id"": ""m002-q001"", ""dificality"": [ { ""dificality"": 1, ""cost"": 5, ""flag"": ""new"", ""mission_clear"": [ false, false, false ] } ] } ] } ] }, ")))
		{
			// SVO is static, so this is reset before the page opens rather than left from an
			// earlier page.
			SVO.ResetJumpQuestPageHierarchy();
			SQ_QuestPageCtrl page = OpenPage(world);
			QuestPartListCtrl parts = QuestWorld.Get<QuestPartListCtrl>(page, "m_QuestPartListCtrl");
			Assert.True(parts.gameObject.activeSelf);
			QuestPartCtrl[] rows = Rows<QuestPartCtrl>(parts);
			Assert.Equal(new[] { 1, 2 }, rows.Select(row => row.PartNo).OrderBy(n => n));

			// Tapping part 2's row hides the part list and fills the chapter list with that part's
			// single chapter, m002. Its title "Dusk" comes from the chapter master, and it is
			// flagged new as the seed's "new" flag says.
			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(rows.Single(row => row.PartNo == 2), "m_ButtonCtrl"));
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());
			Assert.False(parts.gameObject.activeSelf);
			QuestChapterCtrl chapter = Assert.Single(Rows<QuestChapterCtrl>(QuestWorld.Get<QuestChapterListCtrl>(page, "m_QuestChapterListCtrl")));
			Assert.Equal("m002", QuestWorld.Get<QuestListVO>(chapter, "m_QuestListVO").chapter_id);
			Assert.Equal("Dusk", QuestWorld.Get<UnityEngine.UI.Text>(chapter, "m_ChapterTitleText").text);
			Assert.True(QuestWorld.Get<UnityEngine.GameObject>(chapter, "m_NewFlag").activeSelf);

			// The special category lists the special ("S") events' chapters.
			QuestButtonCtrl special = QuestWorld.Get<QuestButtonCtrl>(QuestWorld.Get<QuestCategoryButtonListCtrl>(page, "m_QuestCategoryButtonListCtrl"), "m_SpecialCategoryButton");
			// The special button's list holds s001, the chapter of the "S" event ev02, and none of
			// E1's chapters.
			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(special, "m_Button"));
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());
			chapter = Assert.Single(Rows<QuestChapterCtrl>(QuestWorld.Get<QuestChapterListCtrl>(page, "m_QuestChapterListCtrl")));
			Assert.Equal("s001", QuestWorld.Get<QuestListVO>(chapter, "m_QuestListVO").chapter_id);
		}
	}

	[Fact]
	public void TheDifficultyButtonSwitchesTheChaptersQuestsBetweenEasyAndHard()
	{
		using (QuestWorld world = new QuestWorld(Seed))
		{
			// Set before the page opens; the chapter then shows its difficulty 1 quest first, and
			// the switches below set this to 3 and back to 1.
			SVO.m_QuestDifficulty = 0;
			SQ_QuestPageCtrl page = OpenPage(world);
			// The chapter is picked by setting the list's selection and calling the page's click
			// callback, in place of tapping a chapter row.
			QuestWorld.Get<QuestChapterListCtrl>(page, "m_QuestChapterListCtrl").m_SelectQuestListVO = SVO.main_quests[0].quests[0];
			page.OnChapterClickCallback();
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());
			QuestVO easy = Assert.Single(Shown(page));
			Assert.Equal(1, easy.difficulty);
			Assert.Equal(QuestClearType.CLEARED, easy.m_QuestClearType);
			QuestListCtrl list = QuestWorld.Get<QuestListCtrl>(page, "m_QuestListCtrl");
			QuestLineCtrl row = Assert.Single(Rows<QuestLineCtrl>(list));
			// The difficulty 1 master row has no recommended_force, so the recommendation is
			// hidden.
			Assert.False(QuestWorld.Get<UnityEngine.GameObject>(row, "m_RecommendObject").activeSelf);

			QuestSwitchDifficultyButtonCtrl difficulty = QuestWorld.Get<QuestSwitchDifficultyButtonCtrl>(list, "m_SwitchDifficultyButtonCtrl");
			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(difficulty, "m_SwitchDifficultyButton"));
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());
			QuestVO hard = Assert.Single(Shown(page));
			Assert.Equal(3, hard.difficulty);
			// Cost 8 and the NEW clear type come from the seed's difficulty 3 entry.
			Assert.Equal(8, hard.cost);
			Assert.Equal(QuestClearType.NEW, hard.m_QuestClearType);
			Assert.Equal(3, SVO.m_QuestDifficulty);
			// The easy marker turns gray while hard is selected.
			Assert.Equal(UnityEngine.Color.gray, QuestWorld.Get<UnityEngine.UI.Image>(difficulty, "m_ImageDifficultyEasyPoint").color);
			// The same row, reused for the hard quest, shows its recommended force again.
			Assert.Same(row, Assert.Single(Rows<QuestLineCtrl>(list)));
			Assert.True(QuestWorld.Get<UnityEngine.GameObject>(row, "m_RecommendObject").activeSelf);
			Assert.Equal("300", QuestWorld.Get<UnityEngine.UI.Text>(row, "m_RecommendForce").text);

			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(difficulty, "m_SwitchDifficultyButton"));
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());
			// Switching back shows the very QuestVO shown first, not a rebuilt copy.
			Assert.Same(easy, Assert.Single(Shown(page)));
			Assert.Equal(1, SVO.m_QuestDifficulty);
		}
	}

	[Fact]
	public void AnEventOpensItsHelpTheFirstTimeThenListsItsQuestsAndItsPointRewards()
	{
		using (QuestWorld world = new QuestWorld(Seed))
		{
			SQ_QuestPageCtrl page = OpenPage(world);
			page.OnEventCategoryButtonCallback();
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());
			EventChapterListVO ev = SVO.event_chapters.Single(e => e.event_type == "E1");
			// chapter[0] is e000, which has no quests; opening it is what brings up the help the
			// first time.
			QuestWorld.Get<QuestChapterListCtrl>(page, "m_QuestChapterListCtrl").m_SelectQuestListVO = ev.chapter[0];
			page.OnChapterClickCallback();
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());

			// The help opened by itself, its two pages, and the event is now seen.
			QuestEventHelpCtrl help = QuestWorld.Get<QuestEventHelpCtrl>(page, "m_QuestEventHelpCtrl");
			Assert.True(help.IsOpen());
			// The seed's help_image_url holds two paths joined by a colon, which gives two help
			// pages.
			Assert.Equal(2, QuestWorld.Get<string[]>(help, "m_HelpImages").Length);
			// The event is recorded as viewed as soon as the help opens, before it is closed.
			Assert.Contains("ev01", QuestProxy.Load_ViewedEventIds());
			// 120 is total_event_point from the QuestEventRewardList reply, already on the event
			// by this point.
			Assert.Equal(120, ev.total_event_point);
			// Opened by itself, it can be closed from its last page only.
			ButtonCtrl close = QuestWorld.Get<ButtonCtrl>(help, "m_CloseButton");
			Assert.False(close.gameObject.activeSelf);
			// With two pages, one Next tap reaches the last, where the close button appears.
			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(help, "m_ButtonNext"));
			Assert.True(close.gameObject.activeSelf);
			QuestWorld.Tap(close);
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());
			Assert.False(help.gameObject.activeSelf);

			// The event's chapter lists its quests.
			QuestWorld.Get<QuestChapterListCtrl>(page, "m_QuestChapterListCtrl").m_SelectQuestListVO = ev.chapter.Single(c => c.chapter_id == "e001");
			page.OnChapterClickCallback();
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());
			Assert.Equal("Festival", Assert.Single(Shown(page)).m_battle_quest_mast_VO.quest_name);

			QuestEventFooterMenuCtrl footer = QuestWorld.Get<QuestEventFooterMenuCtrl>(page, "m_QuestEventFooterMenuCtrl");
			// The footer's reward list button opens the list of ev01's point rewards, one row per
			// entry.
			QuestWorld.Tap(QuestWorld.Get<ButtonCtrl>(footer, "m_RewardListButton"));
			Assert.True(QuestWorld.Until(() => Mode(page) == SQ_QuestPageCtrl.MODE.CLICK_LOOP), Mode(page).ToString());
			QuestEventRewardListCtrl rewards = QuestWorld.Get<QuestEventRewardListCtrl>(page, "m_QuestEventRewardListCtrl");
			Assert.True(rewards.IsOpen());
			QuestEventRewardCtrl[] rows = Rows<QuestEventRewardCtrl>(rewards);
			// Each row becomes its points and whether its received image shows; sorted, "100 True"
			// comes before "500 False", matching the seed's received flags.
			Assert.Equal(new[] { "100 True", "500 False" }, rows.Select(row => QuestWorld.Get<ScenarioEventPointRewardVO>(row, "m_RewardVO").event_point + " "
				+ QuestWorld.Get<UnityEngine.UI.Image>(row, "m_ReceivedRewardImage").gameObject.activeSelf).OrderBy(r => r));
		}
	}
}
