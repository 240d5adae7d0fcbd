/*
 * Downloads the single zip asset list file into the local zip folder through CommonDownloader and
 * reports only that it finished. The callback gets null when no worker failed, or else the
 * downloader's error code. Worker progress and worker errors are ignored.
 */
using System;
using UnityEngine;

/// <summary>
/// Zip で入れたアセットの情報ファイルのリスト（zipAssetlist.json）をローカルの Zip フォルダにダウンロードする
/// </summary>
public class ZipAssetListDownloader : MonoBehaviour, ICommonDownloader
{
	private CommonDownloader m_CommonDownloader;
	private Action<string> m_CallbackFinished;

	public void Init(CommonDownloader a_CommonDownloader)
	{
		m_CommonDownloader = a_CommonDownloader;
	}

	public void SetCallbackFinished(Action<string> a_CallbackFinished)
	{
		m_CallbackFinished = a_CallbackFinished;
	}

	public void Run()
	{
		// The file lands at the path that ZipAssetInfoDownloader.Run later reads.
		ZipListDownloader.Request(m_CommonDownloader, this, AssetBundleConst._STR_ASSETBUNDLE_ZIP_DIR, AssetBundleConst._STR_ZIP_INFO_ASSET_LIST_JSON);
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
