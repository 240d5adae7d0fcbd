/*
 * Button that hands a stored script name to its click callback; the name is read from the field
 * when the click happens.
 */
using System;

/// <summary>
/// スクリプト名を持つボタン. 押すとその名前をコールバックへ渡す.
/// </summary>
public class AdventureScrButtonCtrl : ButtonCtrl
{
	private string m_ScriptName;

	public void SetOnPointerClickCallback(Action<string> a_OnPointerClickCallback, string a_ScriptName)
	{
		m_ScriptName = a_ScriptName;
		// Wraps the string callback in a parameterless lambda and passes it to the base overload
		// together with the script name.
		SetOnPointerClickCallback(() => a_OnPointerClickCallback(m_ScriptName), a_ScriptName);
	}
}
