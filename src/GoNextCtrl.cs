using UnityEngine;
using JalbeBex;

/// <summary>
/// 次へボタン.
/// </summary>
public class GoNextCtrl : MonoBehaviour
{
	const string sStateCloseLoop = "MessageGo_CloseLoop";
	const string sStateOpenLoop = "MessageGo_OpenLoop";
	const string sTriggerOpen = "GoOpen";
	const string sTriggerClose = "GoClose";

	[SerializeField]
	public Animator m_Animator;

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
		// Drops the animator reference and clears the first child Image's sprite on teardown.
		m_Animator = null;
		var t = GetComponentInChildren<UnityEngine.UI.Image> ();
		if (t != null) {
			t.sprite = null;
			t = null;
		}
	}

	/// <summary>
	/// Same deferred request handling as GoAutoCtrl: a trigger fires only when the animator rests
	/// in the opposite loop state and is not transitioning.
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
	/// 次へボタン表示リクエスト
	/// </summary>
	public void mfOpenRq()
	{
		// The latest request wins; an open request cancels a pending close.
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
			// A running transition counts as not open, so a close request waits for the next
			// frame.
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
		// Activation must come before SetTrigger, or the trigger would be set on an animator that
		// is not updating.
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
		// The object stays active after closing; the close loop state is what hides it.
		m_Animator.SetTrigger(sTriggerClose);
	}

}
