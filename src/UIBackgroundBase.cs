/*
 * Loads a background sprite by id and shows it once ready: Init hides the image and clears
 * isLoaded, and the load callback sets the sprite, shows it and sets isLoaded.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>UIの背景のベース</summary>
public class UIBackgroundBase : MonoBehaviour {
	[SerializeField] private Image m_bgImage;
	private RectTransform m_RectTransform;

	//読み込みが完了したか。
	public bool isLoaded { get; private set; }

	private void OnDestroy() {
		MemUtil.SafeDestroyImage( ref m_bgImage );
	}

	//=========================================================================
	// public メソッド
	//=========================================================================

	private void Awake() {
		// Cached here, so SetPosition only works after Awake has run.
		m_RectTransform = GetComponent<RectTransform>();
	}

	//=========================================================================
	// 画像を指定のIDから読み込んでセットする
	//=========================================================================
	public void Init( string id ) {
		m_bgImage.enabled = false;
		isLoaded = false;

		ResourceUtil.LoadBackground( id, ( Sprite sprite ) => {
			m_bgImage.sprite = sprite;
			m_bgImage.enabled = true;
			isLoaded = true;
		}, true );
	}

	public void SetPosition( Vector2 position ) {
		m_RectTransform.anchoredPosition = position;
	}
}
