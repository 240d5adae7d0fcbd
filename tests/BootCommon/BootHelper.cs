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
	static readonly UnityAction<Scene, LoadSceneMode> s_Open = (scene, mode) => ScenePlaceholders.Open(scene);

	static string RepoRoot([CallerFilePath] string source = "")
	{
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", ".."));
	}

	/// <summary>Boots to the logo screen. keepPlayer: later screens get their controllers too (else they load empty).</summary>
	public static void Boot(bool keepPlayer)
	{
		EngineHost.Reset();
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

	public static void Stop()
	{
		SceneManager.sceneLoaded -= s_Open;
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

	public static void Reach(string scene)
	{
		Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == scene, 600));
	}
}
