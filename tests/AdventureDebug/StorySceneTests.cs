using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

public class ScriptParserTests
{
	const string Script =
		"; a comment line\n" +
		"[MES name=\"Aoi\" text=\"hello<br><color:#FF0000>red</color>x<switch>y\" layer=1]\n" +
		"[NOT_A_COMMAND a=1]\n" +
		"[SELECT]\n" +
		"[SELECTCASE label=\"yes\" text=\"Yes\"]\n" +
		"[SELECTCASE label=\"no\" text=\"No\"]\n" +
		"[/SELECT]\n" +
		"*yes\n" +
		"[SYS_WAIT time=3]\n" +
		"*no\n" +
		"[FADE_IN color=\"FF8000\" time=150]\n" +
		"[MES text=\"bye\"]\n";

	[Fact]
	public void ScenarioScriptIsParsedIntoChainedCommandsAndLabels()
	{
		EngineHost.Reset();

		clsParsedScript parsed = ScriptParser.ParseScript(Script);

		// The unknown command is dropped; the rest are chained in order.
		Assert.Equal(new[] { "MES", "SELECT" }, parsed.ScriptCommandActions.Select(a => a._sActionName));
		Assert.Same(parsed.ScriptCommandActions[1], parsed.ScriptCommandActions[0]._cNextAction);
		Assert.Null(parsed.ScriptCommandActions[1]._cNextAction);

		var mes = (ScriptCommandMessageAction)parsed.ScriptCommandActions[0];
		Assert.Equal("Aoi", mes._sArg_TalkName);
		Assert.Equal(ScriptCommandConst.Talker.chara, mes._eArg_Talker);
		Assert.Equal(2, mes._TextLineList.Count);
		Assert.Equal(new[] { "red", "x", "y" }, mes._TextLineList[1]._BaseList.Select(s => s.Text));
		Assert.Equal(3, mes._TextLineList[1]._BaseList[0].TextColor.m_EndIndex);
		Assert.Equal(9, mes._animSwitchInfo[0].offset);

		// Choice labels are upper-cased like the label lines they jump to.
		var select = (ScriptCommandSELECTAction)parsed.ScriptCommandActions[1];
		Assert.Equal(new[] { "YES", "NO" }, select._lSelect.Select(s => s._sSelectLabel));
		Assert.Equal(new[] { "SYS_WAIT" }, parsed.LabelActions["YES"].Select(a => a._sActionName));
		Assert.Equal(new[] { "FADE_IN", "MES" }, parsed.LabelActions["NO"].Select(a => a._sActionName));
		var fade = (ScriptCommandFadeAction)parsed.LabelActions["NO"][0];
		Assert.Equal("FF8000", fade._sArg_Color);
		Assert.Equal(150, fade._iArg_Time);
	}

	[Fact]
	public void AnIfWithOnlyAnElseAndALabelWithNoBodyAreParsed()
	{
		EngineHost.Reset();

		clsParsedScript parsed = ScriptParser.ParseScript(
			"[IF val_L={flag}{A1} compare=EQ val_R={1}]\n[ELSE]\n[MES text=\"no\"]\n[/ELSE]\n[/IF]\n[MES text=\"after\"]\n" +
			"*empty\n*next\n[MES text=\"x\"]\n");

		Assert.Equal(new[] { "IF", "MES" }, parsed.ScriptCommandActions.Select(a => a._sActionName));
		Assert.Equal(new[] { "MES" }, ((ScriptCommandBranchAction)parsed.ScriptCommandActions[0])._lLabelFalse.Select(a => a._sActionName));
		Assert.Empty(parsed.LabelActions["EMPTY"]);
		Assert.Equal(new[] { "MES" }, parsed.LabelActions["NEXT"].Select(a => a._sActionName));
	}
}

/// <summary>
/// Boots, opens a plain screen, then opens the story scene over it with a scenario, as the screens that play a story do.
/// </summary>
sealed class StoryScene : System.IDisposable
{
	readonly string root;
	readonly UnityAction<Scene, LoadSceneMode> open = (scene, mode) => ScenePlaceholders.Open(scene);
	public AdventureUI Ui;
	public AdventureMessageWindowCtrl Window;

