/*
 * Fills one part row with a sprite and a click handler. The handler reads index at click time, so
 * a reused row reports the index from its latest Set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ArchivePartContentCtrl : MonoBehaviour {
	[SerializeField]
	private SlideContentCtrl m_SlideCtrl = null;
	[SerializeField]
	private ButtonCtrl m_ButtonCtrl = null;
	[SerializeField]
	private Image m_ContentImage = null;

	public int index { get; private set; }

	public void Set(int indexNo, Sprite sprite, Action<int> callback)
	{
		index = indexNo;
		
		// コンテンツへの設定
		m_ContentImage.sprite = sprite;
		
		// ボタンの設定
		m_ButtonCtrl.SetOnPointerClickCallback(() => 
		{
			callback.Invoke(index);
		}, null);
	}
	
	public SlideContentCtrl GetSlideContent()
	{
		return m_SlideCtrl;
	}
}
