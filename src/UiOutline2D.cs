using UnityEngine;

/// <summary>
/// 文字の縁取り。縁取りの色を持つ。
/// </summary>
public class UiOutline2D : MonoBehaviour
{
	/// <summary>
	/// The outline colour defaults to black, and the property sets it without checks.
	/// </summary>
	[SerializeField]
	private Color m_Color = Color.black;

	public Color Color
	{
		get { return m_Color; }
		set { m_Color = value; }
	}
}
