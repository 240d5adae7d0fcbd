/*
 * Holds the path and URL rules for the zip folder, plus Request, the helper the other downloaders
 * use to queue files on CommonDownloader. Used as a downloader itself, it fetches the zip list
 * file and reports only completion: null on success, or else the downloader's error code.
 */
using System;
using UnityEngine;

/// <summary>
/// サーバーの Zip リスト（ziplist.json）をローカルの Zip フォルダにダウンロードする
/// </summary>
public class ZipListDownloader : MonoBehaviour, ICommonDownloader
{
	private CommonDownloader m_CommonDownloader;
	private Action<string> m_CallbackFinished;

	/// <summary>
	/// ローカルの Zip フォルダのファイルのパス（persistentDataPath からの相対）
	/// </summary>
	public static string GetLocalPath(string a_FileName)
	{
		// Example: the name "a.zip" gives the zip folder + "/a.zip". ZipDownloader and
		// ZipExtractor check for files with this same path.
		return AssetBundleConst._STR_ASSETBUNDLE_ZIP_DIR + "/" + a_FileName;
	}

	/// <summary>
	/// サーバーの Zip フォルダのファイルの URL
	/// </summary>
	public static string GetUrl(string a_FileName)
	{
		return AssetBundleConst.GetAssetZipBaseUrl() + "/" + a_FileName;
	}

	/// <summary>
	/// CommonDownloader に a_FileNames をサーバーの Zip フォルダからローカルの a_LocalDir へダウンロードさせる
	/// </summary>
	public static void Request(CommonDownloader a_CommonDownloader, ICommonDownloader a_Listener, string a_LocalDir, params string[] a_FileNames)
	{
		// The target folder is created before anything is queued, so the workers have a place to
		// write.
		LocalFileManager.DirectoryMake(a_LocalDir);
		// Init binds the listener, so each Request sends worker callbacks to a_Listener, and one
		// CommonDownloader serves one listener at a time.
		a_CommonDownloader.Init(a_Listener);
		for (int i = 0; i < a_FileNames.Length; i++)
		{
			// Queue ids are positions in a_FileNames, in the same order as the list the caller
			// built.
			a_CommonDownloader.AddRequestQueue(i, GetUrl(a_FileNames[i]), LocalFileManager.getFilePath(a_LocalDir + "/" + a_FileNames[i]));
		}
		a_CommonDownloader.Run();
	}

	public void Init(CommonDownloader a_CommonDownloader)
	{
		m_CommonDownloader = a_CommonDownloader;
	}

	/// <summary>
	/// ダウンロードを始める。終わったらエラー（成功なら null）を渡して呼ぶ
	/// </summary>
	public void Run(Action<string> a_CallbackFinished)
	{
		m_CallbackFinished = a_CallbackFinished;
		Request(m_CommonDownloader, this, AssetBundleConst._STR_ASSETBUNDLE_ZIP_DIR, AssetBundleConst._STR_ZIP_INFO_LIST_JSON);
	}

	public void Retry()
	{
		m_CommonDownloader.RetryAll();
		m_CommonDownloader.Run();
	}

	public void OnWorkerDownloading(int index, float progress) { }
	public void OnWorkerSuccess(int index, int leftCount, float elapsedTime) { }
	public void OnWorkerError(string errorCode) { }

	public void OnFinished(int errorCount)
	{
		m_CallbackFinished(errorCount == 0 ? null : m_CommonDownloader.GetErrorCode());
	}
}
