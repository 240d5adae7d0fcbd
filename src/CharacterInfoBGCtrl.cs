/*
 * Loads the viewed character's background once in Start and raises IsCompleteLoad when done, so
 * screen setup can poll it before showing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラクター情報画面の背景. 表示中のキャラの背景を読み込む.
/// </summary>
public class CharacterInfoBGCtrl : MonoBehaviour
{
	[SerializeField]
	private Image m_BGImage;

	/// <summary>背景の読み込みが終わったか</summary>
	public bool IsCompleteLoad { get; private set; }

	private void Start()
	{
		// 背景の設定が無ければ読み込む物が無いので完了
		string bgId = SVO.on_view_chara == null ? null : SVO.on_view_chara.background_id;
		if (string.IsNullOrEmpty(bgId) || m_BGImage == null)
		{
			IsCompleteLoad = true;
			return;
		}
		// IsCompleteLoad stays false until the loader calls back.
		ResourceUtil.LoadBackground(bgId, (sprite) =>
		{
			m_BGImage.sprite = sprite;
			IsCompleteLoad = true;
		});
	}
}
