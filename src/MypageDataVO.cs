using System.Collections.Generic;

/// <summary>
/// What the my page shows from the server (MemberProxy's Mypage): the ticker messages, the banners (by priority) and the
/// events whose opening scene the player has not seen.
/// </summary>
public class MypageDataVO
{
	public List<MarqueeData> marqueeDatas = new List<MarqueeData>();
	public List<BannerData> bannerDatas = new List<BannerData>();
	public List<UnReadOpeningEventData> UnReadOpeningEventDatas = new List<UnReadOpeningEventData>();
}
