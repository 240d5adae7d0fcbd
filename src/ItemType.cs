/// <summary>
/// アイテムアイコンの種別（cItemIconController.Initialize の最初の引数）
/// </summary>
public enum ItemType
{
	CHARA = 0,				// キャラ
	ACCESSORY_SKILL,		// アクセサリ（スキル）
	ACCESSORY_EQUIPMENT,	// アクセサリ（装備）
	ITEM,					// アイテム
	GIFT,					// ギフト
	COSTUME,				// 衣装チケット
	BACKGROUND,				// 背景チケット
	CONSUME,				// 消費アイテム
	COIN,					// 通貨（ID は OutGameConst.gold_coin など）
}
