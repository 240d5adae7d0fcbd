//通知のカテゴリID
public enum eNoticeCategory : int {
	/// <summary>
	/// ALL is 0, and the categories follow from STORY at 1 to GACHA at 7.
	/// </summary>
	ALL = 0,
	STORY,
	ACHIEVEMENT,
	FOLLOW,
	COOP,
	ADMIN,
	REQUEST,
	GACHA
}
