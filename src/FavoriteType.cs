// お気に入りキャラ登録タイプ
public enum FavoriteType : int
{
	/// <summary>
	/// INVALID is -1, so MAIN is 0 and the default value is MAIN, not INVALID.
	/// </summary>
	INVALID = -1,		// 不正

	MAIN = 0,			// メインのお気に入り
	SUB_ELEMENT,		// サブ（属性
	SUB_DEFAULT,		// サブ（属性：無
	SUB_CHARA_TYPE,		// サブ（キャラ種別
}
