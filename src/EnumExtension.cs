/// <summary>
/// 列挙の変換
/// </summary>
public static class EnumExtension
{
	/// <summary>
	/// 報酬アイコンの種別（値はアイテムアイコンの種別 ItemType と同じ並び）
	/// </summary>
	public enum RewardType
	{
		/// <summary>
		/// The numbers must stay in ItemType's order, because they are meant to match it one to
		/// one; inserting a member shifts every later value.
		/// </summary>
		CHARA = 0,						// キャラ
		ACCESSORY_SKILL,				// アクセサリ（スキル）
		ACCESSORY_EQUIPMENT,			// アクセサリ（装備）
		ITEM_MATERIAL,					// 素材アイテム
		ITEM_GIFT,						// ギフト
		ITEM_SHOP_COSTUME_TICKET,		// 衣装チケット
		ITEM_SHOP_BACKGROUND_TICKET,	// 背景チケット
		ITEM_SHOP_NAME_TICKET,			// 消費アイテム
		GOLD,							// 通貨
	}

	/// <summary>
	/// お気に入り枠から登録タイプへ（属性の枠はサブ（属性）、無属性の枠はサブ（属性：無））
	/// </summary>
	public static FavoriteType ToFavoriteType(FavoriteCharaIndex a_Index)
	{
		// MAIN and SUB_DEFAULT map to their own types, the five element slots all collapse to
		// SUB_ELEMENT, and any other value gives INVALID.
		switch (a_Index)
		{
		case FavoriteCharaIndex.MAIN:
			return FavoriteType.MAIN;
		case FavoriteCharaIndex.SUB_DEFAULT:
			return FavoriteType.SUB_DEFAULT;
		case FavoriteCharaIndex.SUB_JIN:
		case FavoriteCharaIndex.SUB_GI:
		case FavoriteCharaIndex.SUB_REI:
		case FavoriteCharaIndex.SUB_CHI:
		case FavoriteCharaIndex.SUB_SHIN:
			return FavoriteType.SUB_ELEMENT;
		}
		return FavoriteType.INVALID;
	}

	/// <summary>
	/// お気に入り枠から属性へ（属性の枠以外は NON）
	/// </summary>
	public static Element ToElement(FavoriteCharaIndex a_Index)
	{
		// For the five element slots this reverses ElementExtension.ToFavoriteCharaIndex, for
		// example SUB_REI gives Element.REI.
		switch (a_Index)
		{
		case FavoriteCharaIndex.SUB_JIN:
			return Element.JIN;
		case FavoriteCharaIndex.SUB_GI:
			return Element.GI;
		case FavoriteCharaIndex.SUB_REI:
			return Element.REI;
		case FavoriteCharaIndex.SUB_CHI:
			return Element.CHI;
		case FavoriteCharaIndex.SUB_SHIN:
			return Element.SHIN;
		}
		// MAIN and SUB_DEFAULT both end here as NON.
		return Element.NON;
	}
}
