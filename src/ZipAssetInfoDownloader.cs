/*
 * Reads the zip asset list already saved on disk, takes a file name from each of its rows, and has
 * CommonDownloader fetch those files into the asset-list folder. Progress is reported as (done,
 * total) each time a file finishes. The finish callback gets null when no worker failed, or else
 * the downloader's error code. Init must be called before Run or Retry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// zipAssetlist.json に並ぶアセットの情報ファイルを1つずつローカルの ArcList フォルダにダウンロードする
/// </summary>
public class ZipAssetInfoDownloader : MonoBehaviour, ICommonDownloader
{
	private CommonDownloader m_CommonDownloader;
	private Action<int, int> m_CallbackProgress;
	private Action<string> m_CallbackFinished;

	public void Init(CommonDownloader a_CommonDownloader)
	{
		m_CommonDownloader = a_CommonDownloader;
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
		// The list has to be on disk already; ZipAssetListDownloader writes it into the zip
		// folder, which is the same path GetLocalPath builds here.
		string list = LocalFileManager.ReadText(ZipListDownloader.GetLocalPath(AssetBundleConst._STR_ZIP_INFO_ASSET_LIST_JSON));
		List<string> names = AssetBundleConst.GetAssetListHashTable(list).ConvertAll(ZipDownloader.GetFileName);
		ZipListDownloader.Request(m_CommonDownloader, this, AssetBundleConst._STR_ASSETLIST_DIR, names.ToArray());
	}

	public void Retry()
	{
		m_CommonDownloader.RetryAll();
		m_CommonDownloader.Run();
	}

	public void OnWorkerDownloading(int index, float progress) { }

	public void OnWorkerSuccess(int index, int leftCount, float elapsedTime)
	{
		if (m_CallbackProgress != null)
		{
			// Example: if the worker at index 2 succeeds with 5 left, this reports (3, 8).
			m_CallbackProgress(index + 1, index + 1 + leftCount);
		}
	}

	public void OnWorkerError(string errorCode) { }

	public void OnFinished(int errorCount)
	{
		// There is no null check, so SetCallbackFinished must be called before a run can finish.
		m_CallbackFinished(errorCount == 0 ? null : m_CommonDownloader.GetErrorCode());
	}
}
