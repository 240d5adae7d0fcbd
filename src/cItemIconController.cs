/*
 * Sets the icon's frame, element badge, status mark, count and tint at once, then loads the
 * picture asynchronously through ResourceUtil. Characters use the character loader and every other
 * type uses the item loader. The last type and id are stored so that a load finishing after a
 * newer Initialize is dropped, which matters because icons are reused from the pool. The tint
 * depends on the chosen color and the disabled flag, and the disabled flag wins.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アイテム・キャラ・アクセサリ・通貨のアイコン。cItemIconPoolManager から借りて使う。
/// Initialize で種別と ID から画像を読み、レアリティ枠・属性・状態（装備中など）・個数を表示する
/// </summary>
public class cItemIconController : MonoBehaviour
{
	[SerializeField]
	private Image m_IconImage = null;				// アイコン画像
	[SerializeField]
	private Image m_FrameImage = null;				// レアリティ枠
	[SerializeField]
	private Sprite[] m_FrameSprites = null;			// レアリティ枠（RarityType / 10 の順）
	[SerializeField]
	private Image m_ElementImage = null;			// 属性
	[SerializeField]
	private Sprite[] m_ElementSprites = null;		// 属性（Element の順）
	[SerializeField]
	private GameObject[] m_StatusObjects = null;	// 状態の印（CharacterStatusType の順）
	[SerializeField]
	private GameObject m_ItemCountObject = null;	// 個数の表示
	[SerializeField]
	private Text m_ItemCountText = null;			// 個数
	[SerializeField]
	private Color m_DisabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);	// 使えないときの色

	/// <summary>
	/// Type and id from the latest Initialize, compared with the captured arguments when a load
	/// completes.
	/// </summary>
	private ItemType m_ItemType;
	private string m_Id;
	/// <summary>
	/// The chosen tint, applied whenever the icon is not disabled.
	/// </summary>
	private Color m_Color = Color.white;
	private bool m_IsDisabled;

	/// <summary>
	/// アイコンを設定する。画像を読み終えたら a_Callback を呼ぶ
	/// </summary>
	/// <param name="a_Type">種別</param>
	/// <param name="a_Id">ID（通貨は OutGameConst.gold_coin など）</param>
	/// <param name="a_Callback">画像を読み終えたとき</param>
	/// <param name="rarity">レアリティ</param>
	/// <param name="element">属性</param>
	/// <param name="charaType">キャラ種別</param>
	/// <param name="status">状態（装備中など）</param>
	/// <param name="costumeId">キャラの衣装（空なら通常）</param>
	/// <param name="faceType">キャラの顔の種類</param>
	/// <param name="isDisabled">使えない表示にするか</param>
	public void Initialize(ItemType a_Type, string a_Id, Action a_Callback = null,
		RarityType rarity = RarityType.NON, Element element = Element.NON, CharacterType charaType = CharacterType.UNDEFINED,
		CharacterStatusType status = CharacterStatusType.None, string costumeId = "", string faceType = "normal", bool isDisabled = false)
	{
		m_ItemType = a_Type;
		m_Id = a_Id;

		SetFrame(rarity);
		// Only characters and the two accessory types can show an element badge; every other type
		// always hides it.
		SetElement(a_Type == ItemType.CHARA || a_Type == ItemType.ACCESSORY_SKILL || a_Type == ItemType.ACCESSORY_EQUIPMENT ? element : Element.NON);
		SetStatus(status);
		// Every Initialize hides the count, so a reused icon must call SetItemCount again to show
		// one.
		SetActiveItemCountObject(false);
		SetDisabledColor(isDisabled);

		Action<Sprite> onLoaded = (Sprite sprite) =>
		{
			// 読み込み中に別のIDで設定し直されたら古い画像は使わない
			if (this == null || m_Id != a_Id || m_ItemType != a_Type)
			{
				return;
			}
			if (m_IconImage != null)
			{
				m_IconImage.sprite = sprite;
			}
			if (a_Callback != null)
			{
				a_Callback();
			}
		};

		if (a_Type == ItemType.CHARA)
		{
			ResourceUtil.LoadCharaIconSprite(a_Id, onLoaded, true);
		}
		else
		{
			ResourceUtil.LoadItemIconSprite(a_Id, onLoaded);
		}
	}

	/// <summary>
	/// 種別を番号で渡す Initialize
	/// </summary>
	public void Initialize(int a_Type, string a_Id, Action a_Callback = null,
		RarityType rarity = RarityType.NON, Element element = Element.NON, CharacterType charaType = CharacterType.UNDEFINED,
		CharacterStatusType status = CharacterStatusType.None, string costumeId = "", string faceType = "normal", bool isDisabled = false)
	{
		// Passes every argument through unchanged, after casting the number to ItemType.
		Initialize((ItemType)a_Type, a_Id, a_Callback, rarity, element, charaType, status, costumeId, faceType, isDisabled);
	}

	/// <summary>
	/// 個数を表示する。a_IsPrefix なら「×」を付ける
	/// </summary>
	public void SetItemCount(long a_Count, bool a_IsPrefix = true)
	{
		if (m_ItemCountText != null)
		{
			// Example: 12 shows as "×12" with the prefix and "12" without it; showing a count also
			// turns the count object on.
			m_ItemCountText.text = (a_IsPrefix ? "×" : string.Empty) + a_Count;
		}
		SetActiveItemCountObject(true);
	}

	public void SetItemFontSize(int a_Size)
	{
		if (m_ItemCountText != null)
		{
			m_ItemCountText.fontSize = a_Size;
		}
	}

	public void SetActiveItemCountObject(bool a_Active)
	{
		if (m_ItemCountObject != null)
		{
			m_ItemCountObject.SetActive(a_Active);
		}
	}

	public void SetActiveRarity(bool a_Active)
	{
		if (m_FrameImage != null)
		{
			m_FrameImage.gameObject.SetActive(a_Active);
		}
	}

	/// <summary>
	/// アイコンの色
	/// </summary>
	public void SetColor(Color a_Color)
	{
		m_Color = a_Color;
		// While the icon is disabled this only stores the color; it appears once disabled is
		// cleared.
		ApplyColor();
	}

	/// <summary>
	/// 使えない表示（灰色）にするか
	/// </summary>
	public void SetDisabledColor(bool a_IsDisabled)
	{
		m_IsDisabled = a_IsDisabled;
		ApplyColor();
	}

	/// <summary>
	/// アイコンを見せるか
	/// </summary>
	public void SwitchItemIconActive(bool a_Active)
	{
		gameObject.SetActive(a_Active);
	}

	private void ApplyColor()
	{
		if (m_IconImage != null)
		{
			m_IconImage.color = m_IsDisabled ? m_DisabledColor : m_Color;
		}
	}

	private void SetFrame(RarityType a_Rarity)
	{
		if (m_FrameImage == null)
		{
			return;
		}
		// Rarity maps to a frame by tens: a value of 30 or 35 picks slot 3. Slot 0 and any slot
		// past the end of the array hide the frame.
		int index = (int)a_Rarity / 10;
		bool exists = m_FrameSprites != null && index > 0 && index < m_FrameSprites.Length;
		m_FrameImage.sprite = exists ? m_FrameSprites[index] : null;
		m_FrameImage.gameObject.SetActive(exists);
	}

	private void SetElement(Element a_Element)
	{
		if (m_ElementImage == null)
		{
			return;
		}
		int index = (int)a_Element;
		// The element's value is used as the index. NON, a missing array, or a value past the end
		// hides the badge.
		bool exists = m_ElementSprites != null && a_Element != Element.NON && index < m_ElementSprites.Length;
		m_ElementImage.sprite = exists ? m_ElementSprites[index] : null;
		m_ElementImage.gameObject.SetActive(exists);
	}

	private void SetStatus(CharacterStatusType a_Status)
	{
		if (m_StatusObjects == null)
		{
			return;
		}
		for (int i = 0; i < m_StatusObjects.Length; i++)
		{
			if (m_StatusObjects[i] != null)
			{
				// Only the mark at the status's own index is shown, and None shows no mark even if
				// its value falls inside the array.
				m_StatusObjects[i].SetActive(i == (int)a_Status && a_Status != CharacterStatusType.None);
			}
		}
	}
}
