using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The shop and character screens' setting: the boot's residents, the server stand-in with a seed (a signed-in new player),
/// and an engine root whose Resources hold the masters the test writes.
/// </summary>
sealed class ShopCharacterKit : IDisposable
{
	public readonly GameServer.StandInServer Server;
	readonly string m_Root;
	readonly string m_Seed;

	public ShopCharacterKit(string seedJson)
	{
		EngineHost.Reset();
		m_Root = Path.Combine(Path.GetTempPath(), "shopchara-" + Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(m_Root, "Assets", "Resources", "master"));
		EngineHost.Root = m_Root;
		Master("text_mast_VOs", "[]");

		UnityAction<Scene, LoadSceneMode> open = (scene, mode) => ScenePlaceholders.Open(scene);
		SceneManager.sceneLoaded += open;
		SceneManager.LoadScene("SQ_Intro");
		try { Assert.True(EngineHost.RunUntil(() => SA.m_SQManager != null && SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.LOGO, 100)); }
		finally { SceneManager.sceneLoaded -= open; }

		m_Seed = Path.Combine(m_Root, "seed.json");
		File.WriteAllText(m_Seed, seedJson);
		Server = new GameServer.StandInServer(null, 0, m_Seed);
		Server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
		AuthProxy.CreateUUID_Call();
		Wait(AuthProxy.m_CreateUUID);
	}

	/// <summary>Writes a master table (its elements as JSON) where the master proxies load it from.</summary>
	public void Master(string name, string elementsJson)
	{
		File.WriteAllText(Path.Combine(m_Root, "Assets", "Resources", "master", name + ".json"), "{\"elements\":" + elementsJson + "}");
	}

	/// <summary>Runs frames until the call is answered; the answer must not be an error.</summary>
	public static void Wait(BaseProxy proxy)
	{
		Assert.True(EngineHost.RunUntil(() => proxy.m_callback_task_finish, 3000));
		Assert.NotEqual(BaseProxy.STATUS_ERROR, proxy.GetStatusCode());
	}

	/// <summary>A controller on a blank object, its serialized references given blank objects (as the player's scenes do).</summary>
	public static T Blank<T>() where T : MonoBehaviour
	{
		return (T)ScenePlaceholders.Open(SceneManager.CreateScene(typeof(T).Name));
	}

	public void Dispose()
	{
		Server.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		EngineHost.Reset();
		EngineHost.Root = null;
		try { Directory.Delete(m_Root, true); } catch (IOException) { }
	}
}
