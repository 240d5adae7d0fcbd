// お気に入りキャラ格納インデックス
public enum FavoriteCharaIndex : int
{
	/// <summary>
	/// MAX is 7, that is, MAIN plus six sub slots.
	/// </summary>
	MAIN = 0	// メイン
	,SUB_DEFAULT	// サブ（無属性）
	,SUB_JIN		// サブ（陣属性）
	,SUB_GI			// サブ（技属性）
	,SUB_REI		// サブ（霊属性）
	,SUB_CHI		// サブ（知属性）
	,SUB_SHIN		// サブ（神属性）
	,MAX			// DB上のスロット数（メイン１ + 属性６）
}
