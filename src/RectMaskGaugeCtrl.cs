/*
 * Shows a fill gauge by resizing this object's RectTransform, which carries a RectMask2D, over a
 * child gauge image. Init sizes the mask to twice the parent's length along one axis and places
 * the image. SetGaugeRate then scales that length by a clamped rate, and it does nothing until
 * Init has succeeded. Awake runs Init.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// RectMask2Dを利用して、ゲージが表示できるクラス
/// RectMask2DのRectTransformの大きさを変更する（縦/横）ことで残量を表示
/// </summary>
[RequireComponent( typeof( RectMask2D ) )]
public class RectMaskGaugeCtrl : MonoBehaviour
{
	#region Inspector
	[SerializeField]
	/// <summary>ゲージの親RectTransform（Wrap Content入れた方がバランス良いかも）</summary>
	private RectTransform m_ParentTransform;

	[SerializeField]
	/// <summary>ゲージ画像、Anchoredをセット</summary>
	private RectTransform m_GaugeImage;

	[SerializeField]
	/// <summary>画像の相対位置の設定用、ゲージの動きはそれにより変わる</summary>
	private bool m_Horizontal = true;

	[SerializeField]
	/// <summary>ゲージの割合</summary>
	private float m_FillRate;
	#endregion

	#region PrivateVar
	private readonly Vector2 m_CenterUnchor = new Vector2( 0.5f, 0.5f );
	private readonly Vector2 m_LeftUnchor = new Vector2( 0f, 0.5f );
	private readonly Vector2 m_BottomUnchor = new Vector2( 0.5f, 0f );
	private Vector2 m_MaskRectSize;
	private RectTransform m_Mask;
	private float m_DefaultRectLength;
	private bool m_Initialized;
	#endregion

	void Awake()
	{
		Init();
	}

	public void Init()
	{
		// Without both references Init returns before setting m_Initialized, so every later
		// SetGaugeRate call is ignored.
		if ( m_ParentTransform == null || m_GaugeImage == null )
		return;

		//デフォルトは1で初期化、0にしたい場合はgameObjectをfalseにしてからInitしましょう
		m_FillRate = 1.0f;

		m_Mask = GetComponent<RectTransform>();

		//説明を分かり易くさせる為に、上と右にマージンをとって説明
		//ゲージマスクの基本設定
		//  Pivot→Center
		//  AnchoredPosition
		//    X→(-m_ParentTransform.sizeDeltaX/2) > 値が数種類あるので /2
		//    Y→0
		//  Size
		//    X→(m_ParentTransform.sizeDeltaX*2) > 縦 or 横、それぞれどちらかが2倍になるようにしています
		//    Y→m_ParentTransform.sizeDeltaY
		//
		//ゲージ画像(子オブジェクト)は親ができていれば作り方は外で
		//ゲージの制御、挙動は全てこの中で確立してしまう（吹っ飛ぶと拡大率が変わるのを同時処理したい場合などもSetGaugeRateが便利かと
		if ( m_Horizontal )
		{
			m_Mask.pivot = m_CenterUnchor;
			// The length is doubled because the pivot stays centred and each edge moves by half of
			// any size change: a parent 200 wide gives a mask of 400, and rate 0 shrinks it to 0,
			// moving each edge 200.
			m_MaskRectSize = new Vector2( m_ParentTransform.sizeDelta.x * 2, m_ParentTransform.sizeDelta.y );
			m_Mask.sizeDelta = m_MaskRectSize;
			m_Mask.anchoredPosition = new Vector2( -m_ParentTransform.sizeDelta.x / 2, 0 );
			// This full length is the base SetGaugeRate multiplies; the mask now shows rate 1,
			// matching the reset m_FillRate.
			m_DefaultRectLength = m_Mask.sizeDelta.x;

			//ゲージ画像の基本設定(横)
			//  Pivot→Left
			//  AnchoredPosition
			//    X→0
			//    Y→0
			//  Size
			//    X→親の長さで固定 m_ParentTransform.sizeDelta.x
			//  縦の長さはお好みで
			m_GaugeImage.pivot = m_LeftUnchor;
			// The image is as wide as the parent, the same distance a mask edge travels from rate
			// 1 to 0.
			m_GaugeImage.sizeDelta = new Vector2(m_ParentTransform.sizeDelta.x, m_GaugeImage.sizeDelta.y);
			m_GaugeImage.anchoredPosition = Vector2.zero;
		}
		else
		{
			m_Mask.pivot = m_CenterUnchor;
			m_MaskRectSize = new Vector2(m_ParentTransform.sizeDelta.x, m_ParentTransform.sizeDelta.y * 2);
			m_Mask.sizeDelta = m_MaskRectSize;
			m_Mask.anchoredPosition = new Vector2(0,(-m_ParentTransform.sizeDelta.y / 2));
			m_DefaultRectLength = m_Mask.sizeDelta.y;

			//ゲージ画像の基本設定(縦)
			//  Pivot→Bottom
			//  AnchoredPosition
			//    X→0
			//    Y→0
			//  Size
			//    Y→親の長さで固定 m_ParentTransform.sizeDelta.y
			//  横の長さはお好みで
			m_GaugeImage.pivot = m_BottomUnchor;
			m_GaugeImage.sizeDelta = new Vector2(m_GaugeImage.sizeDelta.x, m_ParentTransform.sizeDelta.y);
			m_GaugeImage.anchoredPosition = Vector2.zero;
		}
		m_Initialized = true;
	}
	
	/// <summary>ゲージの割合、引数のrateで指定した割合に瞬間的に変わる</summary>
	public void SetGaugeRate( float rate )
	{
		if ( !m_Initialized ) return;

		// Out-of-range rates are clamped, so 1.5 shows a full gauge and -0.2 an empty one.
		m_FillRate = Mathf.Clamp01( rate );

		if ( m_Horizontal )
		{
			// Only the fill axis changes: a base of 400 at rate 0.25 gives 100.
			m_MaskRectSize.x = m_DefaultRectLength * m_FillRate;
		}
		else
		{
			m_MaskRectSize.y = m_DefaultRectLength * m_FillRate;
		}

		m_Mask.sizeDelta = m_MaskRectSize;
	}
}
