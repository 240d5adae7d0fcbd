using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ショップの手前の背景（カウンター）. Init で画像を読み込み、IsFinishedLoad で終わりを知らせる.
/// </summary>
public class ShopFrontBackGroundCtrl : MonoBehaviour
{
	[SerializeField]
	private Image m_Image;

	/// <summary>背景ID（空なら読み込む物は無い）</summary>
	[SerializeField]
	private string m_BackgroundId;

	private bool m_IsFinishedLoad;

	public void Init()
	{
		m_IsFinishedLoad = false;
		if (string.IsNullOrEmpty(m_BackgroundId) || m_Image == null)
		{
			m_IsFinishedLoad = true;
			return;
		}
		ResourceUtil.LoadBackground(m_BackgroundId, (sprite) =>
		{
			m_Image.sprite = sprite;
			m_IsFinishedLoad = true;
		});
	}

	public bool IsFinishedLoad()
	{
		return m_IsFinishedLoad;
	}
}
