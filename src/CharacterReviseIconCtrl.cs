/*
 * One soul icon on a sheet. Make shows the released mark from the release flag, and a click passes
 * this icon itself so the handler knows which one was pressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 魂シートの魂一つ. 解放済みかを表示し、押すと自分をコールバックへ渡す.
/// </summary>
public class CharacterReviseIconCtrl : MonoBehaviour
{
	[SerializeField]
	private ButtonCtrl m_ButtonCtrl;

	/// <summary>解放済みの時に出す物</summary>
	[SerializeField]
	private GameObject m_ReleaseObject;

	public void Make(SoulSheetVO.SoulRelease a_SoulRelease)
	{
		if (m_ReleaseObject != null) m_ReleaseObject.SetActive(a_SoulRelease.release);
	}

	public void SetOnClickCallback(Action<CharacterReviseIconCtrl> a_Callback)
	{
		m_ButtonCtrl.SetOnPointerClickCallback(() => { if (a_Callback != null) a_Callback(this); });
	}
}
