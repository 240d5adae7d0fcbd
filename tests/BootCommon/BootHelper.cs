using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Starts the program as the player does (SQ_Intro with its blank scene), under a fresh engine root that holds a copy of
/// the app's own Resources.
/// </summary>
static class BootHelper
{
	static readonly UnityAction<Scene, LoadSceneMode> s_Open = (scene, mode) =>
	{
		MonoBehaviour ctrl = ScenePlaceholders.Open(scene);
		if (ctrl != null && OnScreen != null) OnScreen(ctrl);
	};

	/// <summary>Runs on a screen's controller as soon as its scene has it (before its Start); cleared by Stop.</summary>
	public static Action<MonoBehaviour> OnScreen;

	/// <summary>Writes master tables (name, JSON) where the app's masters are read from.</summary>
	public static void Masters(params (string name, string json)[] tables)
	{
		string dir = Path.Combine(EngineHost.Root, "Assets", "Resources", "master");
		Directory.CreateDirectory(dir);
		foreach (var t in tables) File.WriteAllText(Path.Combine(dir, t.name + ".json"), t.json);
	}

	static string RepoRoot([CallerFilePath] string source = "")
	{
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", ".."));
	}

	/// <summary>Boots to the logo screen. keepPlayer: later screens get their controllers too (else they load empty).</summary>
	public static void Boot(bool keepPlayer)
	{
		EngineHost.Reset();
		Hook();
		lock (Log) Log.Clear();
		string root = Path.Combine(Path.GetTempPath(), "bootcommon-" + Guid.NewGuid().ToString("N"));
		string res = Path.Combine(RepoRoot(), "Assets", "Resources");
		foreach (string file in Directory.GetFiles(res, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(root, "Assets", "Resources", Path.GetRelativePath(res, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		EngineHost.Root = root;

		SceneManager.sceneLoaded -= s_Open;
		SceneManager.sceneLoaded += s_Open;
		SceneManager.LoadScene("SQ_Intro");
		Assert.True(EngineHost.RunUntil(() => SA.m_SQManager != null && SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.LOGO
			&& UnityEngine.Object.FindObjectOfType<SQ_LogoCtrl>() != null, 100));
		if (!keepPlayer) Stop();
	}

	public static readonly System.Collections.Generic.List<string> Log = new System.Collections.Generic.List<string>();
	static bool s_Hooked;
	static void Hook()
	{
		if (s_Hooked) return;
		s_Hooked = true;
		Action<string, string, LogType> h = (m, st, t) => { lock (Log) Log.Add(t + ": " + m); };
		typeof(Debug).GetEvent("Logged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetAddMethod(true).Invoke(null, new object[] { h });
	}

	/// <summary>Writes and loads the masters a screen with the navigation character (c001) reads, empty but for it, and the
	/// given ones (name, JSON), which the caller loads.</summary>
	public static void CharaMasters(params (string name, string json)[] more)
	{
		const string none = "{\"elements\":[]}";
		Masters(("text_mast_VOs", none), ("game_const_mast_VOs", "{\"elements\":[{\"id\":\"NAVI_CHARA_ID\",\"param\":\"c001\"}]}"),
			("chara_mast_VOs", "{\"elements\":[{\"chara_id\":\"c001\",\"accessory_default_id\":\"a001\"}]}"), ("item_mast_VOs", none),
			("accessory_mast_VOs", "{\"elements\":[{\"accessory_id\":\"a001\"}]}"),
			("chara_image_position_mast_VOs", none), ("chara_touch_rect_mast_VOs", none), ("chara_zoom_rect_mast_VOs", none),
			("chara_voice_mast_VOs", none), ("chara_anime_mast_VOs", none), ("chara_special_skill_level_mast_VOs", "{\"elements\":[{\"chara_id\":\"c001\"}]}"),
			("chara_leader_skill_level_mast_VOs", none), ("chara_attack_rate_mast_VOs", none));
		Masters(more);
		text_mast_Proxy.mfLoadAsync(); game_const_mast_Proxy.mfLoadAsync(); chara_mast_Proxy.mfLoadAsync();
		item_mast_Proxy.mfLoadAsync(); accessory_mast_Proxy.mfLoadAsync(); chara_image_position_mast_Proxy.mfLoadAsync();
		chara_touch_rect_mast_Proxy.mfLoadAsync(); chara_zoom_rect_mast_Proxy.mfLoadAsync(); chara_voice_mast_Proxy.mfLoadAsync();
		chara_special_skill_level_mast_Proxy.mfLoadAsync(); chara_leader_skill_level_mast_Proxy.mfLoadAsync(); chara_attack_rate_mast_Proxy.mfLoadAsync();
		chara_anime_mast_Proxy.mfLoadAsync();
	}

	/// <summary>A screen's character as its scene holds it: drawn under the screen's canvas into a raw image, by a mesh,
	/// shown and hidden by a window animator.</summary>
	public static void EmoteScene(MonoBehaviour screen, EmoteRenderImageCtrl emote)
	{
		if (screen.GetComponent<Canvas>() == null) screen.gameObject.AddComponent<Canvas>();
		(emote.GetComponent<Animator>() ?? emote.gameObject.AddComponent<Animator>()).runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animators/Window");
		emote.transform.Find("m_ImageRectTransform").gameObject.AddComponent<UnityEngine.UI.RawImage>();
		emote.m_EmoteCtrl.transform.Find("m_EmotePlayer").gameObject.AddComponent<MeshRenderer>();
	}

	/// <summary>Blank objects of a type under parent (a list a scene fills), named type name + index.</summary>
	public static T[] Blanks<T>(Component parent, int count) where T : Component
	{
		var list = new T[count];
		for (int i = 0; i < count; i++)
		{
			var go = new GameObject(typeof(T).Name + i, typeof(RectTransform));
			go.transform.SetParent(parent.transform, false);
			list[i] = (T)ScenePlaceholders.Blank(go, typeof(T), 1);
		}
		return list;
	}

	/// <summary>Drops what a test that went past the title leaves in the game's statics (the player's data, the master
	/// tables loaded), so a later test starts as a fresh process would.</summary>
	public static void Forget()
	{
		SVO.SetDefault();
		foreach (Type t in typeof(SQManager).Assembly.GetTypes())
		{
			System.Reflection.FieldInfo table = t.Name.EndsWith("_Proxy", StringComparison.OrdinalIgnoreCase)
				? t.GetField("singletonInstance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic) : null;
			if (table != null && !table.IsInitOnly) table.SetValue(null, null);
		}
	}

	public static void Stop()
	{
		OnScreen = null;
		SceneManager.sceneLoaded -= s_Open;
	}

	/// <summary>Lets the server calls still on their way finish (the API proxies are static and drop a call while one is
	/// pending), so the next test starts clean.</summary>
	public static void Settle()
	{
		Stop();
		RunUntilReal(() => UnityEngine.Object.FindObjectsOfType<APIProxy>().Length == 0, 3000);
	}

	/// <summary>The blank object the player gave owner's serialized field.</summary>
	public static T Placeholder<T>(Component owner, string field) where T : Component
	{
		return owner.transform.Find(field).GetComponent<T>();
	}

	/// <summary>RunUntil for flows that wait on the server: each frame also lets a millisecond of real time pass.</summary>
	public static bool RunUntilReal(Func<bool> condition, int maxFrames)
	{
		return EngineHost.RunUntil(() => { System.Threading.Thread.Sleep(1); return condition(); }, maxFrames);
	}

	/// <summary>Boots and waits until the title has signed in (through the server stand-in) and waits for a tap.</summary>
	public static SQ_GameStartCtrl SignIn()
	{
		// The title polls this static proxy before its sign-in call is made: a fresh one, as in a fresh process.
		AuthProxy.m_CreateUUID = new BaseProxy();
		Boot(true);
		SQ_GameStartCtrl title = null;
		bool signedIn = RunUntilReal(() => (title = UnityEngine.Object.FindObjectOfType<SQ_GameStartCtrl>()) != null
			&& title.m_Mode == SQ_GameStartCtrl.MODE.CLICK_LOOP, 3000);
		Assert.True(signedIn, (title == null ? "no title" : title.m_Mode.ToString()) + "\n" + string.Join("\n", Log));
		return title;
	}

	public static void Reach(string scene)
	{
		Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == scene, 600));
	}
}
