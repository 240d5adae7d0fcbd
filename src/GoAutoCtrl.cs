using UnityEngine;
using UnityEngine.UI;
using JalbeBex;

/// <summary>
/// 次へ(AUTO)ボタン.
/// </summary>
public class GoAutoCtrl : MonoBehaviour
{
	const string sStateCloseLoop = "MessageGo_CloseLoop";
	const string sStateOpenLoop = "MessageGo_OpenLoop";
	const string sTriggerOpen = "GoOpen";
	const string sTriggerClose = "GoClose";

	public const int IMAGE_CHARA_TALK = 0;
	public const int IMAGE_PLAYER_TALK = 1;
	public const int IMAGE_TOGAKI = 2;

	[SerializeField]
	public Animator m_Animator;
	[SerializeField]
	public GameObject m_gobj;

	// パネルのイメージ
	[SerializeField]
	public UnityEngine.UI.Image m_Image;
	[SerializeField]
	public Sprite[] m_sprites;

	/// <summary>
	/// 開くリクエスト
	/// </summary>
	private bool m_OpenRq;
	/// <summary>
	/// 閉じるリクエスト
	/// </summary>
	private bool m_CloseRq;

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	private void OnDestroy()
	{
		// Clears sprite references on teardown; m_sprites must be assigned in the inspector or
		// this loop throws on a null array.
		for(int i = 0; i < m_sprites.Length; ++i) {
			m_sprites [i] = null;
		}
		if (m_Image != null) {
			m_Image.sprite = null;
		}
	}

	/// <summary>
	/// オブジェクトが生成されたタイミングで１度のみ呼ばれます.
	/// </summary>
	public void Awake()
	{
	}

	/// <summary>
	/// Empty lifecycle hook; all work happens in Update once a request flag is set.
	/// </summary>
	private void Start()
	{
	}

	/// <summary>
	/// Requests are latched flags: an open request waits until the animator rests in the close
	/// loop, and a close request waits until it rests in the open loop, so a trigger is never fired
	/// mid-transition.
	/// </summary>
	private void Update()
	{
		// 開くRQがきていたら
		if (m_OpenRq && mfIsClose()) {
			// アニメーション開始
			mfAnmOpen();

			// 開くRQの消化
			m_OpenRq = false;
		}

		// 閉じるRQがきていたら
		if (m_CloseRq && mfIsOpen()) {
			// アニメーション開始
			mfAnmClose();

			// 閉じるRQの消化
			m_CloseRq = false;
		}
	}

	/// <summary>
	/// オブジェクトの回転.
	/// </summary>
	public void mfUpdateObject()
	{
		if (null != m_gobj) {
			// Spins the object 10 degrees about Z per call, so the visible speed depends on how
			// often the caller invokes it.
			m_gobj.transform.Rotate (0.0f, 0.0f, 10.0f);
		}
	}

	/// <summary>
	/// インデックスで画像を切り替えます.
	/// </summary>
	public void SwitchImage(int id)
	{
		// id is expected to be one of IMAGE_CHARA_TALK, IMAGE_PLAYER_TALK or IMAGE_TOGAKI (0 to
		// 2); m_sprites must hold at least that many entries or indexing throws.
		m_Image.sprite = m_sprites [id];
	}

	/// <summary>
	/// 次へボタン表示リクエスト
	/// </summary>
	public void mfOpenRq()
	{
		// Setting one request clears the other, so only the most recent open or close request is
		// acted on.
		m_OpenRq = true;
		m_CloseRq = false;
	}
	/// <summary>
	/// 表示不可のチェック
	/// </summary>
	private bool mfIsOpen()
	{
		// 最初からないかもしれないので逃げ
		if (m_Animator.IsInTransition(0)) {
			// While a transition is running the state is treated as neither open nor closed, which
			// defers any pending request to a later frame.
			return false;
		}

		if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName(sStateOpenLoop)) {
			// Opneしている
			return true;
		}
		// Openしていない
		return false;
	}
	/// <summary>
	/// 表示.
	/// </summary>
	private void mfAnmOpen()
	{
		// The object is activated before the trigger is set, because an inactive object's Animator
		// does not run.
		gameObject.SetActive (true);
		m_Animator.SetTrigger(sTriggerOpen);
	}
	/// <summary>
	/// 非表示リクエスト
	/// </summary>
	public void mfCloseRq()
	{
		m_OpenRq = false;
		m_CloseRq = true;
	}
	/// <summary>
	/// 非表示のチェック
	/// </summary>
	private bool mfIsClose()
	{
		// 最初からないかもしれないので逃げ
		if (m_Animator.IsInTransition(0)) {
			return false;
		}

		if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName(sStateCloseLoop)) {
			// Closeしている
			return true;
		}
		// Closeしていない
		return false;
	}
	/// <summary>
	/// 非表示.
	/// </summary>
	private void mfAnmClose()
	{
		// Unlike opening, closing leaves the object active; only the animation hides it.
		m_Animator.SetTrigger(sTriggerClose);
	}

}
