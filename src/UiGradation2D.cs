using UnityEngine;

/// <summary>
/// UIの左右グラデーション（頂点色の左と右）
/// </summary>
public class UiGradation2D : MonoBehaviour
{
	/// <summary>
	/// Both colours start white, and the properties read and write them without checks.
	/// </summary>
	[SerializeField]
	private Color m_ColorLeft = Color.white;
	[SerializeField]
	private Color m_ColorRight = Color.white;

	public Color ColorLeft { get { return m_ColorLeft; } set { m_ColorLeft = value; } }
	public Color ColorRight { get { return m_ColorRight; } set { m_ColorRight = value; } }
}
