/*
 * Downloads the opening movie through the shared CommonDownloader and serves as its callback
 * target. Worker progress and success update m_Progress, and OnFinished passes null to the finish
 * callback when no request failed, or the downloader's error code when one did.
 * SetCallbackFinished must be called before Run, since both finish paths call the callback without
 * a null check.
 */
using System;
using UnityEngine;

/// <summary>
/// オープニングムービー（SVO.common_defines.opening_movie_file_name）をサーバーの Movies からローカルの Movies にダウンロードする。
/// ムービーの指定がなければ落とすものはなく、次のフレームで済みにする
/// </summary>
public class MovieDownloader : MonoBehaviour, ICommonDownloader
{
	private CommonDownloader m_CommonDownloader;
	private Action<string> m_CallbackFinished;
	private float m_Progress;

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
		string name = SVO.common_defines.opening_movie_file_name;
		m_Progress = 0f;
		if (string.IsNullOrEmpty(name))
		{
			// With no movie named, the result still arrives on a later frame, so the finish
			// callback never runs inside Run itself.
			StartCoroutine(CoFinishEmpty());
			return;
		}
		LocalFileManager.DirectoryMake(AssetBundleConst._STR_MOVIE_DIR);
		// Points the downloader at this object so its worker events arrive here.
		m_CommonDownloader.Init(this);
		m_CommonDownloader.AddRequestQueue(0,
			AssetBundleConst._URL_S3BASE_PATH + "/" + AssetBundleConst._STR_MOVIE_DIR + "/" + name,
			LocalFileManager.getFilePath(AssetBundleConst._STR_MOVIE_DIR + "/" + name));
		m_CommonDownloader.Run();
	}

	private System.Collections.IEnumerator CoFinishEmpty()
	{
		yield return null;
		m_Progress = 1f;
		m_CallbackFinished(null);
	}

	public void Retry()
	{
		m_CommonDownloader.RetryAll();
		m_CommonDownloader.Run();
	}

	public float GetProgress()
	{
		return m_Progress;
	}

	public void OnWorkerDownloading(int index, float progress)
	{
		m_Progress = progress;
	}

	public void OnWorkerSuccess(int index, int leftCount, float elapsedTime)
	{
		m_Progress = 1f;
	}

	public void OnWorkerError(string errorCode) { }

	public void OnFinished(int errorCount)
	{
		m_CallbackFinished(errorCount == 0 ? null : m_CommonDownloader.GetErrorCode());
	}
}
