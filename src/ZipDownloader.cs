/*
 * Builds the list of zips named in the local zip list that are not yet on disk, totals their
 * sizes, and downloads them into the zip folder through CommonDownloader. Workers report progress
 * per file, which is stored by list index in m_Progress and combined, weighted by file size, in
 * GetProgress. Call SetDownloadList first, then ExcludeFileFromDownloadList if needed, then Run,
 * because Run sizes m_Progress from the list as it stands at that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Zip リスト（ziplist.json）にあってまだローカルにない Zip をダウンロードする。
/// 名前が "Sub" で始まる Zip は後回しにできる分で、それ以外が必須の分
/// </summary>
public class ZipDownloader : MonoBehaviour, ICommonDownloader
{
	private CommonDownloader m_CommonDownloader;
	private Action<int, int> m_CallbackProgress;
	private Action<string> m_CallbackFinished;
	/// <summary>
	/// Rows of the local zip list still to fetch. After Run, their positions match the worker
	/// indexes and the m_Progress slots.
	/// </summary>
	private List<Hashtable> m_DownloadList = new List<Hashtable>();
	/// <summary>
	/// Fraction done for each file, from 0 to 1. It stays empty until Run.
	/// </summary>
	private float[] m_Progress = new float[0];

	/// <summary>
	/// ローカルの Zip リストの中身（ファイル名、ハッシュ、サイズ）
	/// </summary>
	public static List<Hashtable> LoadLocalZipList()
	{
		string path = ZipListDownloader.GetLocalPath(AssetBundleConst._STR_ZIP_INFO_LIST_JSON);
		// With no zip list on disk the result is empty, so SetDownloadList finds nothing to
		// download.
		if (!LocalFileManager.Exists(path))
		{
			return new List<Hashtable>();
		}
		return AssetBundleConst.GetAssetListHashTable(LocalFileManager.ReadText(path));
	}

	public void Init(CommonDownloader a_CommonDownloader)
	{
		m_CommonDownloader = a_CommonDownloader;
	}

	/// <summary>
	/// ダウンロードするものをローカルの Zip リストから決める
	/// </summary>
	public void SetDownloadList()
	{
		m_DownloadList.Clear();
		foreach (Hashtable info in LoadLocalZipList())
		{
			// Files already on disk are skipped, so running again after an interruption fetches
			// only the missing ones.
			if (!LocalFileManager.Exists(ZipListDownloader.GetLocalPath(GetFileName(info))))
			{
				m_DownloadList.Add(info);
			}
		}
	}

	public void ExcludeFileFromDownloadList(string a_FileName)
	{
		// Removes every row with that name and does nothing if there is none. It takes effect only
		// if called before Run.
		m_DownloadList.RemoveAll(info => GetFileName(info) == a_FileName);
	}

	public long GetTotalBytesZipList()
	{
		long total = 0;
		foreach (Hashtable info in m_DownloadList)
		{
			total += GetFileSize(info);
		}
		return total;
	}

	/// <summary>
	/// 必須の分の大きさ。後回しにできる分がなければ 0（選ぶものがない）
	/// </summary>
	public long GetMainBytesZipList()
	{
		long main = 0;
		bool hasSub = false;
		foreach (Hashtable info in m_DownloadList)
		{
			if (GetFileName(info).StartsWith(AssetBundleConst._STR_ZIP_RESOURCE_FILE_NAME_SUB))
			{
				hasSub = true;
			}
			else
			{
				main += GetFileSize(info);
			}
		}
		// Example: main zips of 100 and 50 bytes plus one Sub zip give 150. With no Sub zip the
		// result is 0 even though main zips exist.
		return hasSub ? main : 0;
	}

	public void SetCallbackProgress(Action<int, int> a_CallbackProgress)
	{
		m_CallbackProgress = a_CallbackProgress;
	}

	public void SetCallbackFinished(Action<string> a_CallbackFinished)
	{
		m_CallbackFinished = a_CallbackFinished;
	}

	public void Run()
	{
		m_Progress = new float[m_DownloadList.Count];
		string[] names = m_DownloadList.ConvertAll(GetFileName).ToArray();
		ZipListDownloader.Request(m_CommonDownloader, this, AssetBundleConst._STR_ASSETBUNDLE_ZIP_DIR, names);
	}

	public void Retry()
	{
		m_CommonDownloader.RetryAll();
		m_CommonDownloader.Run();
	}

	/// <summary>
	/// 全体の進み具合（0～1、サイズで重みづけ）
	/// </summary>
	public float GetProgress()
	{
		long total = GetTotalBytesZipList();
		// An empty list counts as fully done instead of dividing by zero.
		if (total <= 0)
		{
			return 1f;
		}
		float done = 0f;
		for (int i = 0; i < m_Progress.Length; i++)
		{
			// Example: zips of 100 and 300 bytes at 0.5 and 1 give (50 + 300) / 400 = 0.875.
			done += m_Progress[i] * GetFileSize(m_DownloadList[i]);
		}
		return done / total;
	}

	public void OnWorkerDownloading(int index, float progress)
	{
		m_Progress[index] = progress;
	}

	public void OnWorkerSuccess(int index, int leftCount, float elapsedTime)
	{
		m_Progress[index] = 1f;
		if (m_CallbackProgress != null)
		{
			// Done is the file count minus the files left: with 5 files and 2 left, this reports
			// (3, 5).
			m_CallbackProgress(m_Progress.Length - leftCount, m_Progress.Length);
		}
	}

	public void OnWorkerError(string errorCode) { }

	public void OnFinished(int errorCount)
	{
		m_CallbackFinished(errorCount == 0 ? null : m_CommonDownloader.GetErrorCode());
	}

	public static string GetFileName(Hashtable a_Info)
	{
		return Convert.ToString(a_Info[AssetBundleConst._STR_ZIP_INFO_FILENAME_KEY]);
	}

	private static long GetFileSize(Hashtable a_Info)
	{
		return Convert.ToInt64(a_Info[AssetBundleConst._STR_ZIP_INFO_FILESIZE_KEY]);
	}
}
