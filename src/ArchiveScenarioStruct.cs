/*
 * Plain data holder that pairs a battle scenario type with that scenario's master id, both set by
 * the constructor.
 */
using UnityEngine;
public class ArchiveScenarioStruct
{
	public AdventureConst.enBattleScenario scenario_type;		//!<シナリオのタイプ
	public string scenario_id;			//!< シナリオのmaster_id

	public ArchiveScenarioStruct(AdventureConst.enBattleScenario scenarioType, string scenarioId)
	{
		scenario_type = scenarioType;
		scenario_id = scenarioId;
	}
}
