
/// <summary>
/// Keeps the battle tutorial table in static fields set by the load callback and finds rows by a
/// stage id built as "{chapterId}-{questId}", so chapter "1" and quest "2" give "1-2".
/// GetTutorialBattle returns the first row also matching wave and timing, or null;
/// HasTutorialBattle reports whether any row has the stage. Both throw NullReferenceException
/// before load.
/// </summary>
public class tutorial_battle_mast_Proxy
{
	/// <summary>
	/// When a battle tutorial row plays (its timing column).
	/// </summary>
	public enum playTimingIds
	{
		PLAYTIMING_ON_START_WAVE = 1,
		PLAYTIMING_ON_ENTRY_PLAYER = 2,
	}

	public static void mfLoadAsync ()
	{
		 ResourceUtil.LoadExcelMasterAny<tutorial_battle_mast_VOs>("tutorial_battle_mast_VOs",delegate(tutorial_battle_mast_VOs aValue) {
			m_tutorial_battle_mast_VOs = aValue;
			m_tIsLoadFinish = true;
		});
	}
	
	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}
	
	public static void Make()
	{
		if(m_tutorial_battle_mast_VOs == null)

		{
			return;
		}
	}

	public static tutorial_battle_mast_VO GetTutorialBattle(string chapterId, string questId, int waveNo, int timing)
	{
		Make();

		string stageId = string.Format("{0}-{1}", chapterId, questId);
		return m_tutorial_battle_mast_VOs.elements.Find(x => {
			return x.stage_id == stageId && x.wave == waveNo && x.timing == timing;
		});
	}

	public static bool HasTutorialBattle(string chapterId, string questId)
	{
		Make();

		string stageId = string.Format("{0}-{1}", chapterId, questId);
		return m_tutorial_battle_mast_VOs.elements.Find(x => {
			return x.stage_id == stageId;
		}) != null;
	}

	private static tutorial_battle_mast_VOs m_tutorial_battle_mast_VOs = null;
	private static bool m_tIsLoadFinish;
}