	public StoryScene(string scenario, System.Action<string> addAssets = null)
	{
		EngineHost.Reset();
		root = AdventureTestAssets.Write("m0001", scenario);
		addAssets?.Invoke(System.IO.Path.Combine(root, "Assets", "Resources"));
		SceneManager.sceneLoaded += open;
		SceneManager.LoadScene("SQ_Intro");
		Assert.True(EngineHost.RunUntil(() => SA.m_SQManager != null && SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.LOGO, 100));
		SA.m_SQManager.LoadAsync(SQManager.SQ.EMPTY);
		Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "Empty", 100));
		text_mast_Proxy.mfLoadAsync();

		SVO._AdventureScriptParsed = null;
		SVO._AdventureIsReady = true;
		SVO._AdventureScenarioID = "m0001";
		SVO._AdventureCallCsRead = false;
		SVO._AdventureSelectorReturnValue = 0;
		SA.m_SQManager.LoadAsyncAdditive(SQManager.SQ.ADVENTURE, () => SQ_AdventureCtrl.Instance.Run(false));
		Assert.True(EngineHost.RunUntil(() => SQ_AdventureCtrl.Instance != null && SQ_AdventureCtrl.Instance.m_Mode == SQ_AdventureCtrl.MODE.SCRIPT_LOOP, 600));
		Ui = Object.FindObjectOfType<AdventureUI>();
		Window = Ui.mfGetMessWindowCtrlP();
	}

	public string Line(int i)
	{
		return Window.m_Messages[i].GetComponent<UnityEngine.UI.Text>().text;
	}

	/// <summary>Runs frames until the message is written out.</summary>
	public void WaitWritten()
	{
		Assert.True(EngineHost.RunUntil(() => Window.m_Messages[0].AnimationState == TextAlphaSendCtrl.STATE_END_LOOP, 600));
		EngineHost.RunFrames(1);
	}

	public AdventureSelectNode[] Choices()
	{
		return Ui.m_AdvSelectCtrl.GetComponentsInChildren<AdventureSelectNode>(true);
	}

	/// <summary>The scene has ended, been unloaded, and the screen below is the active one again.</summary>
	public void AssertClosed()
	{
		Assert.True(EngineHost.RunUntil(() => SQ_AdventureCtrl.Instance == null, 600));
		Assert.False(SceneManager.GetSceneByName("SQ_Adventure").isLoaded);
		Assert.Equal("Empty", SceneManager.GetActiveScene().name);
	}

	public void Dispose()
	{
		SceneManager.sceneLoaded -= open;
		EngineHost.Reset();
		EngineHost.Root = null;
		System.IO.Directory.Delete(root, true);
	}
}

public class StorySceneRunTests
{
	const string Scenario =
		"[MES name=\"Aoi\" text=\"first\"]\n" +
		"[MES text=\"second\"]\n" +
		"[SELECT]\n" +
		"[SELECTCASE label=\"a\" text=\"A\"]\n" +
		"[SELECTCASE label=\"b\" text=\"B\"]\n" +
		"[/SELECT]\n" +
		"[MES text=\"after\"]\n" +
		"*a\n" +
		"[SET_RETURN_VALUE value=1]\n" +
		"*b\n" +
		"[SET_RETURN_VALUE value=2]\n";

	[Fact]
	public void AChoiceBranchEndingInAnIfGoesOnAfterTheChoice()
	{
		using var story = new StoryScene(
			"[MES text=\"first\"]\n" +
			"[SELECT]\n[SELECTCASE label=\"a\" text=\"A\"]\n[/SELECT]\n" +
			"[MES text=\"after\"]\n" +
			"*a\n[IF val_L={1} compare=eq val_R={1}]\n[THEN]\n[MES text=\"in\"]\n[/THEN]\n[/IF]\n");

		// The IF's arm ends the branch; the next tap goes on after the choice.
		story.WaitWritten();
		QuestWorld.Tap(story.Ui.m_MessWindowTouch);
		story.Choices()[0].OnPointerClick(null);
		story.WaitWritten();
		Assert.Equal("in", story.Line(0));
		QuestWorld.Tap(story.Ui.m_MessWindowTouch);
		Assert.Equal("after", story.Line(0));
	}

