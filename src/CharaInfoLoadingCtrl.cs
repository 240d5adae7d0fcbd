/*
 * Shows the loading panel when asked and records that as its open state; Init hides the panel and
 * clears the flag.
 */
using UnityEngine;

/// <summary>
/// データロード中に出すキャラ紹介。SetPlaySe(true) でロード中のSEを鳴らす
/// </summary>
public class CharaInfoLoadingCtrl : MonoBehaviour
{
	private bool m_IsOpen;

	public void Init()
	{
		m_IsOpen = false;
		gameObject.SetActive(false);
	}

	public void SetPlaySe(bool a_IsPlay)
	{
		if (a_IsPlay)
		{
			// Passing false does nothing, and no sound is stopped.
			SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_OPEN);
		}
	}

	public void OpenRq()
	{
		gameObject.SetActive(true);
		m_IsOpen = true;
	}

	public bool IsOpen()
	{
		return m_IsOpen;
	}
}
