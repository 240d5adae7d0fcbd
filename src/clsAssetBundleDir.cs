/*!
  \file		clsAssetBundleDir.cs
  \brief	AssetBundleのリスト情報


 */

using System; 

using UnityEngine; 


//-------------------------------------------------------------
//! @class		clsAssetBundleDir 
//! @brief		AssetBundleのディレクトリ情報(AssetListとAssetBundleDirの2つがいる為、分けないと肥大化する)

[Serializable]

public class clsAssetBundleDir : ISerializationCallbackReceiver
{
	/// <summary>
	/// Public fields on a [Serializable] class are what Unity's serializer reads and writes.
	/// </summary>
	public string _sHashCode;			//!< AssetのHashCode.
	public int _iVersion;				//!< AssetのVersion.
	public string _sDate;				//!< Assetの作製日
	public string _sDirName;			//!< ディレクトリ名
	public string _sPlatform;			//!< プラットフォーム
	/// <summary>
	/// Stays null until assigned. mfShowLog skips the file lines when it is null.
	/// </summary>
	public string[] _sInFiles;			//!< 入っているファイル名

	// コンストラクト.
	public clsAssetBundleDir() 
	{ 
		// メンバ変数の初期化.
		_sHashCode = string.Empty;
		_iVersion = 0;
		_sDate = string.Empty;
		_sDirName = string.Empty;
		_sPlatform = string.Empty;
		_sInFiles = null;
	} // clsAssetBundleDir()

	// コンストラクト.
	public clsAssetBundleDir(string sDirName) 
	{ 
		// メンバ変数の初期化.
		_sHashCode = string.Empty;
		_iVersion = 0;
		// Only this constructor stamps a creation date, formatted by ToPattern from the current
		// local time. The parameterless one leaves the date empty.
		_sDate = DateTime.Now.ToPattern();
		_sDirName = sDirName;
		_sPlatform = string.Empty;
		_sInFiles = null;
	} // clsAssetBundleDir()

	//入っているファイル名をログで
	public void mfShowLog()
	{
		string _sKakunou = string.Empty;

		_sKakunou += "_sHashCode:" + _sHashCode + "\n";
		_sKakunou += "_iVersion:" + _iVersion + "\n";
		_sKakunou += "_sDate:" + _sDate + "\n";
		_sKakunou += "_sDirName:" + _sDirName + "\n";
		_sKakunou += "_sPlatform:" + _sPlatform + "\n";

		if (_sInFiles != null)
		{
			for (int i = 0;i < _sInFiles.Length;i++ )
			{
				// Each file logs as "A[index] >name", for example "A[0] >file".
				_sKakunou += "A["+i+"] >" + _sInFiles[i] + "\n";
			}
		}
		Debug.Log(_sKakunou);

	}


	/// <summary>
	/// Both serialization hooks are empty, so saving and loading do no extra work.
	/// </summary>
	public void OnBeforeSerialize()
	{
	} // OnBeforeSerialize()

	public void OnAfterDeserialize()
	{
	} // OnAfterDeserialize()


} // clsAssetBundleDir
