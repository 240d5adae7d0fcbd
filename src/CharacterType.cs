public enum CharacterType
{
    /// <summary>
    /// The values are sparse: 2 and 6 to 20 are unused, and TANK 22 is listed after DAMAGE 23.
    /// </summary>
    UNDEFINED = 0,  //!< 未定義

    NORMAL = 1,  //!< 中距離型
    SPEED = 3,   //!< 超発動型
    LANCE = 4,   //!< 中距離突撃型
    BOW = 5,         //!< 遠距離型
	
	AREA	= 21,	//エリアル型
	DAMAGE	= 23,	//大ダメージ型
	TANK	= 22,	//バランス・タンク型

};
