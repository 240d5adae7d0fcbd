/*!
  \file		clsAssetBundleFileList.cs
  \brief	AssetBundleのリスト情報を扱う
  

 */

using System; 

using System.Collections.Generic; 
using UnityEngine; 


//-------------------------------------------------------------
//! @class		clsAssetBundleFileList 
//! @brief		AssetBundleのファイル一覧が書いてあるAssetList


[Serializable]
class clsAssetBundleFileList : ISerializationCallbackReceiver
{
	public string _sHashCode;					//!< AssetListのHashCode.
	public int _iVersion;						//!< AssetListのVersion.
	public string _sDate;						//!< 製作日
	public string _sName;						//!< このリストの名前
	public string _sPlatform;					//!< 対応プラットフォーム名.	
	/// <summary>
	/// Starts empty, never null. Entries are looked up by _sName, and by _sHashCode as well in the
	/// compare methods.
	/// </summary>
	public List<clsAssetBundleFile> _lAssetBundleFileLists;

	// コンストラクト.
	public clsAssetBundleFileList() 
	{ 
		// メンバ変数の初期化.
		_sHashCode = string.Empty;
		_iVersion = 0;
		_sDate = string.Empty;
		_sName = string.Empty;
		_sPlatform = string.Empty;
		_lAssetBundleFileLists = new List<clsAssetBundleFile>();
	} // clsAssetBundleFileList()

	//中身をログで
	public void mfShowLog()
	{
		// The header is logged first, then each file logs its own block.
		string _sKakunou = string.Empty;

		_sKakunou += "_sHashCode:" + _sHashCode + "\n";
		_sKakunou += "_iVersion:" + _iVersion + "\n";
		_sKakunou += "_sDate:" + _sDate + "\n";
		_sKakunou += "_sName:" + _sName + "\n";
		_sKakunou += "_sPlatform:" + _sPlatform + "\n";
		Debug.Log(_sKakunou);

		foreach (clsAssetBundleFile cABFile in _lAssetBundleFileLists)
		{
			cABFile.mfShowLog();
		}
	}

	/// <summary>
	/// Name-only, exact, case-sensitive match. If names repeat, the earliest entry wins here and in
	/// mfGetAssetBundleFile.
	/// </summary>
	public bool mfIsAssetBundleFile(string sAssetBundleFileName)
	{
		foreach (clsAssetBundleFile cABFile in _lAssetBundleFileLists)
		{
			if (cABFile._sName == sAssetBundleFileName)
			{
				return true;
			}
		}
		return false;
	}

	public clsAssetBundleFile mfGetAssetBundleFile(string sAssetBundleFileName)
	{
		foreach (clsAssetBundleFile cABFile in _lAssetBundleFileLists)
		{
			if (cABFile._sName == sAssetBundleFileName)
			{
				return cABFile;
			}
		}
		return null;
	}


	public void mfRemoveAssetBundleFile(string sAssetBundleFileName)
	{
		// Removes only the first match. The break is needed because changing a List inside foreach
		// makes the next MoveNext throw.
		foreach (clsAssetBundleFile cABFile in _lAssetBundleFileLists)
		{
			if (cABFile._sName == sAssetBundleFileName)
			{
				_lAssetBundleFileLists.Remove(cABFile);
				break;
			}
		}

	}

	/// <summary>
	/// 特定のシリアルデータとハッシュ値が等しいかを確認する
	/// </summary>
	/// <param name="targetName">Target name.</param>
	/// <param name="targetHash">Target hash.</param>
	public bool mfCompare( string targetName, string targetHash )
	{
		// True only if a single entry has both the name and the hash. For example, "a" stored with
		// hash "x" and queried with hash "y" gives false.
		bool _b_update = false;
		foreach (clsAssetBundleFile cABFile in _lAssetBundleFileLists)
		{
			
			if ( cABFile._sName == targetName && cABFile._sHashCode == targetHash )
			{
				_b_update = true;
				break;			
			}
		}

		if (_b_update == false)
			return false;

		return true;
	}//compare

	//ダウンロードしたAssetBundle情報とAssetListの情報を照らし合わせ、AssetListを更新する
	/*!
	 *	@param	比較する
	 *	@details	AssetListに反映させちゃう
	*/
	public bool mfCompareAndUpdate(clsAssetBundleFileList cABFList)
	{
		// Each incoming entry must exist here with the same name and hash, while this list may
		// hold extra entries. For example, with here {a:1, b:2, c:3}, incoming {a:1, b:2} gives
		// true and incoming {a:1, b:9} gives false. An empty incoming list passes and copies the
		// header.
		bool _b_update = false;
		//イテレート回す
		foreach (clsAssetBundleFile cABFile in cABFList._lAssetBundleFileLists)
		{
			// Reset for each incoming entry, so every entry must find its own match.
			_b_update = false;
			//検索のイテレートを回す
			foreach (clsAssetBundleFile _cABFile in _lAssetBundleFileLists)
			{
				//入っているAssetBundleFileに一致するものがあるか見てみる
				if (_cABFile._sName == cABFile._sName && _cABFile._sHashCode == cABFile._sHashCode)
				{
					_b_update = true;
					break;
				}
			}				

			//一つだめだったら終了する.
			if (_b_update == false)
			{
				// Returns at the first entry with no match, leaving the header fields unchanged.
				return false;
			}
		}

		//入っている情報が同じだったら、
		_sHashCode = cABFList._sHashCode;		//!< AssetListのHashCode.
		// Only the header fields are copied. The entry list itself is never changed by this
		// method.
		_iVersion = cABFList._iVersion;			//!< AssetListのVersion.
		_sDate = cABFList._sDate;				//!< 製作日
		_sName = cABFList._sName;				//!< このリストの名前
		_sPlatform = cABFList._sPlatform;		//!< 対応プラットフォーム名.	
		return true;
	}

	//ダウンロード済みのAssetBundleFileをListの末尾に入れる
	public void mfAddAssetBundleFile(clsAssetBundleFile cABFile)
	{
		// Appends without a duplicate check, so later name lookups find the earlier entry first.
		_lAssetBundleFileLists.Add(cABFile);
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


} // clsAssetBundleFileList
