/*
 * Shows a background through two stacked UI Images: slot 0 holds the displayed background and slot
 * 1 the incoming one. mfSetImage either swaps at once, starts a cross-fade when slot 0 is visible,
 * or starts a fade-in otherwise. Update then calls mfFadeTask every frame. It raises slot 1's
 * alpha, lowers slot 0's alpha during a cross-fade, and finally copies slot 1's sprite into slot 0
 * and hides slot 1. _eFadeMode, _fAlpha and _tIsRegist hold the shared state, and mfIsFade lets
 * callers wait until the transition ends.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 背景クロスフェード表示.
/// </summary>
public class AdventureCrossImage : MonoBehaviour
{
	// ============================================================
	// フェード状態
	// ============================================================
	private enum enFadeMode
	{
		eNone = 0,			//!<フェードなし.
		eCrossFade_Step01,	//!<クロスフェードstep01.
		eCrossFade_Step02,	//!<クロスフェードstep02.
		eFadeIn,			//!<フェードイン.
	};
	
	// ============================================================
	// コンポーネント
	// ============================================================
	[SerializeField]
	public	UnityEngine.UI.Image[]	m_Images;

	// ============================================================
	// 定数
	// ============================================================
	// フェード状態
	private const float _fFadeAdd = 0.5f;
	/// <summary>
	/// Alpha changes per call of mfFadeTask, once per frame, and does not scale with frame time:
	/// 0.5 reaches full in 2 frames and 0.25 takes 4.
	/// </summary>
	private const float _fFadeSub = 0.25f;
	
	// ============================================================
	// メンバ変数
	// ============================================================
	// フェード状態.
	private enFadeMode	_eFadeMode;
	/// <summary>
	/// Alpha of whichever image is currently fading; 1 when no fade runs.
	/// </summary>
	private float		_fAlpha = 1f;
	/// <summary>
	/// One flag per image slot, set when a sprite has been given to it; mfSetDisp(true) reshows
	/// slot 0 only if its flag is set.
	/// </summary>
	private bool[]		_tIsRegist = new bool[2];	// 登録されているか.

	// ============================================================
	// 初期化関係
	// ============================================================

    /// <summary>
	/// 初期化.
	/// </summary>
	void Start ()
	{
	}
	
	/// <summary>
	/// 更新.
	/// </summary>
	void Update ()
	{
		// The fade advances a fixed step each frame, so its duration in seconds depends on the
		// frame rate.
		mfFadeTask();
	}
	
	/// <summary>
	/// Positionの変更.
	/// </summary>
	public void mfSetPosition(Vector2 sPos)
	{
		this.transform.localPosition = sPos;
	}
	
	/// <summary>
	/// 背景変更
	/// @param	sSprTmp		スプライト画像
	/// @param	tIsQuick	即座に変えるか
	/// </summary>
	public void mfSetImage(Sprite sSprTmp, bool tIsQuick)
	{
		// 即座に変更.
		if(tIsQuick)
		{
			// Slot 0 takes the sprite directly, slot 1 is emptied, and any running fade is
			// cancelled.
			m_Images[0].gameObject.SetActive(true);
			m_Images[0].color = Color.white;
			m_Images[0].sprite = sSprTmp;
			m_Images[0].SetNativeSize();
			_tIsRegist[0] = true;
			m_Images[1].gameObject.SetActive(false);
			m_Images[1].sprite = null;
			m_Images[1].color = Color.white;
			_eFadeMode = enFadeMode.eNone;
			_fAlpha = 1;
		}
		// クロスフェード
		else if(mfIsDisp())
		{
			// A cross-fade is only used while slot 0 is active. Slot 1 starts transparent on top
			// and fades in over the current background.
			_eFadeMode = enFadeMode.eCrossFade_Step01;
			m_Images[1].gameObject.SetActive(true);
			m_Images[1].color = new Color(1, 1, 1, 0);
			m_Images[1].sprite = sSprTmp;
			m_Images[1].SetNativeSize();
			_tIsRegist[1] = true;
			_fAlpha = 0;
		}
		// フェードイン.
		else
		{
			// With nothing shown, only slot 1 fades in, using the slower 0.25 step.
			_eFadeMode = enFadeMode.eFadeIn;
			m_Images[1].gameObject.SetActive(true);
			m_Images[1].color = new Color(1, 1, 1, 0);
			m_Images[1].sprite = sSprTmp;
			m_Images[1].SetNativeSize();
			_tIsRegist[1] = true;
			_fAlpha = 0;
		}
	}

	/// <summary>
	/// 背景を初期化.
	/// </summary>
	public void mfClear()
	{
		// Resets every slot to hidden, spriteless and opaque white. The next mfSetImage then takes
		// the fade-in path, because mfIsDisp reports false.
		for(int i=0; i<m_Images.Length; ++i)
		{
			m_Images[i].gameObject.SetActive(false);
			m_Images[i].sprite = null;
			m_Images[i].color = Color.white;
			_tIsRegist[i] = false;
		}
		_fAlpha	= 1;
		_eFadeMode	= enFadeMode.eNone;
	}

	/// <summary>
	/// 表示.
	/// </summary>
	/// @retval	true	表示中
	public bool mfIsDisp()
	{
		// Only slot 0's own active flag counts; an image still fading in on slot 1 does not.
		return m_Images[0].gameObject.activeSelf;
	}
	
	/// <summary>
	/// 表示状態の変更.
	/// </summary>
	public void mfSetDisp(bool tGoDisp)
	{
		if(tGoDisp)
		{
			// Skips showing when slot 0 never received a sprite, so it stays hidden.
			if(_tIsRegist[0])
			{
				m_Images[0].gameObject.SetActive(true);
				m_Images[0].color = Color.white;
			}
		}
		else
		{
			m_Images[0].gameObject.SetActive(false);
			m_Images[0].color = new Color(1, 1, 1, 0);
		}
	}

	/// <summary>
	/// フェード中か.
	/// </summary>
	/// @retval	true	表示中
	public bool mfIsFade()
	{
		if(enFadeMode.eNone != _eFadeMode)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// フェードの管理.
	/// </summary>
	private void mfFadeTask()
	{
		// クロスフェード.
		if(_eFadeMode == enFadeMode.eCrossFade_Step01)
		{
			// Step01 trace: alpha 0 → 0.5 on frame 1, then 1.0 on frame 2, which makes slot 1
			// opaque and switches to Step02. The next block is a plain if, not an else if, so
			// Step02 begins in that same frame.
			_fAlpha += _fFadeAdd;
			if(1>_fAlpha)
			{
				m_Images[1].color = new Color(1, 1, 1, _fAlpha);
			}
			else
			{
				m_Images[1].color = Color.white;
				_eFadeMode = enFadeMode.eCrossFade_Step02;
				_fAlpha = 1;
			}
		}

		// クロスフェード.
		if(_eFadeMode == enFadeMode.eCrossFade_Step02)
		{
			// Slot 0 fades out behind the now opaque slot 1: 1 → 0.75 → 0.5 → 0.25, and the swap
			// happens when alpha reaches 0.
			_fAlpha -= _fFadeSub;
			if(0<_fAlpha)
			{
				m_Images[0].color = new Color(1, 1, 1, _fAlpha);
			}
			else
			{
				// Moves slot 1's sprite into slot 0 at full opacity and hides slot 1, so the
				// picture on screen does not change at the swap.
				m_Images[0].gameObject.SetActive(true);
				m_Images[0].sprite = m_Images[1].sprite;
				m_Images[0].SetNativeSize();
				m_Images[0].color = Color.white;
				_tIsRegist[0] = true;

				m_Images[1].gameObject.SetActive(false);
				m_Images[1].sprite = null;
				m_Images[1].color = Color.white;
				_tIsRegist[1] = true;
				_eFadeMode = enFadeMode.eNone;
			}
		}
		// フェードイン.
		else if(_eFadeMode == enFadeMode.eFadeIn)
		{
			// Fade-in trace: 0.25, 0.5 and 0.75 are shown on slot 1, and on the fourth frame 1.0
			// triggers the swap into slot 0.
			_fAlpha += _fFadeSub;
			if(1 > _fAlpha)
			{
				m_Images[1].color = new Color(1, 1, 1, _fAlpha);
			}
			else
			{
				m_Images[0].gameObject.SetActive(true);
				m_Images[0].sprite = m_Images[1].sprite;
				m_Images[0].SetNativeSize();
				m_Images[0].color = Color.white;
				_tIsRegist[0] = true;

				m_Images[1].gameObject.SetActive(false);
				m_Images[1].sprite = null;
				m_Images[1].color = Color.white;
				_eFadeMode = enFadeMode.eNone;
				_fAlpha = 1;
			}
		}
	}

	// ============================================================
	// 解放
	// ============================================================
	
	/// <summary>
	/// Destroy直前処理.
	/// 背景アセットから直接読み出す方式に変更した為、必要不必要は流動的.
	/// </summary>
	void OnDestroy()
	{
		// Unity's == reports destroyed objects as null, so images already destroyed along with the
		// hierarchy are skipped.
		for(int i=0; i<m_Images.Length; ++i)
		{
			if(m_Images[i] != null)
			{
				m_Images[i].sprite = null;
			}
		}
	}
}
