//演出フィールドタイプ
public enum RenditionFieldType
{
	NONE = 0,	//無し
	GOLD,		//ゴールド
	COPPER,		//カッパー
	EVENT,		//イベント
	/// <summary>
	/// TYPE_MAX is 4, the number of members before it, NONE included.
	/// </summary>
	TYPE_MAX,	//最大
} ;
