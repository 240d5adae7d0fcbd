using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The bundle list is fetched and compared with the one on this device; bundles are downloaded, cached, loaded, and
/// deleted when their folder changes on the server. CommonDownloader fetches files with FileDownloadHandler.
/// </summary>
public class AssetBundleTests
{
	/// <summary>
	/// One folder, ui, holding the bundle banner; only the hash changes between calls (h1, then
	/// h2), and that is what marks the folder as changed.
	/// </summary>
	static string List(string hash) =>
		"{\"_sAssetVersionName\":\"v1\",\"_lAssetBundleDirLists\":[{\"_sDirName\":\"ui\",\"_sHashCode\":\"" + hash + "\",\"_sInFiles\":[\"banner\"]}]}";

	static string LoadText()
	{
		string text = null;
		bool done = false;
		// The callback gets null when the bundle cannot be loaded, and the text is then null.
		SA.m_AssetBundleManager.mfLoadAssetBundle("ui", "banner", ab => { text = ab != null ? ab.LoadAsset<TextAsset>("banner").text : null; done = true; });
		Assert.True(EngineHost.RunUntil(() => done, 3000));
		return text;
	}

	[Fact]
	public void BundlesAreDownloadedCachedAndReplacedWhenTheirFolderChanges()
	{
		using var host = new DataServerHost();
		var manager = SA.m_AssetBundleManager;
		host.PutBundle("ui", "banner", ("banner.txt", "old"));
		host.PutList(List("h1"));

		manager.mfUpdateAssetVersion();
		Assert.True(EngineHost.RunUntil(() => manager.mfIsStandby(), 3000));
		Assert.Equal(1, manager.mfGetAssetBundleInServerCount());
		// The list is known after the version update, yet nothing is on the device until a
		// download is asked for.
		Assert.Equal(0, manager.mfGetAssetBundleDownloadedCount());

		manager.mfDownloadAllAssetBundles();
		// The queue is counted straight after the call, so the download is queued at once, before
		// any frame runs.
		Assert.Equal(1, manager.mfGetQueuesCount());
		Assert.True(EngineHost.RunUntil(() => manager.mfGetQueuesCount() == 0 && manager.mfIsStandby(), 3000));
		Assert.Equal(1, manager.mfGetAssetBundleDownloadedCount());

		Assert.Equal("old", LoadText());
		// A second load of the same bundle leaves one in memory, as the count of 1 below shows.
		Assert.Equal("old", LoadText());
		Assert.Equal(1, manager.mfGetAssetBundleHeapLoadedCount());

		// The server's folder changes: the local copy goes, and the next load fetches the new one.
		host.PutBundle("ui", "banner", ("banner.txt", "new"));
		host.PutList(List("h2"));
		manager.mfUpdateAssetVersion();
		Assert.True(EngineHost.RunUntil(() => manager.mfIsStandby(), 3000));
		// A changed hash drops both the downloaded copy and the one in memory.
		Assert.Equal(0, manager.mfGetAssetBundleDownloadedCount());
		Assert.Equal(0, manager.mfGetAssetBundleHeapLoadedCount());
		// A screen change stops the downloads (SQManager's AllStop); a load the next screen asks for still runs.
		manager.AllStop();
		Assert.Equal("new", LoadText());
	}

	[Fact]
	public void ABundleTheCdnLacksLoadsAsNull()
	{
		using var host = new DataServerHost();
		host.PutList(List("h1"));
		SA.m_AssetBundleManager.mfUpdateAssetVersion();
		Assert.True(EngineHost.RunUntil(() => SA.m_AssetBundleManager.mfIsStandby(), 3000));

		// No bundle is put on the CDN, so the list names one it lacks; the load ends with null
		// within the wait.
		Assert.Null(LoadText());
	}

	sealed class Listener : ICommonDownloader
	{
		/// <summary>
		/// errors starts at -1 so the wait can tell OnFinished not yet called from a finish with no
		/// errors.
		/// </summary>
		public int successes, errors = -1;
		public string errorCode;
		public void OnWorkerDownloading(int index, float progress) { }
		public void OnWorkerSuccess(int index, int leftCount, float elapsedTime) { successes++; }
		public void OnWorkerError(string code) { errorCode = code; }
		public void OnFinished(int errorCount) { errors = errorCount; }
	}

	[Fact]
	public void CommonDownloaderSavesFilesAndReportsAMissingOne()
	{
		using var host = new DataServerHost();
		File.WriteAllText(Path.Combine(host.Cdn, "v1", "a.txt"), "hello");
		string dir = Path.Combine(host.Cdn, "got");
		var listener = new Listener();
		var downloader = new GameObject("dl").AddComponent<CommonDownloader>();
		downloader.Init(listener);
		downloader.AddRequestQueue(0, host.Server.Url + "/cdn/v1/a.txt", Path.Combine(dir, "a.txt"));
		// One file that exists and one that doesn't: one success and one error are expected.
		downloader.AddRequestQueue(1, host.Server.Url + "/cdn/v1/none.txt", Path.Combine(dir, "none.txt"));
		downloader.Run();

		Assert.True(EngineHost.RunUntil(() => listener.errors >= 0, 3000));
		Assert.Equal(1, listener.successes);
		Assert.Equal(1, listener.errors);
		Assert.Equal("errors.assetbundle.notexist", downloader.GetErrorCode());
		Assert.Equal("hello", File.ReadAllText(Path.Combine(dir, "a.txt")));
	}
}
