using UnityEngine;
using UnityEngine.UI;
using System;

public class ImageFadeCtrl : MonoBehaviour {

	/// <summary>
	/// フェードイン時の1秒間の変化率
	/// </summary>
	public const float FADE_IN_DEFAULT_PER_SEC = 2;
	/// <summary>
	/// フェードアウト時の1秒間の変化率
	/// </summary>
	public const float FADE_OUT_DEFAULT_PER_SEC = 2;
	[SerializeField]
	/// <summary>
	/// フェードイン時の1秒間の変化率
	/// </summary>
	private float m_FadeInPerSec = FADE_IN_DEFAULT_PER_SEC;
	[SerializeField]
	/// <summary>
	/// フェードアウト時の1秒間の変化率
	/// </summary>
	private float m_FadeOutPerSec = FADE_OUT_DEFAULT_PER_SEC;
	[SerializeField]
	/// <summary>
	/// 制御をかけるImage
	/// </summary>
	private Image m_Image;
	[SerializeField]
	/// <summary>
	/// 現在のフェードモード
	/// </summary>
	public int m_Mode;
	/// <summary>
	/// フェードアウト時のコールバック
	/// </summary>
	private Action m_FadeOutCallBack;
	/// <summary>
	/// フェードイン時のコールバック
	/// </summary>
	private Action m_FadeInCallBack;
	/// <summary>
	/// フェードインが行われた場合はtrue
	/// </summary>
	private bool m_IsFadeIn;
	/// <summary>
	/// フェードアウトが行われた場合はtrue
	/// </summary>
	private bool m_IsFadeOut;
	/// <summary>
	/// 色
	/// </summary>
	private Color m_Color;
	/// <summary>
	/// Takes the Image on this GameObject, replacing the Inspector value, and starts transparent
	/// and inactive, so a fade or StateFadeIn must activate it.
	/// </summary>
	private void Awake()
	{
		m_Image = GetComponent< Image >();
		m_Color = new Color( m_Image.color.r, m_Image.color.g, m_Image.color.b, 0 );
		m_Image.color = m_Color;
		gameObject.SetActive( false );
	}
	private void Update()
	{
		// Mode 0 is idle, 1 fading in, 2 fading out. While idle, colours from SetColor are not
		// applied until a fade or a State call.
		if ( m_Mode == 0 )
		{
			return;
		}

		else if ( m_Mode == 1 )//フェードイン時
		{
			//秒間の値*秒数
			m_Color.a += m_FadeInPerSec * Time.smoothDeltaTime;

			//1以上だったら戻してコールバック
			if ( m_Color.a >= 1 )
			{
				m_Color.a = 1;
				m_IsFadeIn = true;
				m_IsFadeOut = false;
				// The mode is reset before the callback, so a callback that calls FadeOut starts
				// fading out in this same frame.
				m_Mode = 0;

				if ( m_FadeInCallBack != null )
				{
					m_FadeInCallBack();
				}

			}
		}

		if ( m_Mode == 2 )//フェードアウト時
		{
			//秒間の値*秒数
			m_Color.a -= m_FadeOutPerSec * Time.smoothDeltaTime;

			//0以下だったら戻してコールバック
			if ( m_Color.a <= 0 )
			{
				m_Color.a = 0;
				m_IsFadeIn = false;
				m_IsFadeOut = true;
				m_Mode = 0;
				// This runs before the callback, so a fade the callback starts activates it again.
				m_Image.gameObject.SetActive( false );

				if ( m_FadeOutCallBack != null )
				{
					m_FadeOutCallBack();
				}
			}
		}

		m_Image.color = m_Color;
	}

	/// <summary>
	/// フェードインの開始
	/// </summary>
	public void FadeIn()
	{
		// With no argument, a callback from an earlier FadeIn(Action) is kept and runs again.
		m_Mode = 1;
		m_Image.gameObject.SetActive(true);
	}

	/// <summary>
	/// フェードインの開始
	/// <param name="a_CallBack">終了時実行するコールバック</param>
	/// </summary>
	public void FadeIn( Action a_CallBack )
	{
		m_Mode = 1;
		m_Image.gameObject.SetActive(true);
		m_FadeInCallBack = a_CallBack;
	}

	/// <summary>
	/// フェードアウトの開始
	/// </summary>
	public void FadeOut()
	{
		m_Mode = 2;
		m_Image.gameObject.SetActive(true);
	}

	/// <summary>
	/// フェードアウトの開始（コールバックあり）
	/// <param name="a_CallBack">終了時実行するコールバック</param>
	/// </summary>
	public void FadeOut( Action a_CallBack )
	{
		m_Mode = 2;
		m_Image.gameObject.SetActive(true);
		m_FadeOutCallBack = a_CallBack;
	}

	/// <summary>
	/// 即座にフェードイン状態にする
	/// </summary>
	public void StateFadeIn()
	{
		m_Mode = 0;
		m_Color.a = 1;
		m_IsFadeIn = true;
		m_IsFadeOut = false;
		m_Image.gameObject.SetActive(true);
		m_Image.color = m_Color;
	}

	/// <summary>
	/// 即座にフェードアウト状態にする
	/// </summary>
	public void StateFadeOut()
	{
		m_Mode = 0;
		m_Color.a = 0;
		m_IsFadeIn = false;
		m_IsFadeOut = true;
		// Alpha is written before deactivating, so the image reappears transparent.
		m_Image.color = m_Color;
		m_Image.gameObject.SetActive(false);
	}
	/// <summary>
	/// フェード中か
	/// </summary>
	public bool IsFade()
	{
		return m_Mode != 0;
	}

	/// <summary>
	/// フェードインしているか
	/// </summary>
	public bool IsFadeIn()
	{
		return m_IsFadeIn;
	}

	/// <summary>
	/// フェードアウトしているか
	/// </summary>
	public bool IsFadeOut()
	{
		return m_IsFadeOut;
	}
	/// <summary>
	/// 画像の色変更
	/// </summary>
	public void SetColor(float a_r, float a_g, float a_b)
	{
		m_Color.r = a_r;
		m_Color.g = a_g;
		m_Color.b = a_b;
	}

	public void SetFadeInPerSec(float a_FadeInPerSec)
	{
		m_FadeInPerSec = a_FadeInPerSec;
	}

	public void SetFadeOutPerSec(float a_FadeOutPerSec)
	{
		m_FadeOutPerSec = a_FadeOutPerSec;
	}
}
