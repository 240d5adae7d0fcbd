//! 報酬種別の列挙
public enum RewardType
{
	/// <summary>
	/// The values are implicit: CHARA 1, ACCESSORY 2, through LOGIN_BONUS 8.
	/// </summary>
	UNDEFINED = 0				//!< 未定義
	, CHARA						//!< キャラ


	, ACCESSORY					//!< アクセサリ
	, ITEM						//!< アイテム
	, GOLD_COIN					//!< ゴールド
	, COPPER_COIN				//!< カッパー
	, SOUL						//!< 魂
	, SILVER_COIN				//!< シルバー
    , LOGIN_BONUS				//!< ログインボーナス
};
