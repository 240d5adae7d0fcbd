/*
 * Cut-in that runs on unscaled time, so it keeps going while game time is slowed or stopped. It
 * shows a face from a Spine prefab or a sprite at facePos, can shake the battle camera, and ends
 * through the base end rules.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// カットイン演出。顔（Spine か画像）を出し、アニメの終わりか表示時間で終わる。
/// </summary>
public class BattleEffectCutIn : BattleEffectBase
{
	[SerializeField]
	protected Transform m_FaceParent;
	[SerializeField]
	protected Image m_FaceImage;
	/// <summary>アニメが無い時の表示時間</summary>
	[SerializeField]
	protected float m_ShowTime = 1.5f;

	public virtual void Show(SkeletonAnimation facePrefab, Sprite faceSprite, Vector2 facePos, string formChangeName, float stopInvalidTime, bool isLeft, bool isVib, Action<BattleEffectBase> onComplete)
	{
		// No animation id is passed, so Init plays nothing. isLeft gives sign -1, which mirrors
		// the x scale and the z rotation.
		Init(null, 1f, 1f, 0f, Vector3.zero, Vector3.zero, isLeft ? -1 : 1, BattleDefine.EFFECT_TURN_TYPE.NON, Vector3.one, Color.white, null, false, false, onComplete);
		UseNoScaleTime = true;
		// Without an animation, the effect ends after m_ShowTime seconds; otherwise DestroyTime is
		// left as it was.
		if (m_SkeletonAnim == null)
		{
			DestroyTime = m_ShowTime;
		}
		if (facePrefab != null)
		{
			// The face is created after Init has already looked up the SkeletonAnimation, so the
			// face is never taken as the effect's own animation.
			SkeletonAnimation face = Instantiate(facePrefab);
			// Passing false keeps the face's local transform, so facePos is relative to the face
			// parent.
			face.transform.SetParent(m_FaceParent != null ? m_FaceParent : transform, false);
			face.transform.localPosition = facePos;
		}
		if (faceSprite != null && m_FaceImage != null)
		{
			m_FaceImage.sprite = faceSprite;
			m_FaceImage.rectTransform.anchoredPosition = facePos;
		}
		if (isVib && SQ_BattleCtrl.Instance.BattleCamera != null)
		{
			SQ_BattleCtrl.Instance.BattleCamera.SetVib(new Vector3(0f, 0.3f, 0f), 0.5f);
		}
	}
}
