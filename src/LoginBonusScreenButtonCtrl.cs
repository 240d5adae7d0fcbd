/*
 * Makes the full-screen login bonus button clickable: Init turns on raycasts for the background
 * image and registers the given action as the click callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>ログインボーナスシーンのスクリーンボタン</summary>
public class LoginBonusScreenButtonCtrl : MonoBehaviour {
	[SerializeField] private Image m_ScreenBg;
	[SerializeField] private ButtonCtrl m_ScreenButton;

	//=========================================================================
	// public 初期化
	//=========================================================================
	public void Init( Action action ) {
		m_ScreenBg.raycastTarget = true;
		m_ScreenButton.SetOnPointerClickCallback( action, null );
	}
}
