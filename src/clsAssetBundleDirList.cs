/*!
  \file		clsAssetBundleDirList.cs
  \brief	AssetBundleのリスト情報のまとめ

 */

using System; 
using System.Collections.Generic; 
using System.Security.Cryptography;
using UnityEngine; 

//-------------------------------------------------------------
//! @class		clsAssetBundleDirList 
//! @brief		AssetBundleのディレクトリ情報(AssetListとAssetBundleDirの2つがいる為、分けないと肥大化する)

[Serializable]

public class clsAssetBundleDirList : ISerializationCallbackReceiver
{
	/// <summary>
	/// Header fields describing the whole set of directories. mfReset returns each of them to empty
	/// or zero.
	/// </summary>
	public string _sAssetVersionName;	//!< アセットのバージョン名(subnameとも)
	public string _sHashCode;			//!< アセットHashCode
	public int _iVersion;				//!< アセットのバージョン.
	public string _sDate;				//!< アセットを作製年月日.
	public string _sPlatform;			//!< 対象プラットフォーム名.

	// AssetBundle群
	public List<clsAssetBundleDir> _lAssetBundleDirLists;	//!< AssetBundleのリスト

	// コンストラクト.
	public clsAssetBundleDirList()
	{
		// メンバ変数の初期化
		_sAssetVersionName = string.Empty;	// アセットのバージョン名(subnameとも)
		_sHashCode = string.Empty;	// アセットのHashCode.
		_iVersion = 0;				// アセットのバージョン.
		_sDate = string.Empty;		// アセットを作製年月日.
		_sPlatform = string.Empty;	// 対象プラットフォーム名.
		// The list starts empty, never null, so lookups can iterate without a check. mfReset
		// clears this same instance instead of replacing it.
		_lAssetBundleDirLists = new List<clsAssetBundleDir>();
	}

	//データの初期化
	public void mfReset()
	{
		_sAssetVersionName = string.Empty;	// アセットのバージョン名(subnameとも)
		_sHashCode = string.Empty;	//!< アセットHashCode
		_iVersion = 0;				//!< アセットのバージョン.
		_sDate = string.Empty;		//!< アセットを作製年月日.
		_sPlatform = string.Empty;	//!< 対象プラットフォーム名.
		_lAssetBundleDirLists.Clear();
	}

	//入っている情報をログっとく
	public void mfShowLog()
	{
		string _sKakunou = string.Empty;

		_sKakunou += "_sAssetVersionName:" + _sAssetVersionName + "\n";
		_sKakunou += "_sHashCode:" + _sHashCode + "\n";
		_sKakunou += "_iVersion:" + _iVersion + "\n";
		_sKakunou += "_sDate:" + _sDate + "\n";
		_sKakunou += "_sPlatform:" + _sPlatform + "\n";

		// The header is logged first, then each directory logs its own block.
		Debug.Log(_sKakunou);

		//入っているAssetBundleDirのログ
		foreach (clsAssetBundleDir cAssetBundle in _lAssetBundleDirLists)
		{
			cAssetBundle.mfShowLog();
		}

	}

	/// <summary>
	/// Linear search by exact, case-sensitive directory name.
	/// </summary>
	public bool mfIsAssetBundleDir(string sAssetBundleDirName)
	{
		foreach (clsAssetBundleDir cAssetBundle in _lAssetBundleDirLists)
		{
			if (cAssetBundle._sDirName == sAssetBundleDirName)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// If names repeat, the first entry added is returned. Returns null when no entry matches.
	/// </summary>
	public clsAssetBundleDir mfGetAssetBundleDir(string sAssetBundleDirName)
	{
		foreach (clsAssetBundleDir cAssetBundle in _lAssetBundleDirLists)
		{
			if (cAssetBundle._sDirName == sAssetBundleDirName)
			{
				return cAssetBundle;
			}
		}
		return null;
	}

	//取り除く
	public void mfRemoveAssetBundleDir(string sAssetBundleDirName)
	{
		// Removes only the first entry with that name. The break right after Remove is needed,
		// because changing a List inside foreach makes the next MoveNext throw.
		foreach (clsAssetBundleDir cAssetBundle in _lAssetBundleDirLists)
		{
			if (cAssetBundle._sDirName == sAssetBundleDirName)
			{
				_lAssetBundleDirLists.Remove(cAssetBundle);
				break;
			}
		}

	}

	//追記する
	public void mfAddAssetBundleDir(clsAssetBundleDir cABDir)
	{
		// Appends without checking for an existing name, so duplicates can build up and lookups
		// keep returning the earliest one.
		_lAssetBundleDirLists.Add(cABDir);
	}

	/// <summary>
	/// Both serialization hooks are empty.
	/// </summary>
	public void OnBeforeSerialize()
	{
	}
	public void OnAfterDeserialize()
	{

	}


}
