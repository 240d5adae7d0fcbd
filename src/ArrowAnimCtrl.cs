/*
 * Sways the object sideways around its starting local position, offsetting x by width times the
 * sine of frame count times speed.
 */
using UnityEngine;

/// <summary>
/// 右サイド矢印アニメ
/// </summary>
public class ArrowAnimCtrl : MonoBehaviour
{
	[SerializeField]
	private float m_Speed;

	[SerializeField]
	private float m_Width;

	private Vector3 m_BasePos;

	private void Awake()
	{
		m_BasePos = transform.localPosition;
	}

	private void Update()
	{
		transform.localPosition = new Vector3
		(
			m_BasePos.x + m_Width * Mathf.Sin( Time.frameCount * m_Speed ),
			m_BasePos.y,
			m_BasePos.z
		);
	}
}
