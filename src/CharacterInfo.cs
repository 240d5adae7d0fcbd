using UnityEngine;

public enum CharacterInfoType
{
    Normal,      // キャラクター情報
    Equip,      // 装備
    Gift,       // プレゼントあげる
    Story,      // ストーリー
	Revise,		// 補正
	EquipToParty,//装備（要求→パーティー）
	GiftToBurnish,//あげる（プレゼント画面から）
	BurnishToInfo,//キャラ詳細情報へ
}

/// <summary>
/// Value 2 is not used. All numbers are explicit, so reordering members keeps their values.
/// </summary>
public enum CharacterInfo_State_Scene_MoveMode
{
    /*! 閉じる */
    SCENE_MOVEMODE_CLOSE = 0,
    /*! リストに戻る */
    SCENE_MOVEMODE_LIST = 1,
    /*! キャラ情報からリストに戻る */
    SCENE_MOVEMODE_CHARA_INFO_TO_LIST = 2,
	/*! キャラ情報に戻る */
	SCENE_MOVEMODE_CHARA_INFO = 3,
	/*! キャラ限界突破に */
	SCENE_MOVEMODE_BURNISH = 4,
	/*! キャラ装備に */
	SCENE_MOVEMODE_EQUIP = 5,
	/*! キャラストーリーに */
	SCENE_MOVEMODE_STORY = 6,
	/*! キャラ補正に */
	SCENE_MOVEMODE_CHARA_REVISE = 7,
	/*! キャラプレゼントに */
	SCENE_MOVEMODE_GIFT = 8,
 	/*! 3Dモデル表示に */
	SCENE_MOVEMODE_CHARA_VIEW = 9,
 	/*! キャラ装備Topに */
	SCENE_MOVEMODE_EQUIP_TOP = 10,
 	/*! キャラ装備おまかせに */
	SCENE_MOVEMODE_AUTO_EQUIP = 11,
 	/*! 背景の選択に */
	SCENE_MOVEMODE_CHANGE_BACKGROUND = 12,
	/*! コスチュームの選択に */
	SCENE_MOVEMODE_CHANGE_COSTUME = 13,
	/*! 限界突破解除 */
	SCENE_MOVEMODE_BURNISH_CANCEL = 14,
	/*! (補助決戦用)クエストへ遷移 */
	SCENE_MOVEMODE_QUEST = 15,
	/*! (補助決戦用)要求リストに遷移 */
	SCENE_MOVEMODE_REQUEST = 16,


}

// キャラクターパラメータ種別
public enum CharacterParamType
{
    /** 攻撃 */
    Attack      = 0x01,
    /** 防御 */
    Defence     = 0x02,
    /** 体力 */
    Hp          = 0x03,
    /** 技術 */
    Tech        = 0x04,
    /** 運 */
    Luck        = 0x05,

	/// <summary>
	/// Leader sits at 100, apart from the stat codes 1 to 5. 0 is not a member, so a default value
	/// matches none.
	/// </summary>
	Leader      = 100,
};
