/*
 * Sets up a fixed set of menu buttons from a list of labels, one label per button. A null or empty
 * list, or any count mismatch, logs an error and leaves every button untouched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArchiveMainListCtrl : QuestBaseListCtrl {
	// リストコンテンツ
	[SerializeField]
	[Header("メインリストコンテンツ")]
	private ArchiveMainContentCtrl[] m_ContentList = new ArchiveMainContentCtrl[3];

	// debugHelper
	private BaseDebug m_BaseDebug = new BaseDebug();
	
	public void Init(List<string> buttonTextList, Action<int> contentCallback)
	{
		if (buttonTextList == null || buttonTextList.Count <= 0)
		{
			m_BaseDebug.LogError("テキストリストが空です");
			return;
		}

		if (m_ContentList == null || m_ContentList.Length <= 0)
		{
			m_BaseDebug.LogError("ボタンリストが空です");
			return;
		}

		if (buttonTextList.Count != m_ContentList.Length)
		{
			m_BaseDebug.LogErrorFormat("引数のテキスト数とボタン数が一致しません。textCount:{0}, buttonCount:{1}", buttonTextList.Count, m_ContentList.Length);
			return;
		}

		// Each button gets its position as its type, so clicking the second button passes 1 to
		// contentCallback.
		for (int i = 0; i < m_ContentList.Length; i++)
		{
			// 初期化
			m_ContentList[i].Init(i, buttonTextList[i], contentCallback);
		}
	}
}
