using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 防衛戦のカットイン（守るギミックの名前）
/// </summary>
public class BattleEffectDefenseNameCutIn : BattleEffectBase
{
	[SerializeField]
	private Text m_Name;
	[SerializeField]
	private Text m_Ruby;
	[SerializeField]
	private Animator m_Anim;

	public void SetDefenseNameText(string name, string ruby)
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
