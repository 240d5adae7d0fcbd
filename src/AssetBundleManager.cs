using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Resident manager of the asset bundles (registered in SA): keeps the bundle list (clsAssetBundleDirList) of what is on
/// this device, compares it with the server's list of the current asset version and deletes the folders whose hash
/// changed, downloads bundles from the CDN into persistentDataPath/Archive (on demand or all at once), loads them, keeps
/// the loaded ones with a reference count, and also fetches the server's loose images (banners and the like).
///
/// Server layout (AssetBundleConst): list  {cdn}/{file_list}/ArcList/Android/AssetList.json,
///                                   bundle {cdn}/{file_list}/Archive/Android/{dir}/{name}.bytes
/// Local:  persistentDataPath/ArcList/{_NOW_|_NEW_|_TEMP_}AssetList.json, persistentDataPath/Archive/{dir}/{name}.bytes
/// A bundle holds one asset; its name is the asset's name in lower case.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
	public enum enStatus
	{
		NONE,
		SUCCESS,
		ERROR,
		NOT_EXIST,
	}

	public enum enLoadMode
	{
		ASSETBUNDLE,	// bundles from the CDN
		LOCAL_ASSET,	// the assets built into the app (Resources) only; nothing is downloaded
	}

	public enum enMode
	{
		STANDBY,
		CHECK_LIST,
		RUN_QUEUE,
		PAUSE,
		STOP,
	}

	public const string ASSET_LIST_NAME = "AssetList";
	private const int MAX_TRY_COUNT = 3;

	private enLoadMode m_LoadMode = enLoadMode.ASSETBUNDLE;
	private enMode m_Mode = enMode.STANDBY;
	private bool m_IsPause;
	private bool m_IsCheckingList;
	private bool m_IsRunningQueue;
	private string m_CurrentQueueName = string.Empty;

	private clsAssetBundleDirList m_LocalList = new clsAssetBundleDirList();
	private clsAssetBundleDirList m_ServerList = new clsAssetBundleDirList();
	private List<clsAssetBundleQueue> m_Queues = new List<clsAssetBundleQueue>();
	private Dictionary<string, clsOnLoadAssetBundle> m_Cache = new Dictionary<string, clsOnLoadAssetBundle>();
	private BaseDebug m_BaseDebug = new BaseDebug();

	public enLoadMode LoadMode { get { return m_LoadMode; } }
	public enMode Mode { get { return m_Mode; } }
	public string CurrentQueueName { get { return m_CurrentQueueName; } }

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		SA.m_AssetBundleManager = this;
	}

	private void Update()
	{
		// A pause (AllStop, a list check) holds the downloads back; a load a screen waits on still runs.
		clsAssetBundleQueue next = m_Queues.Find(q => !m_IsPause || !q.m_tIsDownloadOnly);
		if (m_IsRunningQueue || next == null)
		{
			return;
		}
		StartCoroutine(CoRunQueue(next));
	}

	#region status

	/// <summary>Back to the state of a start: no queue, no list check, not paused.</summary>
	public void mfResetStatusAtFirst()
	{
		StopAllCoroutines();
		m_Queues.Clear();
		m_IsPause = false;
		m_IsCheckingList = false;
		m_IsRunningQueue = false;
		m_CurrentQueueName = string.Empty;
		m_Mode = enMode.STANDBY;
	}

	/// <summary>Stops the downloads where they are (the bundle being fetched finishes first; see IsRunningQueue).</summary>
	public void AllStop()
	{
		m_IsPause = true;
		m_Mode = enMode.STOP;
	}

	public bool IsRunningQueue()
	{
		return m_IsRunningQueue;
	}

	public void mfPauseQueueDownload()
	{
		m_IsPause = true;
		m_Mode = enMode.PAUSE;
	}

	public void mfRunQueueDownload()
	{
		m_IsPause = false;
		m_Mode = m_IsCheckingList ? enMode.CHECK_LIST : enMode.RUN_QUEUE;
	}

	/// <summary>True when the list check is over and no bundle is being fetched.</summary>
	public bool mfIsStandby()
	{
		return !m_IsCheckingList && !m_IsRunningQueue;
	}

	public bool mfCheckUpdateAssetVersion()
	{
		return m_IsCheckingList;
	}

	public int mfGetQueuesCount()
	{
		return m_Queues.Count;
	}

	public int mfGetAssetBundleInServerCount()
	{
		int count = 0;
		foreach (clsAssetBundleDir dir in m_LocalList._lAssetBundleDirLists)
		{
			count += dir._sInFiles != null ? dir._sInFiles.Length : 0;
		}
		return count;
	}

	public int mfGetAssetBundleDownloadedCount()
	{
		int count = 0;
		foreach (clsAssetBundleDir dir in m_LocalList._lAssetBundleDirLists)
		{
			if (dir._sInFiles == null)
			{
				continue;
			}
			foreach (string file in dir._sInFiles)
			{
				if (LocalFileManager.Exists(GetLocalPath(dir._sDirName, file)))
				{
					count++;
				}
			}
		}
		return count;
	}

	public int mfGetAssetBundleHeapLoadedCount()
	{
		return m_Cache.Count;
	}

	#endregion

	#region bundle list

	private static string GetListPath(AssetBundleConst.enUpdateType eUpdateType)
	{
		return AssetBundleConst._STR_ASSETLIST_DIR + "/" + AssetBundleConst.GetStrAssetUpdateType(eUpdateType) + ASSET_LIST_NAME + AssetBundleConst._STR_EXT_JSON;
	}

	private static string GetLocalPath(string sDir, string sName)
	{
		return AssetBundleConst._STR_ASSETBUNDLE_DIR + "/" + sDir + "/" + sName + AssetBundleConst._STR_EXT_ASSETBUNDLE;
	}

	private static string GetServerBaseUrl(string sFormat)
	{
		return string.Format(sFormat, AssetBundleConst._URL_S3BASE_PATH, AssetBundleConst.GetServerAssetVersionName(), AssetBundleConst.GetPlatformName());
	}

	/// <summary>The saved bundle list (JSON), or an empty string when there is none.</summary>
	public string mfLoadAssetBundleListJsonByLocal(AssetBundleConst.enUpdateType eUpdateType)
	{
		string path = GetListPath(eUpdateType);
		return LocalFileManager.Exists(path) ? LocalFileManager.ReadText(path) : string.Empty;
	}

	/// <summary>Overwrites the saved bundle list with json (empty: forgets it).</summary>
	public void mfClearAssetBundleListJsonToLocal(AssetBundleConst.enUpdateType eUpdateType, string json = "")
	{
		LocalFileManager.DirectoryMake(AssetBundleConst._STR_ASSETLIST_DIR);
		LocalFileManager.WriteText(GetListPath(eUpdateType), json);
		if (eUpdateType == AssetBundleConst.enUpdateType.NOW)
		{
			m_LocalList = string.IsNullOrEmpty(json) ? new clsAssetBundleDirList() : JsonUtility.FromJson<clsAssetBundleDirList>(json);
		}
	}

	/// <summary>Forgets the zip list, so the zips are fetched again.</summary>
	public void mfClearAssetBundleZipListJsonToLocal()
	{
		LocalFileManager.Delete(AssetBundleConst._STR_ASSETBUNDLE_ZIP_DIR + "/" + AssetBundleConst._STR_ZIP_INFO_LIST_JSON);
	}

	/// <summary>Deletes every downloaded bundle (and unloads the loaded ones).</summary>
	public void mfAssetBundleDeleteAll()
	{
		mfCacheUnLoadAll();
		LocalFileManager.DirectoryDelete(AssetBundleConst._STR_ASSETBUNDLE_DIR);
	}

	/// <summary>Forgets which bundles were downloaded: the saved list goes, so every folder counts as changed.</summary>
	public void mfAssetBundleDownlodedListClear()
	{
		mfClearAssetBundleListJsonToLocal(AssetBundleConst.enUpdateType.NOW);
	}

	/// <summary>
	/// Fetches the server's bundle list and compares it with the saved one: the files of a folder whose hash changed (or
	/// which the server no longer has) are deleted, then the server's list is saved as the local one. mfIsStandby turns
	/// true when done.
	/// </summary>
	public void mfUpdateAssetVersion()
	{
		m_IsCheckingList = true;
		m_Mode = enMode.CHECK_LIST;
		StartCoroutine(CoUpdateAssetVersion());
	}

	private IEnumerator CoUpdateAssetVersion()
	{
		string local = mfLoadAssetBundleListJsonByLocal(AssetBundleConst.enUpdateType.NOW);
		m_LocalList = string.IsNullOrEmpty(local) ? new clsAssetBundleDirList() : JsonUtility.FromJson<clsAssetBundleDirList>(local);

		if (m_LoadMode == enLoadMode.ASSETBUNDLE)
		{
			string url = GetServerBaseUrl(AssetBundleConst._STR_S3_ASSETLIST_BASEPATH) + "/" + ASSET_LIST_NAME + AssetBundleConst._STR_EXT_JSON;
			string json = null;
			for (int i = 0; i < MAX_TRY_COUNT && json == null; i++)
			{
				UnityWebRequest request = UnityWebRequest.Get(url);
				request.timeout = (int)AssetBundleConst.TIMEOUT_SEC;
				yield return request.SendWebRequest();
				if (!request.isNetworkError && request.responseCode == 200)
				{
					json = request.downloadHandler.text;
				}
				request.Dispose();
			}

			if (json == null)
			{
				// Without the server's list the saved one stays in use.
				m_BaseDebug.LogWarning("AssetBundleManager: asset list not available " + url);
			}
			else
			{
				m_ServerList = JsonUtility.FromJson<clsAssetBundleDirList>(json);
				foreach (clsAssetBundleDir dir in m_LocalList._lAssetBundleDirLists)
				{
					clsAssetBundleDir server = m_ServerList.mfGetAssetBundleDir(dir._sDirName);
					if (server == null || server._sHashCode != dir._sHashCode)
					{
						DeleteDir(dir);
					}
				}
				mfClearAssetBundleListJsonToLocal(AssetBundleConst.enUpdateType.NOW, json);
			}
		}

		m_IsCheckingList = false;
		m_Mode = m_IsPause ? enMode.PAUSE : enMode.STANDBY;
	}

	private void DeleteDir(clsAssetBundleDir dir)
	{
		if (dir._sInFiles == null)
		{
			return;
		}
		foreach (string file in dir._sInFiles)
		{
			mfUnLoadAssetBundle(dir._sDirName, file, true);
			LocalFileManager.Delete(GetLocalPath(dir._sDirName, file));
		}
	}

	/// <summary>Queues the download of every bundle of the list that is not on this device yet.</summary>
	public void mfDownloadAllAssetBundles()
	{
		foreach (clsAssetBundleDir dir in m_LocalList._lAssetBundleDirLists)
		{
			if (dir._sInFiles == null)
			{
				continue;
			}
			foreach (string file in dir._sInFiles)
			{
				if (!LocalFileManager.Exists(GetLocalPath(dir._sDirName, file)))
				{
					m_Queues.Add(new clsAssetBundleQueue(dir._sDirName, file, null, true));
				}
			}
		}
	}

	/// <summary>The bundle names of a folder of the list that contain sContains and end with sExtension (without it).</summary>
	public List<string> GetAssetFileNameList(string sDir, string sContains, string sExtension)
	{
		clsAssetBundleDir dir = m_LocalList.mfGetAssetBundleDir(sDir);
		if (dir == null || dir._sInFiles == null)
		{
			return null;
		}
		List<string> names = new List<string>();
		foreach (string file in dir._sInFiles)
		{
			string name = file.EndsWith(sExtension) ? file.Substring(0, file.Length - sExtension.Length) : file;
			if (name.Contains(sContains))
			{
				names.Add(name);
			}
		}
		return names;
	}

	/// <summary>True when the bundle list names this bundle.</summary>
	public bool mfIsAssetBundleInList(string sDir, string sName)
	{
		clsAssetBundleDir dir = m_LocalList.mfGetAssetBundleDir(sDir);
		return dir != null && dir._sInFiles != null && Array.IndexOf(dir._sInFiles, sName) >= 0;
	}

	#endregion

	#region load

	private static string CacheKey(string sDir, string sName)
	{
		return sDir + "/" + sName;
	}

	/// <summary>
	/// Hands the bundle to cbfLoadFinished: at once when it is loaded already, else after the queue has fetched (downloading
	/// when it is not on this device) and loaded it; null when it cannot be had. Each load counts a reference.
	/// </summary>
	public void mfLoadAssetBundle(string sDir, string sName, Action<AssetBundle> cbfLoadFinished)
	{
		clsOnLoadAssetBundle cache;
		if (m_Cache.TryGetValue(CacheKey(sDir, sName), out cache))
		{
			cache.m_iRefCount++;
			cbfLoadFinished(cache.m_aAssetBundleBody);
			return;
		}
		m_Queues.Add(new clsAssetBundleQueue(sDir, sName, cbfLoadFinished));
	}

	/// <summary>Drops one reference; the bundle is unloaded when none is left (or at once with tForce).</summary>
	public void mfUnLoadAssetBundle(string sDir, string sName, bool tForce = false)
	{
		string key = CacheKey(sDir, sName);
		clsOnLoadAssetBundle cache;
		if (!m_Cache.TryGetValue(key, out cache))
		{
			return;
		}
		cache.m_iRefCount--;
		if (tForce || cache.m_iRefCount <= 0)
		{
			cache.m_aAssetBundleBody.Unload(false);
			m_Cache.Remove(key);
		}
	}

	public void mfCacheUnLoadAll()
	{
		foreach (clsOnLoadAssetBundle cache in m_Cache.Values)
		{
			cache.m_aAssetBundleBody.Unload(false);
		}
		m_Cache.Clear();
	}

	private IEnumerator CoRunQueue(clsAssetBundleQueue queue)
	{
		m_IsRunningQueue = true;
		m_CurrentQueueName = CacheKey(queue.m_sAssetBundleDir, queue.m_sAssetBundleName);
		string path = GetLocalPath(queue.m_sAssetBundleDir, queue.m_sAssetBundleName);

		if (!LocalFileManager.Exists(path) && m_LoadMode == enLoadMode.ASSETBUNDLE)
		{
			string url = GetServerBaseUrl(AssetBundleConst._STR_S3_ASSETBUNDLE_BASEPATH) + "/" + queue.m_sAssetBundleDir + "/" + queue.m_sAssetBundleName + AssetBundleConst._STR_EXT_ASSETBUNDLE;
			for (int i = 0; i < MAX_TRY_COUNT; i++)
			{
				UnityWebRequest request = UnityWebRequest.Get(url);
				request.timeout = (int)AssetBundleConst.TIMEOUT_SEC;
				yield return request.SendWebRequest();
				bool ok = !request.isNetworkError && request.responseCode == 200;
				bool notExist = request.responseCode == 404;
				if (ok)
				{
					LocalFileManager.DirectoryMake(Path.GetDirectoryName(path));
					File.WriteAllBytes(LocalFileManager.getFilePath(path), request.downloadHandler.data);
				}
				request.Dispose();
				if (ok || notExist)
				{
					break;
				}
			}
		}

		AssetBundle bundle = null;
		if (!queue.m_tIsDownloadOnly && LocalFileManager.Exists(path))
		{
			clsOnLoadAssetBundle cache;
			string key = CacheKey(queue.m_sAssetBundleDir, queue.m_sAssetBundleName);
			if (!m_Cache.TryGetValue(key, out cache))
			{
				AssetBundleCreateRequest create = AssetBundle.LoadFromFileAsync(LocalFileManager.getFilePath(path));
				yield return create;
				if (create.assetBundle != null)
				{
					cache = new clsOnLoadAssetBundle();
					cache.m_aAssetBundleBody = create.assetBundle;
					m_Cache[key] = cache;
				}
			}
			if (cache != null)
			{
				cache.m_iRefCount++;
				bundle = cache.m_aAssetBundleBody;
			}
		}

		m_Queues.Remove(queue);
		m_CurrentQueueName = string.Empty;
		m_IsRunningQueue = false;
		if (queue.m_cbfLoadFinished != null)
		{
			queue.m_cbfLoadFinished(bundle);
		}
	}

	#endregion

	#region server assets (loose images)

	/// <summary>Fetches a file of the server (a banner image and the like) and hands its bytes (null on failure) on.</summary>
	public IEnumerator mfLoadFileFromWWW(string sUrl, string sFileName, Action<string, enStatus, byte[]> cbfLoadFinished, bool tIsRetry = false)
	{
		int tryCount = tIsRetry ? MAX_TRY_COUNT : 1;
		enStatus status = enStatus.ERROR;
		byte[] bytes = null;
		for (int i = 0; i < tryCount && status == enStatus.ERROR; i++)
		{
			UnityWebRequest request = UnityWebRequest.Get(sUrl);
			request.timeout = (int)AssetBundleConst.TIMEOUT_SEC;
			yield return request.SendWebRequest();
			if (!request.isNetworkError && request.responseCode == 200)
			{
				status = enStatus.SUCCESS;
				bytes = request.downloadHandler.data;
			}
			else if (request.responseCode == 404)
			{
				status = enStatus.NOT_EXIST;
			}
			request.Dispose();
		}
		cbfLoadFinished(sFileName, status, bytes);
	}

	/// <summary>Keeps a fetched server file on this device (persistentDataPath/sDir/sFileName), so it is read from there next time.</summary>
	public void cbDownloadServerAsset_Server(string sFileName, enStatus eStatus, byte[] bBytes, string sDir)
	{
		if (eStatus != enStatus.SUCCESS || bBytes == null)
		{
			return;
		}
		LocalFileManager.DirectoryMake(sDir);
		File.WriteAllBytes(LocalFileManager.getFilePath(sDir + "/" + sFileName), bBytes);
	}

	#endregion
}
