/*
 * Wraps CRI ADX2 for the rest of the game. Cue sheets are registered with CriAtom and also tracked
 * per sound category in a dictionary keyed by source name, so they can be found, checked, unloaded
 * and cancelled by category. Each Adx2Player adds itself to m_Players, which lets the manager
 * answer IsPlaying and stop sounds by category and cue name. Internal files are loaded by relative
 * StreamingAssets path, and external files are loaded from the install folder.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// CRI ADX2 の窓口（常駐）。ACF を登録し、サウンドの種類（BGM/SE/VOICE）ごとにキューシートを読み書きし、
/// 種類ごとの音量を CRI のカテゴリ音量に渡す。内部のキューシートは StreamingAssets から、
/// 外部のものはインストール先（Adx2Const.GetLocalInstallPath）から読む
/// </summary>
public class Adx2Manager : MonoBehaviour
{
	private readonly Dictionary<Adx2Const.CATEGORY, Dictionary<string, CriAtomCueSheet>> m_CueSheets = new Dictionary<Adx2Const.CATEGORY, Dictionary<string, CriAtomCueSheet>>();
	private readonly List<Adx2Player> m_Players = new List<Adx2Player>();

	/// <summary>
	/// ACF を登録済みか
	/// </summary>
	public bool IsInitialized { get; private set; }

	/// <summary>
	/// 読み込み中のキューシートがあるか
	/// </summary>
	public bool IsLoading
	{
		get
		{
			// Reports loading if CriAtom says any cue sheet is still loading, or if any tracked
			// sheet is.
			if (CriAtom.CueSheetsAreLoading)
			{
				return true;
			}
			foreach (Dictionary<string, CriAtomCueSheet> sheets in m_CueSheets.Values)
			{
				foreach (CriAtomCueSheet sheet in sheets.Values)
				{
					if (sheet.IsLoading)
					{
						return true;
					}
				}
			}
			return false;
		}
	}

	private void Awake()
	{
		SA.m_Adx2Manager = this;
	}

	/// <summary>
	/// StreamingAssets の ACF を登録する
	/// </summary>
	public void Initialize(string a_AcfFileName)
	{
		CriAtomEx.RegisterAcf(null, Path.Combine(Application.streamingAssetsPath, a_AcfFileName));
		IsInitialized = true;
	}

	/// <summary>
	/// 種類の音量（0～1）
	/// </summary>
	public void SetCategoryVolume(Adx2Const.CATEGORY a_Category, float a_Volume)
	{
		// The enum name is used as the CRI category name, so the enum names must match the
		// category names defined in the ACF for volumes to apply.
		CriAtomExCategory.SetVolume(a_Category.ToString(), a_Volume);
	}

	/// <summary>
	/// キューシートを読む
	/// </summary>
	public void LoadSoundData(Adx2Const.CATEGORY a_Category, string a_SourceName, string a_AcbFilePath, string a_AwbFilePath, bool a_IsInternal)
	{
		// Loading a source name that already exists in the same category replaces the tracked
		// entry for that name.
		GetSheets(a_Category)[a_SourceName] = CriAtom.AddCueSheet(a_SourceName, GetPath(a_AcbFilePath, a_IsInternal), GetPath(a_AwbFilePath, a_IsInternal));
	}

	/// <summary>
	/// キューシートを読み始める（終わりは IsLoading で見る）
	/// </summary>
	public void LoadSoundDataAsync(Adx2Const.CATEGORY a_Category, string a_SourceName, string a_AcbFilePath, string a_AwbFilePath, bool a_IsInternal)
	{
		GetSheets(a_Category)[a_SourceName] = CriAtom.AddCueSheetAsync(a_SourceName, GetPath(a_AcbFilePath, a_IsInternal), GetPath(a_AwbFilePath, a_IsInternal));
	}

	/// <summary>
	/// 読み込み中のキューシートをやめる
	/// </summary>
	public void StopLoad()
	{
		foreach (Dictionary<string, CriAtomCueSheet> sheets in m_CueSheets.Values)
		{
			// Names are collected first and removed afterwards, because removing from a dictionary
			// while enumerating it throws.
			List<string> loading = new List<string>();
			foreach (KeyValuePair<string, CriAtomCueSheet> pair in sheets)
			{
				if (pair.Value.IsLoading)
				{
					loading.Add(pair.Key);
				}
			}
			for (int i = 0; i < loading.Count; i++)
			{
				CriAtom.RemoveCueSheet(loading[i]);
				sheets.Remove(loading[i]);
			}
		}
	}

	/// <summary>
	/// その種類のキューシートをすべて捨てる
	/// </summary>
	public void UnloadSoundData(Adx2Const.CATEGORY a_Category)
	{
		Dictionary<string, CriAtomCueSheet> sheets = GetSheets(a_Category);
		foreach (string name in sheets.Keys)
		{
			CriAtom.RemoveCueSheet(name);
		}
		sheets.Clear();
	}

	/// <summary>
	/// キューシートを1つ捨てる
	/// </summary>
	public void UnloadSoundData(Adx2Const.CATEGORY a_Category, string a_SourceName)
	{
		// The sheet is removed from CriAtom only if this category was tracking it, so an unknown
		// name does nothing.
		if (GetSheets(a_Category).Remove(a_SourceName))
		{
			CriAtom.RemoveCueSheet(a_SourceName);
		}
	}

	/// <summary>
	/// キューシートを読み終えているか
	/// </summary>
	public bool IsLoadSoundData(Adx2Const.CATEGORY a_Category, string a_SourceName)
	{
		CriAtomCueSheet sheet;
		// True only when the sheet is tracked, has finished loading and has no error.
		return GetSheets(a_Category).TryGetValue(a_SourceName, out sheet) && !sheet.IsLoading && !sheet.IsError;
	}

	/// <summary>
	/// その種類で鳴っているものがあるか
	/// </summary>
	public bool IsPlaying(Adx2Const.CATEGORY a_Category)
	{
		return m_Players.Exists(x => x != null && x.Category == a_Category && x.IsPlaying());
	}

	/// <summary>
	/// その種類で a_Key を鳴らしているものを止める
	/// </summary>
	public void Stop(Adx2Const.CATEGORY a_Category, string a_Key)
	{
		for (int i = 0; i < m_Players.Count; i++)
		{
			// Matches on the last cue each player started, so a player that has since moved to
			// another cue is not stopped.
			if (m_Players[i] != null && m_Players[i].Category == a_Category && m_Players[i].LastSoundName == a_Key)
			{
				m_Players[i].Stop();
			}
		}
	}

	/// <summary>
	/// インストールした外部サウンドのファイルを消す
	/// </summary>
	public void DeleteFile(string a_Path)
	{
		string path = GetPath(a_Path, false);
		if (File.Exists(path))
		{
			File.Delete(path);
		}
	}

	/// <summary>
	/// インストールした ADV のサウンドをすべて消す
	/// </summary>
	public void DeleteAllAdvFiles()
	{
		string path = Path.Combine(Adx2Const.GetLocalInstallPath(), Adx2Const.ADV_SOUND_FOLDER_NAME);
		if (Directory.Exists(path))
		{
			Directory.Delete(path, true);
		}
	}

	/// <summary>
	/// その種類のキューシートから a_CueName を持つもののACB（無ければ null）
	/// </summary>
	public CriAtomExAcb FindAcb(Adx2Const.CATEGORY a_Category, string a_CueName)
	{
		// Returns the ACB of the first sheet found that contains the cue. Sheets with no ACB yet
		// are skipped.
		foreach (CriAtomCueSheet sheet in GetSheets(a_Category).Values)
		{
			if (sheet.acb != null && sheet.acb.Exists(a_CueName))
			{
				return sheet.acb;
			}
		}
		return null;
	}

	internal void AddPlayer(Adx2Player a_Player)
	{
		m_Players.Add(a_Player);
	}

	internal void RemovePlayer(Adx2Player a_Player)
	{
		m_Players.Remove(a_Player);
	}

	/// <summary>
	/// Creates an empty dictionary the first time a category is used, so callers never get null.
	/// </summary>
	private Dictionary<string, CriAtomCueSheet> GetSheets(Adx2Const.CATEGORY a_Category)
	{
		Dictionary<string, CriAtomCueSheet> sheets;
		if (!m_CueSheets.TryGetValue(a_Category, out sheets))
		{
			sheets = new Dictionary<string, CriAtomCueSheet>();
			m_CueSheets[a_Category] = sheets;
		}
		return sheets;
	}

	// 内部は StreamingAssets からの相対パスのまま、外部はインストール先のパス
	private static string GetPath(string a_Path, bool a_IsInternal)
	{
		if (string.IsNullOrEmpty(a_Path) || a_IsInternal)
		{
			return a_Path;
		}
		// Backslashes are turned into forward slashes after combining the path with the install
		// folder.
		return Path.Combine(Adx2Const.GetLocalInstallPath(), a_Path).Replace("\\", "/");
	}
}
