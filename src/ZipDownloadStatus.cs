/*
 * Keeps the resume point of the zip download flow as one int in player prefs. When nothing is
 * saved it returns the first step. Set saves at once, so the value survives the app being killed.
 */
using UnityEngine;

/// <summary>
/// Zip ダウンロードの進み具合（PlayerPrefs に保存するので、途中でアプリを落としても続きから再開できる）
/// </summary>
public class ZipDownloadStatus : MonoBehaviour
{
	private const string PREFS_KEY = "ZipDownloadStatus";

	/// <summary>
	/// The values rise in the order the steps run.
	/// </summary>
	public const int NEED_DOWNLOAD_ZIP_LIST		= 0;	// Zip リストの取得から
	public const int NEED_AUTHORITY				= 1;	// 保存の許可とダウンロードから
	public const int NEED_EXTRACT				= 2;	// 解凍から
	public const int NEED_DOWNLOAD_ASSET_INFO	= 3;	// アセット情報の取得から
	public const int FINISHED_ASSET_ONE_INFO	= 4;	// 済み

	public int Get()
	{
		return PlayerPrefsEx.GetInt(PREFS_KEY, NEED_DOWNLOAD_ZIP_LIST);
	}

	public void Set(int a_Status)
	{
		PlayerPrefsEx.SetInt(PREFS_KEY, a_Status);
		PlayerPrefsEx.Save();
	}
}
