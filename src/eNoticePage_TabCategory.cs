// お知らせページ　タブのカテゴリ（General.hで定義してるものとはちょっと違う

public enum eNoticePage_TabCategory : int {
	/// <summary>
	/// These are the same names as in eNoticeCategory but with different numbers: STORY is 3 here
	/// and 1 there.
	/// </summary>
	ALL = 0,
	ADMIN,
	FOLLOW,
	STORY,		// ストーリー
}
