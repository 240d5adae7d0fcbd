/*
 * Detects a long press on the logo screen that triggers the cache clear. OnPointerDown records the
 * start in real time. The elapsed time is refreshed on release, or whenever IsActiveClear is
 * polled while the press is still held. IsActiveClear reports true once that time reaches two
 * seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// ロゴシーンのキャッシュクリア発火用の長押し判定を行うスクリプト
/// </summary>
public class LogoCacheClearTouchCtrl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	/// <summary>
	/// 長押し判定を行う秒数
	/// </summary>
	private const float TOUCH_MAX_SEC = 2f;

	/// <summary>
	/// 画面をタッチし始めた開始時間
	/// </summary>
	private float m_TouchStartTime;

	/// <summary>
	/// 画面をタッチし始めてからの経過時間
	/// </summary>
	private float m_ElapsedTouchTime;

	/// <summary>
	/// 画面をタッチしている最中か
	/// </summary>
	private bool m_IsTouching;

	//=========================================================================
	// Public
	//=========================================================================
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {
		m_TouchStartTime = 0f;
		m_ElapsedTouchTime = 0f;
		m_IsTouching = false;
	}

	/// <summary>
	/// キャッシュクリアの長押しが完了しているか判定し、その結果を返す
	/// </summary>
	public bool IsActiveClear() {
		if( m_IsTouching ) {
			SetElapsedTouchTime();
		}

		// m_ElapsedTouchTime keeps the longest press since Init and is not reset on release. A
		// 2.1-second press therefore keeps this true after the finger lifts, while two 1.5-second
		// presses never add up.
		return m_ElapsedTouchTime >= TOUCH_MAX_SEC;
	}

	//=========================================================================
	// イベント系
	//=========================================================================
	public void OnPointerDown( PointerEventData eventData ) {
		m_TouchStartTime = Time.realtimeSinceStartup;
		m_IsTouching = true;
	}

	public void OnPointerUp( PointerEventData eventData ) {
		SetElapsedTouchTime();
		m_IsTouching = false;
	}

	//=========================================================================
	// Private
	//=========================================================================
	private void SetElapsedTouchTime() {
		// realtimeSinceStartup ignores the time scale, so the press is timed even while game time
		// is slowed or paused.
		var elapsed = Time.realtimeSinceStartup - m_TouchStartTime;
		if( m_ElapsedTouchTime < elapsed ) {
			m_ElapsedTouchTime = elapsed;
		}
	}
}
