using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The shop and character screens' setting: the boot's residents, the server stand-in with a seed (a signed-in new player),
/// and an engine root holding a copy of the app's own Resources and the masters the test writes.
/// </summary>
sealed class ShopCharacterKit : IDisposable
{
	public readonly GameServer.StandInServer Server;
	readonly string m_Root;
	readonly string m_Seed;

	/// <param name="resources">Files (path under Resources, text) the app's Resources get before the boot reads them.</param>
	public ShopCharacterKit(string seedJson, params (string path, string text)[] resources)
	{
		EngineHost.Reset();
		m_Root = Path.Combine(Path.GetTempPath(), "shopchara-" + Path.GetRandomFileName());
		string res = Path.Combine(RepoRoot(), "Assets", "Resources");
		foreach (string file in Directory.GetFiles(res, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(m_Root, "Assets", "Resources", Path.GetRelativePath(res, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		Directory.CreateDirectory(Path.Combine(m_Root, "Assets", "Resources", "master"));
		foreach (var resource in resources)
		{
			Resource(resource.path, resource.text);
		}
		EngineHost.Root = m_Root;
		Master("text_mast_VOs", "[]");
		Master("item_mast_VOs", "[]");

		UnityAction<Scene, LoadSceneMode> open = (scene, mode) => ScenePlaceholders.Open(scene);
		SceneManager.sceneLoaded += open;
		SceneManager.LoadScene("SQ_Intro");
		try { Assert.True(EngineHost.RunUntil(() => SA.m_SQManager != null && SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.LOGO, 100)); }
		finally { SceneManager.sceneLoaded -= open; }
		// Off the logo (which would go on to the title and its own calls) to an empty screen.
		SA.m_SQManager.LoadAsync(SQManager.SQ.EMPTY);
		Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "Empty", 100));
		SVO.user_data = new UserDataVO();
		// A call another test left unanswered would block these (a proxy drops a call while one is pending).
		foreach (Type t in typeof(BaseProxy).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.FieldType == typeof(BaseProxy) && !t.ContainsGenericParameters) ((BaseProxy)f.GetValue(null))?.Reset();

		m_Seed = Path.Combine(m_Root, "seed.json");
		File.WriteAllText(m_Seed, seedJson);
		Server = new GameServer.StandInServer(null, 0, m_Seed);
		Server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
		Environment.SetEnvironmentVariable("GAME_CDN_URL", null);
		MemberProxy.LoadServerDefine();
		SVO.session = string.Empty;
		// The file list a data load of another test started with would ask for an asset update.
		SVO.prevFileListName = string.Empty;
		SVO.IsDummyProxy = false;
		text_mast_Proxy.mfLoadAsync();
		item_mast_Proxy.mfLoadAsync();
		AuthProxy.CreateUUID_Call();
		Wait(AuthProxy.m_CreateUUID);
	}

	/// <summary>Writes a master table (its elements as JSON) where the master proxies load it from.</summary>
	public void Master(string name, string elementsJson)
	{
		File.WriteAllText(Path.Combine(m_Root, "Assets", "Resources", "master", name + ".json"), "{\"elements\":" + elementsJson + "}");
	}

	/// <summary>Writes a file under the engine root's Resources.</summary>
	public void Resource(string path, string text)
	{
		string file = Path.Combine(m_Root, "Assets", "Resources", path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, text);
	}

	/// <summary>
	/// Writes and loads the masters a character's record reads (CharaVO.GetClientMaster): the character's row, the rest empty.
	/// </summary>
	public void CharaMasters(string charaId, string charaGroupId, string charaName)
	{
		Master("chara_mast_VOs", "[{\"chara_id\":\"" + charaId + "\",\"chara_group_id\":\"" + charaGroupId + "\",\"chara_name\":\"" + charaName
			+ "\",\"accessory_default_id\":\"a_default\"}]");
		// The character's default skill and special skill.
		Master("accessory_mast_VOs", "[{\"accessory_id\":\"a_default\",\"attack_elements\":\"\"}]");
		Master("chara_special_skill_level_mast_VOs", "[{\"chara_id\":\"" + charaId + "\",\"attack_elements\":\"\"}]");
		foreach (string name in new[] { "chara_image_position_mast_VOs", "chara_leader_skill_level_mast_VOs",
			"chara_touch_rect_mast_VOs", "chara_voice_mast_VOs", "chara_zoom_rect_mast_VOs", "chara_attack_rate_mast_VOs" })
		{
			Master(name, "[]");
		}
		chara_mast_Proxy.mfLoadAsync();
		chara_image_position_mast_Proxy.mfLoadAsync();
		chara_leader_skill_level_mast_Proxy.mfLoadAsync();
		chara_special_skill_level_mast_Proxy.mfLoadAsync();
		chara_touch_rect_mast_Proxy.mfLoadAsync();
		chara_voice_mast_Proxy.mfLoadAsync();
		chara_zoom_rect_mast_Proxy.mfLoadAsync();
		accessory_mast_Proxy.mfLoadAsync();
		chara_attack_rate_mast_Proxy.mfLoadAsync();
	}

	/// <summary>Runs frames until the call is answered; the answer must not be an error.</summary>
	public static void Wait(BaseProxy proxy)
	{
		// Frames run while real time passes, for the server's answer to arrive.
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while (!EngineHost.RunUntil(() => proxy.m_callback_task_finish, 1) && clock.Elapsed.TotalSeconds < 20)
		{
			System.Threading.Thread.Sleep(2);
		}
		Assert.True(proxy.m_callback_task_finish);
		Assert.NotEqual(BaseProxy.STATUS_ERROR, proxy.GetStatusCode());
	}

	/// <summary>A controller on a blank object, its serialized references given blank objects (as the player's scenes do).</summary>
	public static T Blank<T>() where T : MonoBehaviour
	{
		return (T)ScenePlaceholders.Open(SceneManager.CreateScene(typeof(T).Name));
	}

	static string RepoRoot([CallerFilePath] string source = "")
	{
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", ".."));
	}

	public void Dispose()
	{
		Server.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		EngineHost.Reset();
		EngineHost.Root = null;
		SVO.SetDefault();
		try { Directory.Delete(m_Root, true); } catch (IOException) { }
	}
}
