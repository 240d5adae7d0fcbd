/*
 * Holds per-enemy settings edited in the Unity inspector: a skeleton animation reference, body,
 * shadow and height sizes, weight, adhesion, a mini HP height, an appear X offset and a list of
 * homing X offsets.
 */
using UnityEngine;

public class BattleEnemyImageParam : MonoBehaviour
{
	[SerializeField]
	public SkeletonAnimation m_Anim;

	[SerializeField]
	public float m_BodySize = 0.5f;

	[SerializeField]
	public float m_BodyHeight = 0.5f;

	[SerializeField]
	public float m_ShadowSize = 0.5f;

	[SerializeField]
	public float m_ShadowHideHeight = 2f;

	[SerializeField]
	public float m_Weight = 3f;

	[SerializeField]
	public float m_Adhesion = 0.5f;

	[SerializeField]
	public float m_Height = 0.5f;

	[SerializeField]
	public float m_MiniHpHeight;

	[SerializeField]
	public float m_AppearOffsetX;

	[SerializeField]
	public float[] m_HomingOffsetXList;
}
