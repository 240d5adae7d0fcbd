/*
 * Plays a scenario during battle. Play fills the SVO adventure fields and loads the ADVENTURE
 * scene additively. Update polls until the adventure starts, and IsFinished then reports its end.
 * Release unloads the scene and replays the saved BGM. Callers go Play, wait on IsFinished, then
 * Release.
 */
using UnityEngine;

/// <summary>
/// バトル中のアドベンチャー（シナリオ）再生。アドベンチャーのシーンを重ねて読み込み、終わったら外す。
/// </summary>
public class BattleAdventureCtrl : MonoBehaviour
{
	private bool m_IsLoading;
	private string m_RestoreBgm;

	public bool IsStarted { get; private set; }

	/// <summary>bgm は終了後に戻すBGM</summary>
	public void Play(string scenarioName, string bgm, bool isOverlay)
	{
		m_RestoreBgm = bgm;
		IsStarted = false;
		SVO._AdventureScriptParsed = null;
		SVO._AdventureIsReady = true;
		SVO._AdventureCharaID = string.Empty;
		SVO._AdventureScenarioID = scenarioName;
		SVO._AdventureCallCsRead = true;
		m_IsLoading = true;
		SA.m_SQManager.LoadAsyncAdditive(SQManager.SQ.ADVENTURE, () => {
			if (isOverlay)
			{
				SQ_AdventureCtrl.Instance.RunClear(true);
			}
			else
			{
				SQ_AdventureCtrl.Instance.RunBlack(true);
			}
		});
	}

	void Update()
	{
		// StartAdv(false) is polled each frame while loading. IsStarted turns true only when it
		// succeeds, so IsFinished stays false until then.
		if (m_IsLoading && SQ_AdventureCtrl.Instance != null && SQ_AdventureCtrl.Instance.StartAdv(false))
		{
			m_IsLoading = false;
			IsStarted = true;
		}
	}

	public bool IsFinished()
	{
		// A vanished adventure instance also counts as finished.
		return IsStarted && (SQ_AdventureCtrl.Instance == null || SQ_AdventureCtrl.Instance.IsFinish() || SQ_AdventureCtrl.Instance.IsErrorFinish());
	}

	public void Release()
	{
		SA.m_SQManager.Unload(SQManager.SQ.ADVENTURE);
		IsStarted = false;
		if (!string.IsNullOrEmpty(m_RestoreBgm))
		{
			SA.m_SoundManagerCtrl.PlayBGM(m_RestoreBgm, 1.0f, false);
		}
	}
}
