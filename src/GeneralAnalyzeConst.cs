/// <summary>
/// Names of the play-log events and of their parameters (HadoopLogManager.Add).
/// </summary>
public static class GeneralAnalyzeConst
{
	// events
	public const string CHARACTER_INFO_CLICK_FAVORITE_CONFIRM = "CHARACTER_INFO_CLICK_FAVORITE_CONFIRM";
	public const string CHARACTER_INFO_CLICK_REVISE_INFO = "CHARACTER_INFO_CLICK_REVISE_INFO";
	public const string USER_INFO_SET_SUB_FAVORITE_CONFIRM = "USER_INFO_SET_SUB_FAVORITE_CONFIRM";

	// parameters
	public const string CHARA_ID = "chara_id";
	public const string PRE_CHARA_ID = "pre_chara_id";
	public const string ACCESSORY_IDS = "accessory_ids";
	public const string AUTO_TYPE = "auto_type";
}
