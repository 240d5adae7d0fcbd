public enum SortableCharaListType : int
{
	/// <summary>
	/// NONE is 0, and PARTY to FAVORITE follow as 1 to 4.
	/// </summary>
	NONE		= 0		//！< おまかせなど
	, PARTY				//キャラが綺麗に並んで見える
	, REQUEST			//要求用
	, CHARAINFO			//詳細用
	, FAVORITE			//お気に入り
}
