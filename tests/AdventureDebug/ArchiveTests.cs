using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The archive (SQ_ArchiveCtrl): it fetches the cleared story quests from the server stand-in, opens its main list, and
/// from there the chapter list of the one main-story part, the chapter's quest list, and replays a quest's scenario in
/// the story scene, coming back to the quest list.
/// </summary>
public class ArchiveTests
{
	const string Seed = @"{ ""content"": { ""CleardScenarioQuestList"": {
		""main"": [ { ""part_no"": 1, ""chapter"": [ { ""chapter_id"": ""c00002"", ""quest_ids"": [ ""q00003"", ""q00001"" ] } ] } ],
		""event"": [] } } }";

	static void Tap(Component row)
	{
		QuestWorld.Get<ButtonCtrl>(row, "m_ButtonCtrl").OnPointerClick(null);
	}

	/// <summary>Opens the archive on the seeded server and runs it until its main list is open.</summary>
	static (SQ_ArchiveCtrl, ArchiveUI) Open(QuestWorld world)
	{
		// The content's archive UI: the main list's three buttons, the lists' rows with the parts their controllers fill.
		QuestWorld.Prefab("archive/ArchiveUI", System.IO.File.ReadAllText(System.IO.Path.Combine(AdventureTestAssets.RepoRoot(),
			"stubs", "GameServer", "content", "v1", "Archive", "Android", "archive", "archiveui", "ArchiveUI.prefab")));
		QuestWorld.Prefab("ui/CommonUI/CommonBGPrefab", "CommonBGPrefab\n  +RectTransform\n  +CommonBGCtrl\n");
		QuestWorld.Master("battle_chapter_mast_VOs", @"{ ""elements"": [ { ""chapter_id"": ""c00002"", ""chapter_no"": ""2"", ""chapter_name"": ""Dawn"" },
			{ ""chapter_id"": ""c00003"", ""chapter_no"": ""3"", ""chapter_name"": ""Dusk"" }, { ""chapter_id"": ""e50012"", ""chapter_no"": ""1"", ""chapter_name"": ""Festival"" } ] }");
		QuestWorld.Master("battle_quest_mast_VOs", @"{ ""elements"": [
			{ ""chapter_id"": ""c00002"", ""quest_id"": ""q00001"", ""quest_name"": ""First"", ""scenario_id"": [ ""s0001"", """", """", """", """", """", """" ] },
			{ ""chapter_id"": ""c00002"", ""quest_id"": ""q00003"", ""quest_name"": ""Third"", ""scenario_id"": [ """", """", """", """", """", """", """" ] },
			{ ""chapter_id"": ""e50012"", ""quest_id"": ""q00001"", ""quest_name"": ""Parade"", ""scenario_id"": [ ""s0002"", """", """", """", """", """", """" ] } ] }");
		QuestWorld.Master("event_control_mast_VOs", @"{ ""elements"": [ { ""event_id"": ""ev170501"", ""event_type"": ""E1"" } ] }");
		event_control_mast_Proxy.mfLoadAsync();
		battle_chapter_mast_Proxy.mfLoadAsync();
		battle_quest_mast_Proxy.mfLoadAsync();

		SQ_ArchiveCtrl archive = world.Load<SQ_ArchiveCtrl>(SQManager.SQ.ARCHIVE);
		Assert.True(QuestWorld.Until(() => Mode(archive) == SQ_ArchiveCtrl.MODE.DATA_LOAD_INIT));
		ArchiveUI ui = Object.FindObjectOfType<ArchiveUI>();

		// The main list slides in and waits for a tap.
		WaitForTap(archive);
		Assert.True(ui.m_ArchiveMainListCtrl.IsOpen());
		return (archive, ui);
	}

	static SQ_ArchiveCtrl.MODE Mode(SQ_ArchiveCtrl archive)
	{
		return QuestWorld.Get<SQ_ArchiveCtrl.MODE>(archive, "m_Mode");
	}

	static void WaitForTap(SQ_ArchiveCtrl archive)
	{
		Assert.True(QuestWorld.Until(() => Mode(archive) == SQ_ArchiveCtrl.MODE.CLICK_LOOP), Mode(archive).ToString());
	}

	[Fact]
	public void ArchiveListsTheClearedStoryAndReplaysAQuestsScenario()
	{
		using (QuestWorld world = new QuestWorld(Seed))
		{
			AdventureTestAssets.WriteStory(EngineHost.Root, "s0001", "[MES text=\"replayed\"]\n");
			var (archive, ui) = Open(world);
			Transform main = ui.m_ArchiveMainListCtrl.transform;

			// The main story has one part: its chapters open straight from the main list.
			Tap(main.Find("Story").GetComponent<ArchiveMainContentCtrl>());
			WaitForTap(archive);
			Assert.False(ui.m_ArchiveMainListCtrl.gameObject.activeSelf);
			ArchiveChapterContentCtrl[] chapters = Rows<ArchiveChapterContentCtrl>(ui.m_ArchiveChapterListCtrl);
			Assert.Equal("Dawn", QuestWorld.Get<UnityEngine.UI.Text>(chapters[0], "m_ChapterTitleText").text);
			Assert.False(chapters[1].gameObject.activeSelf);

			// The chapter's cleared quests, in quest order.
			Tap(chapters[0]);
			WaitForTap(archive);
			ArchiveQuestContentCtrl[] quests = Rows<ArchiveQuestContentCtrl>(ui.m_ArchiveQuestListCtrl);
			Assert.Equal(new[] { "First", "Third" }, quests.Take(2).Select(q => QuestWorld.Get<UnityEngine.UI.Text>(q, "m_QuestTitleText").text));

			// A quest with no scenario replays nothing; the first one's scenario plays in the story scene.
			Tap(quests[1]);
			WaitForTap(archive);
			Assert.Null(SQ_AdventureCtrl.Instance);
			Tap(quests[0]);
			Assert.True(QuestWorld.Until(() => SQ_AdventureCtrl.Instance != null && SQ_AdventureCtrl.Instance.m_Mode == SQ_AdventureCtrl.MODE.SCRIPT_LOOP));
			Assert.Equal("s0001", SVO._AdventureScenarioID);
			AdventureUI story = Object.FindObjectOfType<AdventureUI>();
			TextAlphaSendCtrl line = story.mfGetMessWindowCtrlP().m_Messages[0];
			Assert.True(QuestWorld.Until(() => line.AnimationState == TextAlphaSendCtrl.STATE_END_LOOP));
			Assert.Equal("replayed", line.GetComponent<UnityEngine.UI.Text>().text);
			EngineHost.RunFrames(1);
			story.m_MessWindowTouch.OnPointerClick(null);

			// The scene is unloaded and the quest list takes taps again.
			WaitForTap(archive);
			Assert.Null(SQ_AdventureCtrl.Instance);
			Assert.True(ui.m_ArchiveQuestListCtrl.gameObject.activeSelf);
		}
	}

	[Fact]
	public void BackFromTheChaptersOfASinglePartStoryReturnsToTheMainListThenLeavesForMyPage()
	{
		using (QuestWorld world = new QuestWorld(Seed))
		{
			var (archive, ui) = Open(world);
			System.Action back = () => QuestWorld.Get<System.Action>(SA.m_HeaderCtrl, "m_ReturnCallback")();
			Tap(ui.m_ArchiveMainListCtrl.transform.Find("Story").GetComponent<ArchiveMainContentCtrl>());
			WaitForTap(archive);
			Assert.True(ui.m_ArchiveChapterListCtrl.IsOpen());

			// With one part there is no part list to go back to: back closes the chapters and reopens the main list.
			back();
			WaitForTap(archive);
			Assert.False(ui.m_ArchiveChapterListCtrl.gameObject.activeSelf);
			Assert.False(ui.m_ArchivePartListCtrl.gameObject.activeSelf);
			Assert.True(ui.m_ArchiveMainListCtrl.IsOpen());

			// Back on the main list leaves the archive for my page.
			back();
			Assert.True(QuestWorld.Until(() => Mode(archive) == SQ_ArchiveCtrl.MODE.RETURN_MY_PAGE));
		}
	}

	[Fact]
	public void MainStoryWithNoClearedPartReopensTheMainList()
	{
		const string seed = @"{ ""content"": { ""CleardScenarioQuestList"": { ""main"": [], ""event"": [] } } }";
		using (QuestWorld world = new QuestWorld(seed))
		{
			var (archive, ui) = Open(world);
			Tap(ui.m_ArchiveMainListCtrl.transform.Find("Story").GetComponent<ArchiveMainContentCtrl>());
			WaitForTap(archive);
			Assert.True(ui.m_ArchiveMainListCtrl.IsOpen());
			Assert.False(ui.m_ArchiveChapterListCtrl.gameObject.activeSelf);
		}
	}

	[Fact]
	public void PartsAndEventsListTheirOwnChaptersAndBackReturnsListByList()
	{
		const string seed = @"{ ""content"": { ""CleardScenarioQuestList"": {
			""main"": [ { ""part_no"": 2, ""chapter"": [ { ""chapter_id"": ""c00003"", ""quest_ids"": [ ""q00004"" ] } ] },
				{ ""part_no"": 1, ""chapter"": [ { ""chapter_id"": ""c00002"", ""quest_ids"": [ ""q00001"" ] } ] } ],
			""event"": [ { ""event_id"": ""ev170501"", ""chapter"": [ { ""chapter_id"": ""e50012"", ""quest"": [ { ""quest_id"": ""q00001"", ""clear_flag"": true } ] } ] },
				{ ""event_id"": ""ev999999"", ""chapter"": [] } ] } } }";
		using (QuestWorld world = new QuestWorld(seed))
		{
			var (archive, ui) = Open(world);
			System.Action back = () => QuestWorld.Get<System.Action>(SA.m_HeaderCtrl, "m_ReturnCallback")();
			System.Func<Component, string> chapterTitle = list => QuestWorld.Get<UnityEngine.UI.Text>(Rows<ArchiveChapterContentCtrl>(list)[0], "m_ChapterTitleText").text;

			// Two parts: the part list opens, in part order; the second part's chapters follow.
			Tap(ui.m_ArchiveMainListCtrl.transform.Find("Story").GetComponent<ArchiveMainContentCtrl>());
			WaitForTap(archive);
			ArchivePartContentCtrl[] parts = Rows<ArchivePartContentCtrl>(ui.m_ArchivePartListCtrl);
			Assert.Equal(new[] { 0, 1 }, parts.Where(p => p.gameObject.activeSelf).Select(p => p.index));
			Tap(parts[1]);
			WaitForTap(archive);
			Assert.Equal("Dusk", chapterTitle(ui.m_ArchiveChapterListCtrl));

			// Back goes to the part list, then to the main list.
			back();
			WaitForTap(archive);
			Assert.True(ui.m_ArchivePartListCtrl.IsOpen());
			back();
			WaitForTap(archive);
			Assert.True(ui.m_ArchiveMainListCtrl.IsOpen());

			// Events: the one the event master knows is listed, with its chapters.
			Tap(ui.m_ArchiveMainListCtrl.transform.Find("Event").GetComponent<ArchiveMainContentCtrl>());
			WaitForTap(archive);
			ArchiveEventContentCtrl[] events = Rows<ArchiveEventContentCtrl>(ui.m_ArchiveEventListCtrl).Where(e => e.gameObject.activeSelf).ToArray();
			Assert.Single(events);
			Tap(events[0]);
			WaitForTap(archive);
			Assert.Equal("Festival", chapterTitle(ui.m_ArchiveChapterListCtrl));
			back();
			WaitForTap(archive);
			Assert.True(ui.m_ArchiveEventListCtrl.IsOpen());
		}
	}

	static T[] Rows<T>(Component list) where T : Component
	{
		return list.transform.Find("Scroll/Content").GetComponentsInChildren<T>(true).Where(r => r.name != "Item").ToArray();
	}
}
