/*
 * Pairs a loaded bundle with two counters, cache references and asset instantiation uses, both
 * starting at zero.
 */
using UnityEngine;

internal class clsOnLoadAssetBundle			// ロードしたアセットバンドルのキャッシャ、キャッシュ周りに使います
{
	public AssetBundle	m_aAssetBundleBody;	// 実体
	public int			m_iRefCount;		// キャッシュ参照カウント
	public int			m_iUseCount;		// アセットのインスタンス化参照カウント

	public clsOnLoadAssetBundle()
	{
		m_aAssetBundleBody	= null;
		m_iRefCount			= 0;
		m_iUseCount			= 0;
	}
};
