/*
 * Makes one character layer hop vertically: mfShakeJumpRq starts a 10-frame counter, and each
 * Update lifts the layer along half a sine wave above a stored base height until it lands back on
 * it.
 */
using UnityEngine;

/// <summary>
/// キャラクター立ち絵の1レイヤー. 画像の切り替えは AdventureCrossImage が行い、ここはジャンプ(縦揺れ)を受け持つ.
/// </summary>
public class AdventureCharLayerCtrl : MonoBehaviour
{
	/// <summary>
	/// ジャンプの高さ
	/// </summary>
	private const float _JUMP_HEIGHT = 30f;
	/// <summary>
	/// ジャンプにかかるフレーム数
	/// </summary>
	private const int _JUMP_FRAME = 10;

	[SerializeField]
	public AdventureCrossImage m_CrossImage;

	private int m_JumpFrame = 0;
	private float m_BaseY;

	/// <summary>
	/// ジャンプ開始リクエスト. ジャンプ中なら最初からやり直す.
	/// </summary>
	public void mfShakeJumpRq()
	{
		// The base height is captured only when no jump is running, so a restart in mid-air still
		// lands on the original position instead of the raised one.
		if (m_JumpFrame == 0) {
			m_BaseY = transform.localPosition.y;
		}
		m_JumpFrame = _JUMP_FRAME;
	}

	private void Update()
	{
		if (m_JumpFrame <= 0) {
			return;
		}
		m_JumpFrame--;
		Vector3 pos = transform.localPosition;
		// The offset is 30 × sin(π × elapsed / 10). The first frame gives about 9.3, elapsed 5
		// gives the 30 peak, and elapsed 10 gives sin(π) = 0, so the last frame restores the base
		// height.
		pos.y = m_BaseY + _JUMP_HEIGHT * Mathf.Sin(Mathf.PI * (_JUMP_FRAME - m_JumpFrame) / _JUMP_FRAME);
		transform.localPosition = pos;
	}
}
