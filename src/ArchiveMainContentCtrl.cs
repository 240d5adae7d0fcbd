/*
 * Binds one menu button to a type number: Init sets the label, and a click passes that type to the
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ArchiveMainContentCtrl : MonoBehaviour
{
	[SerializeField]
	private ButtonCtrl m_ButtonCtrl = null;

	private int m_Type;
	
	public void Init(int type, string buttonText, Action<int> callback)
	{
		m_Type = type;
		
		// ボタンのテキスト設定
		m_ButtonCtrl.SetTitle(buttonText);
		// コールバック設定
		m_ButtonCtrl.SetOnPointerClickCallback(() =>
		{
			callback(m_Type);
		}, null);
	}
}
