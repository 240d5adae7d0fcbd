/*
 * Moves the message frame between two local positions set in the inspector: the upper one when
 * asked, the default one otherwise.
 */
using UnityEngine;

/// <summary>
/// マイページのキャラのセリフ枠の置き場。ChangePosition で通常の位置と上の位置を切り替える
/// </summary>
public class MyPageMessageParent : MonoBehaviour
{
	[SerializeField]
	private Vector3 m_DefaultPosition;
	[SerializeField]
	private Vector3 m_UpperPosition;

	public void ChangePosition(bool a_IsUpper)
	{
		transform.localPosition = a_IsUpper ? m_UpperPosition : m_DefaultPosition;
	}
}
