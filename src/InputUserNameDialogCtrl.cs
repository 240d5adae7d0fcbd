using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新規プレイヤーの名前入力ダイアログ。決定ボタンで Init のコールバックを呼ぶ
/// </summary>
public class InputUserNameDialogCtrl : StandardDialogCtrl
{
	[SerializeField]
	private InputField m_InputField;

	/// <summary>
	/// 開くときにSEを鳴らすか
	/// </summary>
	public void SetPlayOpenSe(bool a_IsPlay)
	{
		SetUseCustomSE(!a_IsPlay);
	}

	/// <summary>
	/// 空白以外の文字が入力されているか
	/// </summary>
	public bool IsInputtedName()
	{
		return !string.IsNullOrEmpty(GetInputtedUserName().Trim());
	}

	public string GetInputtedUserName()
	{
		return m_InputField.text ?? string.Empty;
	}
}