	[Fact]
	public void ScenePagesOnTapBranchesOnTheChoiceAndUnloadsAtTheEnd()
	{
		using var story = new StoryScene(Scenario);
		AdventureUI ui = story.Ui;

		// The first message is written out, then a tap pages to the second.
		story.WaitWritten();
		Assert.Equal("Aoi", story.Window.m_TalkName.text);
		Assert.Equal("first", story.Line(0));
		QuestWorld.Tap(ui.m_MessWindowTouch);
		Assert.Equal("second", story.Line(0));
		Assert.False(story.Window.m_TalkNameBase.activeSelf);

		// A tap while the text is still being written shows it whole; the next tap brings the choice.
		QuestWorld.Tap(ui.m_MessWindowTouch);
		EngineHost.RunFrames(2);
		QuestWorld.Tap(ui.m_MessWindowTouch);
		AdventureSelectNode[] nodes = story.Choices();
		Assert.Equal(new[] { "A", "B" }, System.Array.ConvertAll(nodes, n => n._txtName.text));

		// Taps on the message window do nothing while the choice is up, nor do the frames; choosing B runs label B, then the
		// script goes on.
		QuestWorld.Tap(ui.m_MessWindowTouch);
		EngineHost.RunFrames(2);
		Assert.Equal("second", story.Line(0));
		nodes[1].OnPointerClick(null);
		Assert.Equal("after", story.Line(0));

		// The last tap ends the script; the scene reports the choice's value and is unloaded.
		story.WaitWritten();
		QuestWorld.Tap(ui.m_MessWindowTouch);
		story.AssertClosed();
		Assert.Equal(2, SVO._AdventureSelectorReturnValue);
	}

	[Fact]
	public void ARequestChoiceShownAgainHoldsOnlyItsOwnChoices()
	{
		using var story = new StoryScene(
			"[MES text=\"first\"]\n" +
			"[SELECT type=\"request\"]\n[SELECTCASE label=\"a\" text=\"A\"]\n[SELECTCASE label=\"b\" text=\"B\"]\n[/SELECT]\n" +
			"[MES text=\"again\"]\n" +
			"[SELECT type=\"request\"]\n[SELECTCASE label=\"b\" text=\"C\"]\n[/SELECT]\n" +
			"*a\n[SET_RETURN_VALUE value=1]\n*b\n[SET_RETURN_VALUE value=2]\n");
		AdventureSelectRequestCtrl select = story.Ui.m_AdvReqestProposalSelectCtrl;

		// The first request's choices are gone once one is chosen; the second shows its own alone.
		story.WaitWritten();
		QuestWorld.Tap(story.Ui.m_MessWindowTouch);
		select.GetComponentsInChildren<AdventureSelectNode>(true)[0].OnPointerClick(null);
		story.WaitWritten();
		Assert.Equal("again", story.Line(0));
		QuestWorld.Tap(story.Ui.m_MessWindowTouch);
		AdventureSelectNode[] nodes = select.GetComponentsInChildren<AdventureSelectNode>(true);
		Assert.Equal(new[] { "C" }, System.Array.ConvertAll(nodes, n => n._txtName.text));
	}

	[Fact]
	public void AutoPagesWithoutTapsAndSkipStopsAtTheChoiceThenRunsToTheEnd()
	{
		using var story = new StoryScene(Scenario);
		AdventureUI ui = story.Ui;

		// Auto: the next message comes after the auto wait, with no tap.
		story.WaitWritten();
		QuestWorld.Tap(ui.m_BtnCtrlAutoMode);
		Assert.True(EngineHost.RunUntil(() => story.Line(0) == "second", 600));
		QuestWorld.Tap(ui.m_BtnCtrlAutoMode);

		// Skip: runs on to the choice and stops there; after the choice it runs to the end.
		QuestWorld.Tap(ui.m_BtnCtrlEventSkip);
		AdventureSelectNode[] nodes = story.Choices();
		Assert.Equal(2, nodes.Length);
		nodes[0].OnPointerClick(null);
		QuestWorld.Tap(ui.m_BtnCtrlEventSkip);
		story.AssertClosed();
		Assert.Equal(1, SVO._AdventureSelectorReturnValue);
	}

