using UnityEngine;

/// <summary>
/// キャラ情報画面:心の中でつぶやく用レイヤー
/// </summary>
public class CharacterInfoLayerCtrl : MonoBehaviour
{
	/// <summary>
	/// メインの背景
	/// </summary>
	[SerializeField]
	public RectTransform m_MainBGRectTransform;

	/// <summary>
	/// メインのダイヤログ画像
	/// </summary>
	[SerializeField]
	public RectTransform m_MainDialogRectTransform;

	/// <summary>
	/// 背景
	/// </summary>
	[SerializeField]
	public RectTransform m_BGRectTransform;

	/// <summary>
	/// キャラ
	/// </summary>
	[SerializeField]
	public RectTransform m_CharacterRectTransform;

	/// <summary>
	/// 入力
	/// </summary>
	[SerializeField]
	public RectTransform m_InputRectTransform;

	/// <summary>
	/// UIルートTransform
	/// </summary>
	[SerializeField]
	public RectTransform m_UIRectTransform;

	/// <summary>
	/// ボタン
	/// </summary>
	[SerializeField]
	public RectTransform m_ButtonRectTransform;

	/// <summary>
	/// Like the other fields, this is public and set in the Inspector. Other code reads these
	/// transforms directly.
	/// </summary>
	[SerializeField]
	public RectTransform m_DialogItemsTransform;

	[SerializeField]
	public RectTransform m_MessageRectTransform;
}
