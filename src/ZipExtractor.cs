/*
 * Walks the local zip list in order, one entry per frame, extracting each zip found in the zip
 * folder into the local base path and then deleting it. An entry whose zip is missing counts as
 * done without any work, so a restarted run skips zips that were already extracted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ダウンロードした Zip を1フレームに1つずつ persistentDataPath に解凍し、解凍したものは消す。
/// 解凍できなければ "errors.assetbundle.unzip" とその Zip の名前を渡す
/// </summary>
public class ZipExtractor : MonoBehaviour
{
	private Action<int, int> m_CallbackProgress;
	private Action<string, string> m_CallbackFinished;

	public void SetCallbackProgress(Action<int, int> a_CallbackProgress)
	{
		m_CallbackProgress = a_CallbackProgress;
	}

	public void SetCallbackFinished(Action<string, string> a_CallbackFinished)
	{
		m_CallbackFinished = a_CallbackFinished;
	}

	public void Run()
	{
		StartCoroutine(CoExtract());
	}

	private IEnumerator CoExtract()
	{
		List<Hashtable> list = ZipDownloader.LoadLocalZipList();
		for (int i = 0; i < list.Count; i++)
		{
			string name = ZipDownloader.GetFileName(list[i]);
			string path = ZipListDownloader.GetLocalPath(name);
			if (LocalFileManager.Exists(path))
			{
				// A zip that fails is deleted as well, so it must be downloaded again; the run
				// stops at this entry.
				if (ZipUtil.Extract(LocalFileManager.getFilePath(path), LocalFileManager.basePath) != ZipUtil.eResponse.OK)
				{
					LocalFileManager.Delete(path);
					m_CallbackFinished("errors.assetbundle.unzip", name);
					yield break;
				}
				LocalFileManager.Delete(path);
			}
			if (m_CallbackProgress != null)
			{
				// Progress counts list entries: with 4 entries, this reports (2, 4) after the
				// second.
				m_CallbackProgress(i + 1, list.Count);
			}
			yield return null;
		}
		m_CallbackFinished(null, null);
	}
}
