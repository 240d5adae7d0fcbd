/*!
  \file		clsAssetBundleFile.cs
  \brief	AssetBundleのファイル情報

 */

using System; 

using System.Collections.Generic; 
using UnityEngine; 


//-------------------------------------------------------------
//! @class		clsAssetBundleFile 
//! @brief		AssetBundleのファイル情報


[Serializable]
class clsAssetBundleFile : ISerializationCallbackReceiver
{	
	/// <summary>
	/// clsAssetBundleFileList matches entries on _sName, and on _sHashCode as well in its compare
	/// methods.
	/// </summary>
	public string _sHashCode;					//!< AssetBundleのHashCode.
	public int _iVersion;						//!< AssetBundleのVersion.
	public string _sDate;						//!< 作製日
	public string _sPath;						//!< ファイルのパス.
	public string _sName;						//!< ファイル名
	public string _sDir;						//!< 一つ上の場所
	public string _sPlatform;					//!< 対応プラットフォーム名.	

	public List<string> _lsInAssets;					//!< AssetBundleに同梱されているAssetの名称.
	public List<string> _lsDependentAssetsBundles;		//!< AssetBundleが依存しているAssetの名称.

	/// <summary>
	/// The two sub hashes are logged but not used by the list's matching, which looks only at name
	/// and _sHashCode.
	/// </summary>
	public string _sAssetFileHash;			//!< AssetBundleのsub Hash code(基本的に外から取得しない)
	public string _sTypeTreeHash;			//!< AssetBundleのsub Hash code(基本的に外から取得しない)
	// コンストラクト.
	public clsAssetBundleFile() 
	{ 
		// メンバ変数の初期化.
		_sHashCode = string.Empty;
		_sAssetFileHash = string.Empty;
		_sTypeTreeHash = string.Empty;
		_iVersion = 0;
		_sDate = string.Empty;
		_sPath = string.Empty;
		_sName = string.Empty;
		_sDir = string.Empty;
		_sPlatform = string.Empty;
		// Both lists start empty, never null, so mfShowLog can iterate them directly.
		_lsInAssets = new List<string>();
		_lsDependentAssetsBundles = new List<string>();
	} // clsAssetBundleFile()

	//中身をログ出力
	public void mfShowLog()
	{
		string _sKakunou = string.Empty;

		_sKakunou += "_sHashCode:" + _sHashCode + "\n";
		_sKakunou += "_sAssetFileHash:" + _sAssetFileHash + "\n";
		_sKakunou += "_sTypeTreeHashCode:" + _sTypeTreeHash + "\n";
		_sKakunou += "_iVersion:" + _iVersion + "\n";
		_sKakunou += "_sDate:" + _sDate + "\n";
		_sKakunou += "_sName:" + _sName + "\n";
		_sKakunou += "_sPath:" + _sPath + "\n";

		// Contained assets log as "F[name]" and dependencies as "D[name]", one per line, after the
		// header fields.
		foreach (string sInAsset in _lsInAssets)
		{
			_sKakunou += "F[" + sInAsset + "]\n";
		}

		foreach (string sDependentAssetsBundles in _lsDependentAssetsBundles)
		{
			_sKakunou += "D[" + sDependentAssetsBundles + "]\n";
		}

		Debug.Log(_sKakunou);

	}

	/// <summary>
	/// Both serialization hooks are empty.
	/// </summary>
	public void OnBeforeSerialize()
	{
	} // OnBeforeSerialize()

	public void OnAfterDeserialize()
	{
	} // OnAfterDeserialize()


} // clsAssetBundleFile
