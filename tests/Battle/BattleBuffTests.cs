using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Buffs on the battle clock: they stack, count down with the battle's game time (not during events), and end.
/// </summary>
public class BattleBuffTests : IDisposable
{
	readonly SQ_BattleCtrl m_Ctrl;

	public BattleBuffTests()
	{
		EngineHost.Reset();
		// The battle scene's controller, with its background canvas, taking over as the battle in progress.
		var go = new GameObject("SQ_Battle");
		go.SetActive(false);
		m_Ctrl = go.AddComponent<SQ_BattleCtrl>();
		var bg = new GameObject("BgCanvas");
		bg.AddComponent<Canvas>();
		typeof(SQ_BattleCtrl).GetField("m_BgCanvas", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(m_Ctrl, bg);
		m_Ctrl.Run();
		m_Ctrl.GameTimeScaleCtrl.Init();
		m_Ctrl.ModeChange(SQ_BattleCtrl.MODE.BATTLE_LOOP);
	}

	public void Dispose()
	{
		EngineHost.Reset();
	}

	void Tick(BattleBuff buff, float seconds)
	{
		for (float t = 0f; t < seconds; t += EngineHost.FrameDeltaTime)
		{
			EngineHost.RunFrame();
			buff.Update();
		}
	}

	[Fact]
	public void BuffsStackCountDownAndEnd()
	{
		var buff = new BattleBuff();
		buff.AttachBuffFromID(BattleDefine.BUFF_ID.SLOW, 10f, 1f);
		buff.AttachBuffFromID(BattleDefine.BUFF_ID.SLOW, 5f, 3f);
		buff.AttachBuffFromID(BattleDefine.BUFF_ID.GUARD, 1f);
		Assert.Equal(15f, buff.GetBuffParamSum(BattleDefine.BUFF_ID.SLOW));

		Tick(buff, 1.5f);
		// The one-second buff has run out; the three-second one and the endless one remain.
		Assert.Equal(5f, buff.GetBuffParamSum(BattleDefine.BUFF_ID.SLOW));

		// During an event the clock stands still.
		m_Ctrl.ModeChange(SQ_BattleCtrl.MODE.CLEAR);
		Tick(buff, 3f);
		Assert.True(buff.IsBuff(BattleDefine.BUFF_ID.SLOW));

		m_Ctrl.ModeChange(SQ_BattleCtrl.MODE.BATTLE_LOOP);
		Tick(buff, 2f);
		Assert.False(buff.IsBuff(BattleDefine.BUFF_ID.SLOW));
		Assert.True(buff.IsBuff(BattleDefine.BUFF_ID.GUARD));
	}

	[Fact]
	public void UsingUpOneBuffLeavesAnotherBuffWithNoParam()
	{
		var enemy = new GameObject("Enemy").AddComponent<BattleEnemy>();
		var buff = new BattleBuff(enemy);
		buff.AttachBuffFromID(BattleDefine.BUFF_ID.HYPER_ARMER, 0f, 5f);
		buff.AttachBuffFromID(BattleDefine.BUFF_ID.GUTS, 1f);

		// The one guts is used up and goes; the hyper armour (a flag, no param) stays.
		buff.SubBuffParam(BattleDefine.BUFF_ID.GUTS, 1f);
		Assert.False(buff.IsBuff(BattleDefine.BUFF_ID.GUTS));
		Assert.True(buff.IsBuff(BattleDefine.BUFF_ID.HYPER_ARMER));
	}
}
