/*
 * Shows the title artwork with a fade-in. Init makes the canvas transparent and stores the
 * callback, and OpenRq only flags the request. Update then raises alpha each frame until it is
 * fully opaque, marks the screen open and calls the callback once. LoadCharaImage loads nothing:
 * it marks loading as finished and reports false at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイトル画面の絵。OpenRq でフェードインし、開き終えたら Init で渡したコールバック（タイトルボイス）を呼ぶ。
/// ユーザーIDとバージョンを表示する
/// </summary>
public class GameStartCtrl : MonoBehaviour
{
	// フェード速度（１秒あたりのフェード量）
	private const float FADE_PER_SEC = 2.0f;

	[SerializeField]
	private CanvasGroup m_CanvasGroup;
	[SerializeField]
	private Text m_UserIdText;
	[SerializeField]
	private Text m_VersionText;

	private Action m_CallbackOpened;
	private bool m_OpenRq;
	private bool m_IsOpen;
	private bool m_IsLoadedChara;
	private string m_LoadedCharaId = string.Empty;

	/// <summary>
	/// 閉じた状態に戻す。a_CallbackOpened は開き終えたときに呼ぶ
	/// </summary>
	public void Init(Action a_CallbackOpened)
	{
		m_CallbackOpened = a_CallbackOpened;
		m_OpenRq = false;
		m_IsOpen = false;
		if (m_CanvasGroup != null)
		{
			m_CanvasGroup.alpha = 0f;
		}
		UpdateUserIdAndVersion();
	}

	/// <summary>
	/// タイトルのキャラ絵を読み込む。設定されたキャラがなければ読み込まずに false を返す
	/// </summary>
	public void LoadCharaImage(Action<bool> a_CallbackLoaded)
	{
		m_LoadedCharaId = string.Empty;
		m_IsLoadedChara = true;
		if (a_CallbackLoaded != null)
		{
			a_CallbackLoaded(false);
		}
	}

	public bool IsLoadedChara()
	{
		return m_IsLoadedChara;
	}

	public string GetLoadedCharaId()
	{
		return m_LoadedCharaId;
	}

	public void OpenRq()
	{
		gameObject.SetActive(true);
		m_OpenRq = true;
	}

	public bool IsOpen()
	{
		return m_IsOpen;
	}

	/// <summary>
	/// 保存されたユーザーIDとアプリのバージョンを表示する
	/// </summary>
	public void UpdateUserIdAndVersion()
	{
		if (m_UserIdText != null)
		{
			m_UserIdText.text = PlayerPrefsEx.GetString(OutGameConst.keySaveUserId);
		}
		if (m_VersionText != null)
		{
			m_VersionText.text = Application.version;
		}
	}

	private void Update()
	{
		if (!m_OpenRq)
		{
			return;
		}
		// Without a canvas group, alpha stays at 1, so opening completes on the first frame.
		float alpha = 1f;
		if (m_CanvasGroup != null)
		{
			// At 2 per second, a fade from 0 takes 0.5 s, about 30 frames at 60 fps. Alpha is
			// clamped at 1 so the end test below is reached exactly.
			alpha = Mathf.Min(1f, m_CanvasGroup.alpha + FADE_PER_SEC * Time.deltaTime);
			m_CanvasGroup.alpha = alpha;
		}
		if (alpha >= 1f)
		{
			m_OpenRq = false;
			m_IsOpen = true;
			if (m_CallbackOpened != null)
			{
				m_CallbackOpened();
			}
		}
	}
}
