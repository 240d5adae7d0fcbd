using UnityEngine;

/// <summary>
/// アドベンチャー画面のボタン(スキップ/オート/ログ/非表示/設定). オートボタンは押すたびに画像を入れ替える.
/// </summary>
public class AdventureButtonCtrl : ButtonCtrl
{
	/// <summary>
	/// 入れ替え先の画像
	/// </summary>
	[SerializeField]
	protected Sprite m_FlipSprite = null;

	/// <summary>
	/// 今の画像と入れ替え先の画像を入れ替える.
	/// </summary>
	public void FlipImages()
	{
		Sprite sprite = m_Image.sprite;
		m_Image.sprite = m_FlipSprite;
		m_FlipSprite = sprite;
	}
}
