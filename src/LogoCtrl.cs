/*
 * Runs one logo through a timed state machine driven by Update. Run starts the fade-in, and the
 * fade-in, display and fade-out times each move it on to the next mode until FINISH. Every mode
 * change resets the elapsed time, and entering NONE or FINISH hides the logo. SkipOn jumps to
 * fade-out from fade-in or display only.
 */
using UnityEngine;

/// <summary>
/// ロゴ1枚の表示。Run でフェードイン、表示、フェードアウトと進み FINISH で止まる。
/// SkipOn で表示中のロゴをそこからフェードアウトさせる
/// </summary>
public class LogoCtrl : MonoBehaviour
{
	public enum MODE
	{
		NONE,		// 未再生
		FADE_IN,	// フェードイン
		DISPLAY,	// 表示
		FADE_OUT,	// フェードアウト
		FINISH,		// 終了
	}

	[SerializeField]
	private CanvasGroup m_CanvasGroup = null;

	[SerializeField]
	private float m_FadeInTime = 0.5f;

	[SerializeField]
	private float m_DisplayTime = 1.5f;

	[SerializeField]
	private float m_FadeOutTime = 0.5f;

	private MODE m_Mode = MODE.NONE;
	private float m_StateTime;

	private void Awake()
	{
		// Starts hidden so nothing shows before Run is called.
		SetAlpha(0f);
	}

	/// <summary>
	/// 再生を始める
	/// </summary>
	public void Run()
	{
		ModeChange(MODE.FADE_IN);
	}

	public bool IsFinish()
	{
		return m_Mode == MODE.FINISH;
	}

	public bool IsFinishOrNone()
	{
		return m_Mode == MODE.FINISH || m_Mode == MODE.NONE;
	}

	/// <summary>
	/// スキップ。表示中ならフェードアウトへ進める
	/// </summary>
	public void SkipOn()
	{
		if (m_Mode == MODE.FADE_IN || m_Mode == MODE.DISPLAY)
		{
			ModeChange(MODE.FADE_OUT);
		}
	}

	public void ModeChange(MODE a_Mode)
	{
		m_Mode = a_Mode;
		m_StateTime = 0f;
		if (a_Mode == MODE.FINISH || a_Mode == MODE.NONE)
		{
			SetAlpha(0f);
		}
	}

	private void Update()
	{
		m_StateTime += Time.deltaTime;
		switch (m_Mode)
		{
		case MODE.FADE_IN:
			SetAlpha(Rate(m_FadeInTime));
			if (m_StateTime >= m_FadeInTime)
			{
				ModeChange(MODE.DISPLAY);
			}
			break;

		case MODE.DISPLAY:
			SetAlpha(1f);
			if (m_StateTime >= m_DisplayTime)
			{
				ModeChange(MODE.FADE_OUT);
			}
			break;

		case MODE.FADE_OUT:
			// Taking the smaller of the current and the fading alpha stops a skip during fade-in
			// from jumping brighter: skipped at alpha 0.3, the logo stays at 0.3 until 1 minus the
			// rate falls below it, at 70% of the fade-out time.
			SetAlpha(Mathf.Min(GetAlpha(), 1f - Rate(m_FadeOutTime)));
			if (m_StateTime >= m_FadeOutTime)
			{
				ModeChange(MODE.FINISH);
			}
			break;
		}
	}

	private float Rate(float a_Time)
	{
		// A zero time counts as done at once: Rate returns 1 and the mode changes on its first
		// Update.
		return a_Time > 0f ? Mathf.Clamp01(m_StateTime / a_Time) : 1f;
	}

	private float GetAlpha()
	{
		return m_CanvasGroup != null ? m_CanvasGroup.alpha : 1f;
	}

	private void SetAlpha(float a_Alpha)
	{
		if (m_CanvasGroup != null)
		{
			m_CanvasGroup.alpha = a_Alpha;
		}
	}
}
