using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ボス登場のカットイン（ボスの名前）
/// </summary>
public class BattleEffectBossNameCutIn : BattleEffectBase
{
	[SerializeField]
	private Text m_Name;
	[SerializeField]
	private Text m_Ruby;
	[SerializeField]
	private Animator m_Anim;

	public void SetBossNameText(string name, string ruby)
	{
		if (m_Name != null)
		{
			m_Name.text = name;
		}
		if (m_Ruby != null)
		{
			m_Ruby.text = ruby;
		}
	}

	public void Open()
	{
		if (m_Anim != null)
		{
			m_Anim.SetTrigger("Open");
		}
	}

	public void Close()
	{
		if (m_Anim != null)
		{
			m_Anim.SetTrigger("Close");
		}
	}
}
