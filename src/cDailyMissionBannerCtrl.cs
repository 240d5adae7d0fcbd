using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One banner of the daily mission banner scroller: the image the scroller fills.
/// </summary>
public class cDailyMissionBannerCtrl : MonoBehaviour
{
	[SerializeField]
	private Image m_BannerImage;

	public Image BannerImage { get { return m_BannerImage; } }
}
