/*
 * Runs the battle-clear screen. Open plays the animation, and once it rests in OpenLoop, either a
 * tap on the next button or two seconds of unscaled time starts the close wipe. OnTapCallcack
 * starts the wipe only on its first call, and IsFinish reports when the wipe has ended. ForceEnd
 * starts the ForceClose wipe directly.
 */
using UnityEngine;

public class BattleUIGameClear : MonoBehaviour 
{
  // Unityで初期化...
	[SerializeField] 
	private ButtonCtrl m_NextButton;
  
  private Animator m_Animator;
	private bool m_IsTaped;
	// 自動で2s経過して遷移.
	private const float AUTO_NEXT_TIME_SEC = 2.0f;
	private float m_ElapsedTime;

	private void Awake()
	{
		m_Animator = this.gameObject.GetComponent<Animator>();
		m_NextButton.SetOnPointerClickCallback(this.OnTapCallcack);
		m_ElapsedTime = 0.0f;
	}

	private void Update()
	{
		if (false == this.IsOpen())
		{
			return;
		}
		if (this.IsTap())
		{
			return;
		}
		// Unscaled time keeps the countdown running even when the game's time scale is slowed or
		// set to 0.
		m_ElapsedTime += Time.unscaledDeltaTime;
		if (m_ElapsedTime >= AUTO_NEXT_TIME_SEC)
		{
			this.OnTapCallcack();
		}
	}

	public void Open()
	{
		m_Animator.SetTrigger("Open");
	}

  public void ForceEnd()
  {
    BattleUI.Instance.PlayWipeAnimation(BattleUI.WipeType.ForceClose);
  }

	public bool IsOpen()
	{
		if (m_Animator.IsInTransition(0))
		{
			return false;
		}
		if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop"))
		{
			return true;
		}
		return false;
	}
	
	public bool IsTap()
	{
		return m_IsTaped;
	}

  public bool IsFinish()
  {
    return BattleUI.Instance.IsEndWipeAnimation;
  }

	/// <summary>
	/// The button callback is not gated by IsOpen, so a tap during the open animation also starts
	/// the wipe; m_IsTaped then stops the auto timer.
	/// </summary>
	private void OnTapCallcack()
	{
		if (false == m_IsTaped)
		{
      BattleUI.Instance.PlayWipeAnimation(SQ_BattleCtrl.Instance.CloseWipeType);
		}
		m_IsTaped = true;
	}
}
