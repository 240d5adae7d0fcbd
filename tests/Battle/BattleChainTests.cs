using UnityEngine;
using Xunit;
using MODE = BattleDefine.CHARA_MODE;
using CONDITION = BattleDefine.CONDITION;

/// <summary>
/// The chain of a fighter's motions (its chain rows): an attack press in a motion's chain window moves on to the next
/// attack; once the window has passed, the chain's next row takes over and leads back to waiting.
/// </summary>
public class BattleChainTests : System.IDisposable
{
	readonly BattleWorld m_World = new BattleWorld();

	public void Dispose() => m_World.Dispose();

	static string Motion(MODE mode, int chain) => $@"{{ ""chara_id"": ""e001"", ""id"": {(int)mode}, ""end_time"": -1, ""chain_id"": {chain} }}";

	static string Chain(int id, float endTime, CONDITION condition, MODE next) =>
		$@"{{ ""chara_id"": ""e001"", ""id"": {id}, ""end_time"": {endTime.ToString(System.Globalization.CultureInfo.InvariantCulture)}, ""next_condition_type_1"": {(int)condition}, ""next_motion_id_1"": {(int)next} }}";

	[Fact]
	public void PressesInTheWindowGrowTheChainItBreaksWhenTheWindowPasses()
	{
		m_World.Const("PreInputTime", 0.2f);
		m_World.Master("motion_VOs", "{ \"elements\": [ " + string.Join(", ", Motion(MODE.WAIT, 1), Motion(MODE.ATTACK1, 2), Motion(MODE.ATTACK2, 3)) + " ] }");
		// From waiting a press starts the first attack; in its first 0.3 s a press leads on to the second, after that
		// it goes back to waiting. The second attack ends the chain.
		m_World.Master("chain_VOs", "{ \"elements\": [ " + string.Join(", ", Chain(1, -1f, CONDITION.ON_ATTACK, MODE.ATTACK1),
			Chain(2, 0.3f, CONDITION.ON_ATTACK, MODE.ATTACK2), Chain(2, -1f, CONDITION.AUTO, MODE.WAIT), Chain(3, -1f, CONDITION.AUTO, MODE.WAIT)) + " ] }");
		BattleMap map = m_World.EnemyMap("e001", "g001", $@"{{ ""enemy_id"": ""e001"", ""ai"": {(int)BattleDefine.ENEMY_AI.APPEAR_WAIT}, ""end_time"": -1 }}");
		var param = new GameObject("e001").AddComponent<BattleMapEnemyParam>();
		param.m_EnemyId = "e001";
		BattleEnemy enemy = map.AddEnemy(param);
		var input = (BattleInputDummy)BattleWorld.Field(typeof(BattleCharacterBase), "m_Input").GetValue(enemy);
		void Press() => input.AttackButtonLastPressTime = 0f;

		EngineHost.RunFrame();
		Assert.Equal(MODE.WAIT, enemy.Mode);
		Press();
		EngineHost.RunFrame();
		Assert.Equal(MODE.ATTACK1, enemy.Mode);
		Press();
		EngineHost.RunFrame();
		Assert.Equal(MODE.ATTACK2, enemy.Mode);
		// The second attack's chain has no press row: it goes back to waiting.
		EngineHost.RunFrame();
		Assert.Equal(MODE.WAIT, enemy.Mode);

		// Started again and left without a press: the first attack holds through its window, then the chain breaks
		// back to waiting.
		Press();
		EngineHost.RunFrame();
		Assert.Equal(MODE.ATTACK1, enemy.Mode);
		int frames = 0;
		Assert.True(EngineHost.RunUntil(() => { frames++; return enemy.Mode == MODE.WAIT; }, 60));
		Assert.InRange(frames * EngineHost.FrameDeltaTime, 0.3f, 0.3f + 2 * EngineHost.FrameDeltaTime);
	}
}
