using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Writes the story scene's assets (the app's own Resources, the content folder's AdventureUI prefab, a scenario script
/// and an empty text table) under a fresh engine root, as the app's own Resources hold them.
/// </summary>
static class AdventureTestAssets
{
	public static string RepoRoot([CallerFilePath] string source = "")
	{
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", ".."));
	}

	/// <summary>Makes the root and its Resources; returns the root.</summary>
	public static string Write(string scenarioId, string script)
	{
		string root = Path.Combine(Path.GetTempPath(), "adv-" + Path.GetRandomFileName());
		string res = Path.Combine(root, "Assets", "Resources");
		string appRes = Path.Combine(RepoRoot(), "Assets", "Resources");
		foreach (string file in Directory.GetFiles(appRes, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(res, Path.GetRelativePath(appRes, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		WriteStory(root, scenarioId, script);
		EngineHost.Root = root;
		return root;
	}

	/// <summary>Writes the story scene's UI prefab, a scenario script and an empty text table under an engine root's Resources.</summary>
	public static void WriteStory(string root, string scenarioId, string script)
	{
		string res = Path.Combine(root, "Assets", "Resources");
		Directory.CreateDirectory(Path.Combine(res, "adventure"));
		Directory.CreateDirectory(Path.Combine(res, "adventure_script"));
		Directory.CreateDirectory(Path.Combine(res, "master"));
		File.Copy(Path.Combine(RepoRoot(), "stubs", "GameServer", "content", "v1", "Archive", "Android", "adventure", "adventureui", "AdventureUI.prefab"),
			Path.Combine(res, "adventure", "AdventureUI.prefab"), true);
		File.WriteAllText(Path.Combine(res, "adventure_script", scenarioId + ".txt"), script);
		File.WriteAllText(Path.Combine(res, "master", "text_mast_VOs.json"), "{\"elements\":[]}");
	}
}
