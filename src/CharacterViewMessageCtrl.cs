/*
 * Runs the character's speech bubble. Init picks the looping animator state, and SetMessageText
 * fills the text and sizes the window. The shield flag raised there is lowered by the open
 * callback of FallOpenRq, or by Update once IsOpen reports true.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラクターの吹き出しメッセージ. 上から落ちて開き（FallOpenRq）、開き切るまでは m_IsShield で入力を止める.
/// </summary>
public class CharacterViewMessageCtrl : BaseUI
{
	[SerializeField]
	private Text m_MessageText;

	[SerializeField]
	private RectTransform m_WindowRectTransform;

	/// <summary>開く途中（入力を止める）</summary>
	public bool m_IsShield { get; private set; }

	/// <summary>a_IsOpen が false なら閉じた状態から始める</summary>
	public void Init(bool a_IsOpen)
	{
		m_IsShield = false;
		// m_Animator is fetched here, so Init must run before the state can be played.
		m_Animator = GetComponent<Animator>();
		if (m_Animator != null) m_Animator.Play(a_IsOpen ? "OpenLoop" : "CloseLoop");
	}

	/// <summary>本文を入れる. a_IsShield なら開き切るまで入力を止める</summary>
	public void SetMessageText(string a_Message, bool a_IsShield = true, bool a_IsAdjust = true)
	{
		m_IsShield = a_IsShield;
		if (m_MessageText != null) m_MessageText.text = a_Message;
		if (a_IsAdjust) AdjustMessage(1);
	}

	/// <summary>本文の大きさに合わせて窓の高さを変える（a_Scale 倍）</summary>
	public void AdjustMessage(int a_Scale)
	{
		if (m_MessageText == null || m_WindowRectTransform == null) return;
		var size = m_WindowRectTransform.sizeDelta;
		// Only the height follows the text: a preferred height of 60 with scale 1 gives 60, and
		// with 2 gives 120.
		size.y = m_MessageText.preferredHeight * a_Scale;
		m_WindowRectTransform.sizeDelta = size;
	}

	public void SetWindowPosition(Vector3 a_Position)
	{
		transform.localPosition = a_Position;
	}

	/// <summary>落ちながら開く</summary>
	public void FallOpenRq()
	{
		OpenRq(() => m_IsShield = false);
	}

	protected override void Update()
	{
		base.Update();
		// Covers opens not started through FallOpenRq, so the shield cannot stay raised after the
		// bubble is open.
		if (m_IsShield && IsOpen()) m_IsShield = false;
	}
}
