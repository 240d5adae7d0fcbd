/*
 * Keeps locally installed external sound files in step with the server's list. CoCheckFiles must
 * run first: it downloads the remote list, keeps every entry in m_RemoteList, and fills
 * m_InstallList with paths that are missing or at a different version. CoExecute then downloads
 * each listed path, writes it, records its version in the local list, and advances the progress
 * count. Both downloads go through CoDownload, which reports errors and then waits for Retry
 * before it tries again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 外部サウンド（acb/awb）のインストール（常駐）。サーバーのファイル一覧（Adx2Const.EXTERNAL_SOUND_LIST_NAME、
/// 1行に「パス,版」）と、前にインストールした一覧を比べ、無いものと版の違うものを落としてインストール先に書く。
/// ADV と Outgame のフォルダは初回のインストールに含めない
/// </summary>
public class Adx2Installer : MonoBehaviour
{
	/// <summary>
	/// 通信のタイムアウト（秒）
	/// </summary>
	[SerializeField]
	private int m_Timeout = 30;

	/// <summary>
	/// Holds every remote path and version, including paths in excluded folders. CoExecute looks
	/// versions up here, so it throws KeyNotFoundException if CoCheckFiles has not filled this
	/// first.
	/// </summary>
	private readonly Dictionary<string, string> m_RemoteList = new Dictionary<string, string>();
	private readonly List<string> m_InstallList = new List<string>();
	private int m_CurrentInstallCount;
	private int m_MaxInstallCount;
	private bool m_IsRetry;

	private void Awake()
	{
		SA.m_Adx2Installer = this;
	}

	/// <summary>
	/// サーバーの一覧を取り、インストールするものを決める。失敗したら a_OnError（タイムアウトは "errors.timeout"）を呼び、Retry を待つ
	/// </summary>
	public IEnumerator CoCheckFiles(Action<string> a_OnError, Action a_OnFinished)
	{
		m_InstallList.Clear();
		m_RemoteList.Clear();

		// オフライン（ローカルのアセットで動く）ときは落とさない
		if (SA.m_AssetBundleManager.LoadMode != AssetBundleManager.enLoadMode.LOCAL_ASSET)
		{
			byte[] data = null;
			yield return StartCoroutine(CoDownload(Adx2Const.EXTERNAL_SOUND_LIST_NAME, a_OnError, (bytes) => data = bytes));

			// A path is queued if its file is absent, it is not in the local list, or the versions
			// differ. For example, remote "bgm/a.acb,3" against local "bgm/a.acb,2" is queued.
			Dictionary<string, string> localList = ParseList(ReadLocalList());
			foreach (KeyValuePair<string, string> pair in ParseList(System.Text.Encoding.UTF8.GetString(data)))
			{
				m_RemoteList[pair.Key] = pair.Value;
				if (Adx2Const.IsExceptDownLoadDirectory(pair.Key))
				{
					continue;
				}
				string installed;
				if (!File.Exists(GetLocalPath(pair.Key)) || !localList.TryGetValue(pair.Key, out installed) || installed != pair.Value)
				{
					m_InstallList.Add(pair.Key);
				}
			}
		}

		if (a_OnFinished != null)
		{
			a_OnFinished();
		}
	}

	/// <summary>
	/// 決めたものを落としてインストールする。失敗したら a_OnError を呼び、Retry を待つ
	/// </summary>
	public IEnumerator CoExecute(Action<string> a_OnError, Action a_OnFinished)
	{
		m_CurrentInstallCount = 0;
		// Fixed at the start so that progress can be shown as GetCurrentInstallCount out of
		// GetMaxInstallCount while files are written.
		m_MaxInstallCount = m_InstallList.Count;
		Dictionary<string, string> localList = ParseList(ReadLocalList());

		for (int i = 0; i < m_InstallList.Count; i++)
		{
			string path = m_InstallList[i];
			byte[] data = null;
			yield return StartCoroutine(CoDownload(path, a_OnError, (bytes) => data = bytes));

			string localPath = GetLocalPath(path);
			Directory.CreateDirectory(Path.GetDirectoryName(localPath));
			File.WriteAllBytes(localPath, data);

			// 1つ書くたびに一覧も書くので、途中でやめても書けたものは次に落とし直さない
			localList[path] = m_RemoteList[path];
			WriteLocalList(localList);
			m_CurrentInstallCount++;
		}
		m_InstallList.Clear();

		if (a_OnFinished != null)
		{
			a_OnFinished();
		}
	}

	/// <summary>
	/// 失敗した通信をやり直す
	/// </summary>
	public void Retry()
	{
		m_IsRetry = true;
	}

	public int GetInstallListCount()
	{
		return m_InstallList.Count;
	}

	public int GetCurrentInstallCount()
	{
		return m_CurrentInstallCount;
	}

	public int GetMaxInstallCount()
	{
		return m_MaxInstallCount;
	}

	// 落とせるまで繰り返す（失敗のたびに Retry を待つ）
	private IEnumerator CoDownload(string a_Path, Action<string> a_OnError, Action<byte[]> a_OnLoaded)
	{
		// A trailing slash is trimmed from the base URL before the format is applied, and the
		// relative file path is appended to the result.
		string baseUrl = (SVO.m_SakashoAssetBaseUrl ?? string.Empty).TrimEnd('/');
		string url = string.Format(Adx2Const.ADX2_DEFAULT_REMOTE_URL_FORMAT, baseUrl, Adx2Const.EXTERNAL_SOUND_FOLDER_NAME) + a_Path;
		while (true)
		{
			using (UnityWebRequest request = UnityWebRequest.Get(url))
			{
				request.timeout = m_Timeout;
				yield return request.SendWebRequest();

				if (!request.isNetworkError && !request.isHttpError)
				{
					a_OnLoaded(request.downloadHandler.data);
					yield break;
				}

				string error = request.error ?? string.Empty;
				// The flag is cleared before the error callback runs, so a Retry call made inside
				// that callback is not lost. The loop keeps going until a download succeeds.
				m_IsRetry = false;
				if (a_OnError != null)
				{
					// Any error text containing "timeout" or "timed out", in any letter case, is
					// reported as the timeout error code. Other errors are passed on as they are.
					a_OnError(error.IndexOf("timeout", StringComparison.OrdinalIgnoreCase) >= 0 || error.IndexOf("timed out", StringComparison.OrdinalIgnoreCase) >= 0 ? APIErrorDialogCtrl.ERROR_CODE_TIMEOUT : error);
				}
			}
			while (!m_IsRetry)
			{
				yield return null;
			}
		}
	}

	private static string GetLocalPath(string a_Path)
	{
		return Path.Combine(Adx2Const.GetLocalInstallPath(), a_Path);
	}

	private static string ReadLocalList()
	{
		string path = GetLocalPath(Adx2Const.EXTERNAL_SOUND_LIST_NAME);
		return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
	}

	/// <summary>
	/// Rewrites the whole list file each time, one line per path in "path, separator, version"
	/// form, creating the folder if needed.
	/// </summary>
	private static void WriteLocalList(Dictionary<string, string> a_List)
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> pair in a_List)
		{
			lines.Add(pair.Key + Adx2Const.EXTERNAL_SOUND_LIST_SEPARATOR + pair.Value);
		}
		string path = GetLocalPath(Adx2Const.EXTERNAL_SOUND_LIST_NAME);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllLines(path, lines.ToArray());
	}

	// 「パス,版」の行を読む（版の無い行は版を空とする）
	private static Dictionary<string, string> ParseList(string a_Text)
	{
		Dictionary<string, string> list = new Dictionary<string, string>();
		// Blank lines are dropped. Each line is split at the first separator only, so a version
		// may contain the separator. Both parts are trimmed, empty paths are skipped, and a later
		// duplicate path overwrites an earlier one.
		string[] lines = a_Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < lines.Length; i++)
		{
			string[] fields = lines[i].Split(new[] { Adx2Const.EXTERNAL_SOUND_LIST_SEPARATOR }, 2, StringSplitOptions.None);
			string path = fields[0].Trim();
			if (path.Length > 0)
			{
				list[path] = fields.Length > 1 ? fields[1].Trim() : string.Empty;
			}
		}
		return list;
	}
}
