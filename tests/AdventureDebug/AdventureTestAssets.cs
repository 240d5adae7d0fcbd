using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes the story scene's assets (the app's own Resources, the AdventureUI prefab, a scenario script and an empty
/// text table) under a fresh engine root, as the app's own Resources hold them.
/// </summary>
static class AdventureTestAssets
{
	/// <summary>Moves every line of a block right by n spaces.</summary>
	static string In(int n, string block)
	{
		string pad = new string(' ', n);
		return pad + block.TrimEnd('\n').Replace("\n", "\n" + pad) + "\n";
	}

	static string Line(string path, string name)
	{
		return name + "\n  +RectTransform\n  +UnityEngine.UI.Text\n  +TextAlphaSendCtrl\n    m_Text = @" + path + "/" + name + "\n";
	}

	static string Button(string name, string type)
	{
		return name + "\n  +RectTransform\n  +UnityEngine.UI.Image\n  +" + type + "\n";
	}

	static string Cross(string name)
	{
		return name + "\n  +RectTransform\n  +AdventureCrossImage\n" +
			"  Image0\n    +RectTransform\n    +UnityEngine.UI.Image\n" +
			"  Image1\n    +RectTransform\n    +UnityEngine.UI.Image\n";
	}

	static string Ui()
	{
		return
			"AdventureUI\n" +
			"  +RectTransform\n" +
			"  +AdventureUI\n" +
			"    m_MessWindowCtrl = @MessWindow\n" +
			"    m_MessWindowTouch = @Touch\n" +
			"    ctrlGoNext = @GoNext\n" +
			"    m_BtnCtrlEventSkip = @Skip\n" +
			"    m_BtnCtrlAutoMode = @Auto\n" +
			"    m_BtnCtrlBackLog = @Log\n" +
			"    m_BtnCtrlBackLogReturn = @BackLog/Return\n" +
			"    m_BtnCtrlErace_On = @EraseOn\n" +
			"    m_BtnCtrlErace_Off = @EraseOff\n" +
			"    m_BtnCtrlSettings = @Settings\n" +
			"    SettingsUICloseButton = @SettingsWindow/Close\n" +
			"    m_Fade2D = @Fade\n" +
			"    m_BgImage = @Bg\n" +
			"    m_obj_EmoteRenderImagePrefab01 = @Templates/Emote\n" +
			"    m_obj_EmoteRenderImagePrefab02 = @Templates/Emote\n" +
			"    m_AdvSelectCtrl = @Select\n" +
			"    m_AdvReqestProposalSelectCtrl = @RequestSelect\n" +
			"    _BackLogTop = @BackLog\n" +
			"    _BckLogScroolRect = @BackLog/Scroll\n" +
			"    m_BackLogNodePrefab = @Templates/LogNode\n" +
			"    m_SettingsWindow = @SettingsWindow\n" +
			In(2,
				"MessWindow\n  +RectTransform\n  +AdventureMessageWindowCtrl\n" +
				"    m_TalkNameBase = @MessWindow/NameBase\n    m_TalkName = @MessWindow/NameBase/Name\n" +
				"  NameBase\n    +RectTransform\n    Name\n      +RectTransform\n      +UnityEngine.UI.Text\n" +
				In(2, Line("MessWindow", "Line0") + Line("MessWindow", "Line1") + Line("MessWindow", "Line2") +
					"Ruby0\n  +UnityEngine.UI.Text\nRuby1\n  +UnityEngine.UI.Text\nRuby2\n  +UnityEngine.UI.Text\n") +
				Button("Touch", "ButtonCtrl") +
				"GoNext\n  +Animator\n  +GoNextCtrl\n    m_Animator = @GoNext\n" +
				Button("Skip", "AdventureButtonCtrl") + Button("Auto", "AdventureButtonCtrl") + Button("Log", "AdventureButtonCtrl") +
				Button("EraseOn", "AdventureButtonCtrl") + Button("EraseOff", "AdventureButtonCtrl") + Button("Settings", "AdventureButtonCtrl") +
				"Fade\n  +RectTransform\n  +UnityEngine.UI.Image\n  +ImageFadeCtrl\n" +
				Cross("Bg") +
				"CharLayer0\n  +RectTransform\n  +AdventureCharLayerCtrl\n    m_CrossImage = @CharLayer0/Cross\n" + In(2, Cross("Cross")) +
				"EmoteBase0\n  +RectTransform\nEmoteBase1\n  +RectTransform\n" +
				"EffectBase0\n  +RectTransform\nEffectBase1\n  +RectTransform\n" +
				"Select\n  +RectTransform\n  +AdventureSelectCtrl\n    m_objSelectBase = @Select/Base\n    m_obj_SelectCaseNode = @Templates/SelectNode\n" +
				"  Base\n    +RectTransform\n" +
				"RequestSelect\n  +RectTransform\n  +AdventureSelectRequestCtrl\n    m_objSelectBase = @RequestSelect/Base\n" +
				"    m_obj_SelectCaseNode = @Templates/SelectNode\n    m_RequestNameObject = @RequestSelect/Name\n" +
				"    m_RequestTypeNameText = @RequestSelect/Name/Type\n    m_RequestQuestNameText = @RequestSelect/Name/Quest\n" +
				"  Base\n    +RectTransform\n  Name\n    +RectTransform\n    Type\n      +UnityEngine.UI.Text\n    Quest\n      +UnityEngine.UI.Text\n" +
				"BackLog\n  +RectTransform\n" + In(2, Button("Return", "AdventureButtonCtrl")) +
				"  Scroll\n    +RectTransform\n    +ScrollRect\n      content = @BackLog/Scroll/Content\n    Content\n      +RectTransform\n" +
				"SettingsWindow\n  +RectTransform\n" + In(2, Button("Close", "ButtonCtrl")) +
				"Templates [inactive]\n" +
				"  Emote\n    +RectTransform\n    +Animator\n      runtimeAnimatorController = @Animators/Window\n    +EmoteRenderImageCtrl\n      m_EmoteCtrl = @Templates/Emote/Ctrl\n" +
				"      m_ImageRectTransform = @Templates/Emote/Image\n" +
				"    Image\n      +RectTransform\n      +UnityEngine.UI.RawImage\n" +
				"    Ctrl\n      +EmoteCtrl\n        m_EmotePlayer = @Templates/Emote/Ctrl/Player\n      Player\n        +EmotePlayer\n        +MeshRenderer\n" +
				"  SelectNode\n    +RectTransform\n    +UnityEngine.UI.Image\n    +AdventureSelectNode\n" +
				"      _txtName = @Templates/SelectNode/Label\n      m_RectTransform = @Templates/SelectNode\n      m_Image = @Templates/SelectNode\n" +
				"    Label\n      +UnityEngine.UI.Text\n" +
				"  LogNode\n    +RectTransform\n    Name\n      +UnityEngine.UI.Text\n    Text\n      +UnityEngine.UI.Text\n");
	}

