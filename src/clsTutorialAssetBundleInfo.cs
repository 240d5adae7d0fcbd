/*! @file         clsTutorialAssetBundleInfo.cs
    @brief        アセットバンドルからロードするチュートリアル用インフォ */

using UnityEngine;

//-------------------------------------------------------------
//! @class      clsTutorialAssetBundleInfo
//! @details    アセットバンドルからロードするチュートリアル用インフォ
[System.Serializable]
public class clsTutorialAssetBundleInfo //! TutorialAssetBundleInfomation
{
	/// <summary>
	/// Names the bundle root and the file for loading tutorial content from an asset bundle.
	/// </summary>
	public string RootName;		//!< ルート名
	public string FileName;		//!< ファイル名

} // clsTutorialAssetBundleInfo
