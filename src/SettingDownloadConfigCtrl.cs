/*
 * Wires the settings screen's full-download button to the callback given to Init.
 */
using UnityEngine;

/// <summary>
/// 設定画面の「全データをダウンロード」ボタン
/// </summary>
public class SettingDownloadConfigCtrl : MonoBehaviour
{
	[SerializeField]
	private ButtonCtrl m_DownloadButton;

	public void Init(System.Action downloadButtonCallback)
	{
		m_DownloadButton.SetOnPointerClickCallback(downloadButtonCallback);
	}
}
