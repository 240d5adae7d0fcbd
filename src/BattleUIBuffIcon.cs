using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// バフアイコン
/// </summary>
public class BattleUIBuffIcon : MonoBehaviour
{
	/// <summary>
	/// アイコン
	/// </summary>
	[SerializeField]
	private Image m_Icon;

	/// <summary>
	/// アニメ用アイコン
	/// </summary>
	[SerializeField]
	private Image m_AnimIcon;
	/// <summary>
	/// パラメータ
	/// </summary>
	[SerializeField]
	private Text m_CountParam;
	/// <summary>
	/// パラメーター補助
	///  + 表示用
	/// </summary>
	[SerializeField]
	private Text m_CountParamPlus;
	/// <summary>
	/// アニメーター
	/// </summary>
	[SerializeField]
	private Animator m_Anim;

	/// <summary>
	/// バフデータ
	/// </summary>
	/// <value>The buff.</value>
	public BattleBuffData BuffData
    {
		get;
		private set;
	}

	/// <summary>
	/// トリガーしたら
	/// </summary>
	/// <value><c>true</c>ならトリガー中</value>
	public bool IsTrigger
	{
		get;
		private set;
	}

	/// <summary>
	/// 開放
	/// </summary>
	void OnDestroy()
	{
		m_Icon.sprite = null;
		m_Icon.material = null;
		if (m_AnimIcon != null)
		{
			m_AnimIcon.sprite = null;
			m_AnimIcon.material = null;
		}
	}

	/// <summary>
	/// リセットする
	/// </summary>
	/// <param name="buffData">BuffData.</param>
	/// <param name="icon">The icon.</param>
	public void Reset(BattleBuffData buffData, Sprite icon)
	{
		BuffData = buffData;
		if (buffData == null)
		{
			IsTrigger = false;
		}
		m_Icon.sprite = icon;
		if (m_AnimIcon != null)
		{
			m_AnimIcon.sprite = icon;
		}
		if (m_CountParam != null)
		{
			if (BuffData != null && BuffData.IsViewParam)
			{
				m_CountParam.gameObject.SetActive(true);
				m_CountParamPlus.gameObject.SetActive(true);

				// The count is capped at one digit; values of 1 or less show no number, and above
				// 9 a "+" is added, e.g. 12 shows "9+".
				int iconPram = Mathf.Min((int)BuffData.Param, 9);
				m_CountParam.text = (iconPram > 1) ? iconPram.ToString() : string.Empty;
				m_CountParamPlus.text = (BuffData.Param > 9) ? "+" : string.Empty;
			}
			else
			{
				m_CountParam.gameObject.SetActive(false);
				m_CountParamPlus.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// アプデ
	/// </summary>
	public void UpdateManual()
	{
		if (m_Anim != null)
		{
			m_Anim.SetInteger("param", (int)BuffData.Param);
			// A negative effect time is passed as -1 so the animator can treat it as having no
			// time limit.
			m_Anim.SetInteger("count", (BuffData.EffectTime < 0) ? -1 : (int)BuffData.EffectTime);
		}
		// IsTrigger is cleared once the animator has left both trigger states, which lets
		// BattleUIBuff run its postponed refresh.
		if (IsTrigger)
		{
			AnimatorStateInfo state = m_Anim.GetCurrentAnimatorStateInfo(0);
			if (!state.IsName("Trigger") && !state.IsName("EndTrigger"))
			{
				IsTrigger = false;
			}
		}
	}

	/// <summary>
	/// Plays the trigger animation and updates the count text; skipped for icons without count text
	/// or buffs that do not show a parameter.
	/// </summary>
	public void ChangeBuffParam()
	{
		if (m_CountParam == null || !BuffData.IsViewParam)
			return;

		if (m_Anim != null)
		{
			m_Anim.SetInteger("param", (int)BuffData.Param);
			m_Anim.SetTrigger("trigger");
		}
		// Only set when there is an animator, since UpdateManual reads its state to clear it.
		IsTrigger = m_Anim != null;
		int iconPram = Mathf.Min((int)BuffData.Param, 9);
		m_CountParam.text = (iconPram > 1) ? iconPram.ToString() : string.Empty;
		m_CountParamPlus.text = (BuffData.Param > 9) ? "+" : string.Empty;
	}
}
