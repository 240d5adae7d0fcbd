/// <summary>
/// Holds the tutorial parties: the party each tutorial stage ("{chapter_id}-{quest_id}") is played with.
/// </summary>
public class tutorial_party_mast_Proxy
{
	private static tutorial_party_mast_Proxy singletonInstance;

	public tutorial_party_mast_VOs m_tutorial_party_mast_VOs_local;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<tutorial_party_mast_VOs>("tutorial_party_mast_VOs", delegate(tutorial_party_mast_VOs aValue)
		{
			singletonInstance = new tutorial_party_mast_Proxy();
			singletonInstance.m_tutorial_party_mast_VOs_local = aValue;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return singletonInstance != null;
	}

	/// <summary>The party of the stage, or null when the stage has none.</summary>
	public static tutorial_party_mast_VO GetTutorialPartyByStageId(string stage_id)
	{
		return singletonInstance.m_tutorial_party_mast_VOs_local.elements.Find(x => x.stage_id == stage_id);
	}

	/// <summary>True when a stage of the chapter is a tutorial stage.</summary>
	public static bool IsTutorialChapter(string chapter_id)
	{
		return singletonInstance.m_tutorial_party_mast_VOs_local.elements.Exists(x => x.stage_id.StartsWith(chapter_id + "-"));
	}
}
