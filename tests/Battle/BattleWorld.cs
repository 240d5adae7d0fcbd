using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// A battle in progress for the battle area's tests: an engine root holding the app's Resources plus the master tables a
/// test writes, and the battle scene's controller (with its background canvas) taken over as the battle in BATTLE_LOOP,
/// its damage constants as the START step reads them from game_const_mast.
/// </summary>
sealed class BattleWorld : IDisposable
{
	public readonly SQ_BattleCtrl Ctrl;
	readonly string m_Root;

	public BattleWorld([CallerFilePath] string source = "")
	{
		EngineHost.Reset();
		string appRoot = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", ".."));
		m_Root = Path.Combine(Path.GetTempPath(), "battle-" + Path.GetRandomFileName());
		foreach (string file in Directory.GetFiles(Path.Combine(appRoot, "Assets", "Resources"), "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(m_Root, "Assets", "Resources", Path.GetRelativePath(Path.Combine(appRoot, "Assets", "Resources"), file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		Directory.CreateDirectory(Path.Combine(m_Root, "Assets", "Resources", "master"));
		EngineHost.Root = m_Root;
		SVO.battle_coop_party = null;
		SVO.battle_quest = null;

		var go = new GameObject("SQ_Battle");
		go.SetActive(false);
		Ctrl = go.AddComponent<SQ_BattleCtrl>();
		var bg = new GameObject("BgCanvas");
		bg.AddComponent<Canvas>();
		Field(typeof(SQ_BattleCtrl), "m_BgCanvas").SetValue(Ctrl, bg);
		Ctrl.Run();
		Ctrl.GameTimeScaleCtrl.Init();
		Ctrl.ModeChange(SQ_BattleCtrl.MODE.BATTLE_LOOP);
	}

	/// <summary>Writes a master table (its JSON) where the game reads masters from.</summary>
	public void Master(string name, string json)
	{
		File.WriteAllText(Path.Combine(m_Root, "Assets", "Resources", "master", name + ".json"), json);
	}

	/// <summary>Sets the damage constants (name without "GameConst", value) as the START step does from game_const_mast.</summary>
	public void Const(string name, object value)
	{
		typeof(SQ_BattleCtrl).GetProperty("GameConst" + name).SetValue(Ctrl, value);
	}

	public static FieldInfo Field(Type type, string name)
	{
		for (; type != null; type = type.BaseType)
		{
			FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (f != null) return f;
		}
		return null;
	}

	public void Dispose()
	{
		EngineHost.Reset();
		EngineHost.Root = null;
		SVO.battle_coop_party = null;
		// The master tables loaded here are dropped, so a later test loads its own.
		foreach (Type t in typeof(SQ_BattleCtrl).Assembly.GetTypes())
		{
			FieldInfo table = t.Name.EndsWith("_Proxy", StringComparison.Ordinal) ? t.GetField("singletonInstance", BindingFlags.Static | BindingFlags.NonPublic) : null;
			if (table != null && !table.IsInitOnly) table.SetValue(null, null);
		}
		try { Directory.Delete(m_Root, true); } catch (IOException) { }
	}
}
