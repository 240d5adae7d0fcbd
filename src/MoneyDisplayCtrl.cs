/*
 * Sets the money text and picks the currency icon. A given sprite wins; otherwise the sprite at
 * the button type's index is used, and an index past the array leaves the current sprite.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャ確認ダイアログの所持通貨表示. ボタンの種類に合った通貨アイコンと金額を出す.
/// </summary>
public class MoneyDisplayCtrl : MonoBehaviour
{
	[SerializeField]
	private Text m_MoneyText;

	[SerializeField]
	private Image m_CurrencyImage;

	/// <summary>ボタンの種類ごとの通貨アイコン（GachaButtonType の並び）</summary>
	[SerializeField]
	private Sprite[] m_CurrencySprites;

	/// <summary>a_CurrencyIcon があればそれを、無ければ種類のアイコンを出す</summary>
	public void Init(GachaButtonType a_GachaButtonType, string a_MoneyText, Sprite a_CurrencyIcon = null)
	{
		m_MoneyText.text = a_MoneyText;
		// Without an image, only the text is set.
		if (m_CurrencyImage == null) return;
		if (a_CurrencyIcon != null)
		{
			m_CurrencyImage.sprite = a_CurrencyIcon;
		}
		else if (m_CurrencySprites != null && (int)a_GachaButtonType < m_CurrencySprites.Length)
		{
			m_CurrencyImage.sprite = m_CurrencySprites[(int)a_GachaButtonType];
		}
	}
}
