using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

/// <summary>
/// The game server stand-in on loopback (GAME_SERVER_URL points the client at it) with a CDN folder the test fills, and
/// the resident objects the API and asset bundle layers talk to.
/// </summary>
sealed class DataServerHost : IDisposable
{
	public readonly GameServer.StandInServer Server;
	public readonly string Cdn;
	readonly string root;
	public const string FileList = "v1";

	public DataServerHost(string seedJson = null)
	{
		EngineHost.Reset();
		// What an earlier test left in the game's statics (the player's data, loaded master tables) goes.
		BootHelper.Forget();
		// A fresh engine root holding the app's own Resources (the APICallCtrl prefab, the iap list).
		root = Path.Combine(Path.GetTempPath(), "a2root-" + Path.GetRandomFileName());
		CopyDir(Path.Combine(RepoRoot(), "Assets", "Resources"), Path.Combine(root, "Assets", "Resources"));
		EngineHost.Root = root;
		Cdn = Path.Combine(Path.GetTempPath(), "a2cdn-" + Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(Cdn, FileList));
		string seed = null;
		if (seedJson != null)
		{
			seed = Path.Combine(Cdn, "seed.json");
			File.WriteAllText(seed, seedJson);
		}
		Server = new GameServer.StandInServer(Cdn, 0, seed);
		Server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
		Environment.SetEnvironmentVariable("GAME_CDN_URL", null);

		MemberProxy.LoadServerDefine();
		SVO.session = string.Empty;
		SVO.fileListName = FileList;
		SVO.prevFileListName = string.Empty;
		SVO.requiredAppVersion = string.Empty;

		var residents = new GameObject("Residents");
		residents.AddComponent<SQManager>();
		residents.AddComponent<APILoadingCtrl>();
		residents.AddComponent<ChangeViewLoadingCtrl>();
		residents.AddComponent<CommonDialogCtrl>();
		residents.AddComponent<APIErrorDialogCtrl>();
		residents.AddComponent<Adx2Manager>();
		residents.AddComponent<SoundManagerCtrl>();
		residents.AddComponent<HadoopLogManager>();
		residents.AddComponent<AssetBundleManager>();
		residents.AddComponent<ThreadManager>();
		SA.m_APIErrorDialogCtrl.IsRetried = false;
		SA.m_AssetBundleManager.mfAssetBundleDeleteAll();
		SA.m_AssetBundleManager.mfClearAssetBundleListJsonToLocal(AssetBundleConst.enUpdateType.NOW);
	}

	/// <summary>Puts a bundle (a zip of the given asset files) on the CDN as {dir}/{name}.bytes.</summary>
	public void PutBundle(string dir, string name, params (string file, string text)[] assets)
	{
		string path = Path.Combine(Cdn, FileList, "Archive", "Android", dir, name + ".bytes");
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.Delete(path);
		using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
		{
			foreach (var asset in assets)
			{
				using (var w = new StreamWriter(zip.CreateEntry(asset.file).Open())) w.Write(asset.text);
			}
		}
	}

	/// <summary>Puts the bundle list on the CDN.</summary>
	public void PutList(string json)
	{
		string path = Path.Combine(Cdn, FileList, "ArcList", "Android", "AssetList.json");
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, json);
	}

	/// <summary>Runs frames until the proxy has its answer (success or error).</summary>
	public static void WaitFor(BaseProxy proxy)
	{
		Assert.True(EngineHost.RunUntil(() => proxy.m_callback_task_finish, 3000));
	}

	static string RepoRoot([CallerFilePath] string source = "")
	{
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", ".."));
	}

	static void CopyDir(string from, string to)
	{
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(to, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
	}

	public void Dispose()
	{
		Server.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		EngineHost.Reset();
		EngineHost.Root = null;
		Directory.Delete(Cdn, true);
		Directory.Delete(root, true);
	}
}