	[Fact]
	public void SkipOnABranchsLastMessageStopsAtTheChoiceAfterIt()
	{
		using var story = new StoryScene(
			"[MES text=\"first\"]\n" +
			"[SELECT]\n[SELECTCASE label=\"a\" text=\"A\"]\n[/SELECT]\n" +
			"[SELECT]\n[SELECTCASE label=\"b\" text=\"B\"]\n[/SELECT]\n" +
			"*a\n[MES text=\"in\"]\n" +
			"*b\n[SET_RETURN_VALUE value=2]\n");

		// The branch's last message is up; skip runs on to the next choice, not to the end.
		story.WaitWritten();
		QuestWorld.Tap(story.Ui.m_MessWindowTouch);
		story.Choices()[0].OnPointerClick(null);
		story.WaitWritten();
		Assert.Equal("in", story.Line(0));
		QuestWorld.Tap(story.Ui.m_BtnCtrlEventSkip);
		Assert.Equal(new[] { "B" }, System.Array.ConvertAll(story.Choices(), n => n._txtName.text));
	}

	[Fact]
	public void ABlockOfAHundredCommandsWithoutAWaitGoesOnToTheNextMessage()
	{
		string block = string.Concat(Enumerable.Repeat("[SET_RETURN_VALUE value=1]\n", 100));
		using var story = new StoryScene("[MES text=\"first\"]\n" + block + "[MES text=\"second\"]\n");

		// The tap's run stops at the limit; the next tap goes on from the message after the block.
		story.WaitWritten();
		QuestWorld.Tap(story.Ui.m_MessWindowTouch);
		QuestWorld.Tap(story.Ui.m_MessWindowTouch);
		Assert.Equal("second", story.Line(0));
	}

	[Fact]
	public void AMessageOfMoreThan64CharactersIsWrittenOutAndATapShowsItWhole()
	{
		string text = new string('a', 130);
		using var story = new StoryScene("[MES text=\"" + text + "\"]\n[MES text=\"" + text + "\"]\n");

		// Written out to its end with no tap.
		story.WaitWritten();
		Assert.Equal(129, story.Window.m_Messages[0].VisibleCharCnt);

		// A tap while the next one is being written shows it whole at once.
		QuestWorld.Tap(story.Ui.m_MessWindowTouch);
		EngineHost.RunFrames(2);
		QuestWorld.Tap(story.Ui.m_MessWindowTouch);
		Assert.True(EngineHost.RunUntil(() => story.Window.m_Messages[0].AnimationState == TextAlphaSendCtrl.STATE_END_LOOP, 10));
	}

	[Fact]
	public void AChoiceWhoseBranchShowsAnotherChoiceWaitsForIt()
	{
		using var story = new StoryScene(
			"[MES text=\"first\"]\n" +
			"[SELECT]\n[SELECTCASE label=\"a\" text=\"A\"]\n[/SELECT]\n" +
			"*a\n[SELECT]\n[SELECTCASE label=\"c\" text=\"C\"]\n[SELECTCASE label=\"c\" text=\"D\"]\n[/SELECT]\n" +
			"[MES text=\"inner\"]\n" +
			"*c\n[SET_RETURN_VALUE value=1]\n");

		// The branch's choice is up: neither the frames nor a tap go past it.
		story.WaitWritten();
		QuestWorld.Tap(story.Ui.m_MessWindowTouch);
		story.Choices()[0].OnPointerClick(null);
		EngineHost.RunFrames(2);
		QuestWorld.Tap(story.Ui.m_MessWindowTouch);
		Assert.Equal("first", story.Line(0));
		AdventureSelectNode[] nodes = story.Choices();
		Assert.Equal(new[] { "C", "D" }, System.Array.ConvertAll(nodes, n => n._txtName.text));
		nodes[1].OnPointerClick(null);
		Assert.Equal("inner", story.Line(0));
	}
}
