/*
 * Serialized holder that exposes a login bonus message controller and a screen button controller
 * through read-only properties.
 */
using UnityEngine;

public class FatigueAndLeftMessageCtrl : BaseUI
{
	[SerializeField]
	private LoginBonusMessageCtrl m_MessageCtrl;

	[SerializeField]
	private LoginBonusScreenButtonCtrl m_ScreenButtonCtrl;

	public LoginBonusMessageCtrl messageCtrl
	{
		get
		{
			return m_MessageCtrl;
		}
	}

	public LoginBonusScreenButtonCtrl screenButtonCtrl
	{
		get
		{
			return m_ScreenButtonCtrl;
		}
	}
}
