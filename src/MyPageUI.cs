/*
 * Only holds a prefab reference assigned in the inspector.
 */
using UnityEngine;

/// <summary>
/// マイページのUIアセット（依頼の開始・達成演出のプレハブを持つ）
/// </summary>
public class MyPageUI : MonoBehaviour
{
	public GameObject m_RequestStartEndRenditionPrefab;
}