	static string RepoRoot([CallerFilePath] string source = "")
	{
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", ".."));
	}

	/// <summary>Makes the root and its Resources; returns the root.</summary>
	public static string Write(string scenarioId, string script)
	{
		string root = Path.Combine(Path.GetTempPath(), "adv-" + Path.GetRandomFileName());
		string res = Path.Combine(root, "Assets", "Resources");
		string appRes = Path.Combine(RepoRoot(), "Assets", "Resources");
		foreach (string file in Directory.GetFiles(appRes, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(res, Path.GetRelativePath(appRes, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		WriteStory(root, scenarioId, script);
		EngineHost.Root = root;
		return root;
	}

	/// <summary>Writes the story scene's UI prefab, a scenario script and an empty text table under an engine root's Resources.</summary>
	public static void WriteStory(string root, string scenarioId, string script)
	{
		string res = Path.Combine(root, "Assets", "Resources");
		Directory.CreateDirectory(Path.Combine(res, "adventure"));
		Directory.CreateDirectory(Path.Combine(res, "adventure_script"));
		Directory.CreateDirectory(Path.Combine(res, "master"));
		File.WriteAllText(Path.Combine(res, "adventure", "AdventureUI.prefab"), Ui());
		File.WriteAllText(Path.Combine(res, "adventure_script", scenarioId + ".txt"), script);
		File.WriteAllText(Path.Combine(res, "master", "text_mast_VOs.json"), "{\"elements\":[]}");
	}

	/// <summary>
	/// Fills the UI template's arrays of references (the prefab text sets single references only), as the prefab asset holds them.
	/// </summary>
	public static void FillArrays()
	{
		GameObject template = Resources.Load<GameObject>("adventure/AdventureUI");
		Transform t = template.transform;
		AdventureUI ui = template.GetComponent<AdventureUI>();
		ui.m_CharLayers = new[] { t.Find("CharLayer0").GetComponent<AdventureCharLayerCtrl>() };
		ui.m_CharEmoteBases = new[] { t.Find("EmoteBase0").gameObject, t.Find("EmoteBase1").gameObject };
		ui.m_CharEffectBases = new[] { t.Find("EffectBase0").gameObject, t.Find("EffectBase1").gameObject };
		ui.m_CharEffects = new GameObject[0];
		ui.m_ScreenEffects = new GameObject[0];
		ui.m_EraseObjects = new[] { t.Find("Skip").gameObject, t.Find("Auto").gameObject, t.Find("Log").gameObject };
		ui.m_MessageSpeedButtons = new ButtonCtrl[0];
		foreach (Transform cross in new[] { t.Find("Bg"), t.Find("CharLayer0/Cross") })
		{
			cross.GetComponent<AdventureCrossImage>().m_Images = new[] { cross.Find("Image0").GetComponent<Image>(), cross.Find("Image1").GetComponent<Image>() };
		}
		AdventureMessageWindowCtrl mess = ui.m_MessWindowCtrl;
		Transform m = mess.transform;
		mess.m_Messages = new[] { m.Find("Line0").GetComponent<TextAlphaSendCtrl>(), m.Find("Line1").GetComponent<TextAlphaSendCtrl>(), m.Find("Line2").GetComponent<TextAlphaSendCtrl>() };
		mess.m_Rubys = new[] { m.Find("Ruby0").GetComponent<Text>(), m.Find("Ruby1").GetComponent<Text>(), m.Find("Ruby2").GetComponent<Text>() };
		mess.m_BigMessages = new TextAlphaSendCtrl[0];
		mess.m_BigRubys = new Text[0];
		mess.m_SmallMessages = new TextAlphaSendCtrl[0];
	}
}
