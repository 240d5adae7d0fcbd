/*
 * Shared constants for the adventure scenes: asset bundle paths, message speed and screen effect
 * enums, line and colour limits, and a lookup of a quest's main scenario ID by battle phase.
 * mfGetMainScenarioName indexes the quest master's scenario_id list by the enBattleScenario value,
 * and mfIsExistMainScenario turns that result into a bool.
 */
using UnityEngine;

/// <summary>
/// アドベンチャー定数.
/// </summary>
public class AdventureConst
{
	// ============================================================
	// Asset Bundle
	// ============================================================

	public static readonly string sScriptDataPathBase = "Adventure/ScriptData";
    public static readonly string BackgroundAssetBundleName = "Adventure/Bg";
    public static readonly string CharacterAssetBundleName = "Adventure/Char";
    public static readonly string PrefabAssetBundleName = "Adventure/Prefab";
	public static readonly string PSBAssetBundleName = "AssetBundle/chara/motion_image";

	public enum MessageSpeed
	{
		SLOW 		= 0,	//!< 通常遅い.
		NORMAL		= 1,	//!< 通常.
		HIGH		= 2, 	//!< 通常速い.
		MAX			= 3,	//!< 通常最速.
	}
	public enum ScreenEffectColorType
	{
		HAZE_PAST 		= 0,
		HAZ_BLUR		= 1,
		COLOR_MAX		= 2,
	}

	/// <summary>
	/// The numeric value of each member is used directly as the index into
	/// battle_quest_mast_VO.scenario_id, and _MAX (7) is the smallest list length accepted.
	/// </summary>
	public enum enBattleScenario : int
	{
		Before,
		FirstMap,
		BossMap,
		BossAppear,
		Clear,
		After,
		FirstGimmick,
        _MAX,
	}

	public const int MaxChachEmoteNum = 4;

	// ============================================================
	// シーン定数.
	// ============================================================
	public const int MESSAGE_LINES_MAX = 3;	// メッセージ最大文字列数.

	public const float	SCREEN_HAZE_PAST_COLOR_R = 0.475f;//124
	public const float	SCREEN_HAZE_PAST_COLOR_G = 0.416f;//108
	public const float	SCREEN_HAZE_PAST_COLOR_B = 0.235f;//60
	public const float	SCREEN_HAZE_BLUR_COLOR   = 0.000f;//0

    /// <summary>
    /// Returns true only when mfGetMainScenarioName yields an ID, so a missing list, a list that is
    /// too short and an empty slot all give false.
    /// </summary>
    public static bool mfIsExistMainScenario(battle_quest_mast_VO cBtlQuestMast, enBattleScenario eType)
    { 
        string  cScenarioID = AdventureConst.mfGetMainScenarioName(cBtlQuestMast,eType);
		if (cScenarioID == null)
        {
			return false;
		}
		else
        {
			return true;
		}
	}

	public static string mfGetMainScenarioName(battle_quest_mast_VO cBtlQuestMast, enBattleScenario eType)
    {
		// Returns null when the list is null, holds fewer than 7 entries, or the chosen slot is
		// null or empty. For example, a list of 6 entries gives null even for Before, whose slot 0
		// exists.
		if (cBtlQuestMast.scenario_id == null || ((int)enBattleScenario._MAX) > cBtlQuestMast.scenario_id.Count || string.IsNullOrEmpty(cBtlQuestMast.scenario_id[(int)eType]))
        {
			return null;
		}
		else
        {
			return cBtlQuestMast.scenario_id[(int)eType];
		}
	}
}
