/*
 * Describes one asset bundle load request: where the bundle lives, the loaded body once available,
 * the callback to run on completion and whether only downloading is wanted.
 */
using System;

using UnityEngine;

internal class clsAssetBundleQueue			// アセットバンドルロード用のキュー
{
	public string		m_sAssetBundleDir;		// ディレクトリ名
	public string		m_sAssetBundleName;		// ファイル名
	public AssetBundle	m_aAssetBundleBody;		// 実体
	public Action<AssetBundle>	m_cbfLoadFinished;	// ロード完了時に呼ばれるコールバック
	public bool					m_tIsDownloadOnly;	// ダウンロードのみ
	public string				m_PrevHash;
	public string				m_CurHash;

	/// <summary>
	/// Neither constructor sets the two hash fields, so they stay null until SetHash is called.
	/// </summary>
	public clsAssetBundleQueue()
	{
		m_sAssetBundleDir		= string.Empty;
		m_sAssetBundleName		= string.Empty;
		m_aAssetBundleBody		= null;
		m_cbfLoadFinished		= null;
		m_tIsDownloadOnly		= false;
	}
	public clsAssetBundleQueue( string sAssetBundleDir, string sAssetBundleName, Action<AssetBundle> cbfLoadFinished, bool tIsDownloadOnly = false )
	{
		m_sAssetBundleDir		= sAssetBundleDir;
		m_sAssetBundleName		= sAssetBundleName;
		m_aAssetBundleBody		= null;
		m_cbfLoadFinished		= cbfLoadFinished;
		m_tIsDownloadOnly		= tIsDownloadOnly;
	}

	/// <summary>
	/// Stores the previous and current hash together in one call.
	/// </summary>
	public void SetHash(string prev, string cur)
	{
		m_PrevHash = prev;
		m_CurHash = cur;
	}
};
