/*
 * Plays one sound at a time through its own CriAtomExPlayer. In Awake it adds itself to the
 * manager's player list, which requires SA.m_Adx2Manager to be set already, and it removes itself
 * in OnDestroy. Each Play stops the previous sound, sets the cue, volume, pitch, category and
 * loop, and keeps the playback handle that IsPlaying reads.
 */
using UnityEngine;

/// <summary>
/// 音を1つずつ鳴らすプレイヤー。キュー名で鳴らすときは種類のキューシートから探し（PlayNormal）、
/// キューシート名も渡されたらそこから鳴らす（PlayFast）
/// </summary>
public class Adx2Player : MonoBehaviour
{
	private CriAtomExPlayer m_Player;
	private CriAtomExPlayback m_Playback;
	private Adx2Const.CATEGORY m_DefaultCategory = Adx2Const.CATEGORY.SE;
	private Adx2Const.CATEGORY m_Category = Adx2Const.CATEGORY.SE;

	/// <summary>
	/// ループさせるか
	/// </summary>
	public bool loop { get; set; }

	/// <summary>
	/// ピッチ（ADX2 の値のまま）
	/// </summary>
	public float pitch { get; set; }

	/// <summary>
	/// 最後に鳴らしたキュー名
	/// </summary>
	public string LastSoundName { get; set; }

	/// <summary>
	/// 最後に鳴らした種類
	/// </summary>
	public Adx2Const.CATEGORY Category
	{
		get { return m_Category; }
	}

	private void Awake()
	{
		m_Player = new CriAtomExPlayer();
		LastSoundName = string.Empty;
		SA.m_Adx2Manager.AddPlayer(this);
	}

	private void OnDestroy()
	{
		if (SA.m_Adx2Manager != null)
		{
			SA.m_Adx2Manager.RemovePlayer(this);
		}
		if (m_Player != null)
		{
			m_Player.Dispose();
		}
	}

	/// <summary>
	/// キュー名だけで鳴らすときの種類
	/// </summary>
	public void SetDefaultCategory(Adx2Const.CATEGORY a_Category)
	{
		m_DefaultCategory = a_Category;
		// Also sets the current category, so IsPlaying and Stop match this category before
		// anything has been played.
		m_Category = a_Category;
	}

	public void PlayNormal(string a_CueName, float a_Volume, bool a_IsLoop)
	{
		PlayNormal(m_DefaultCategory, a_CueName, a_Volume, a_IsLoop);
	}

	/// <summary>
	/// その種類のキューシートから探して鳴らす
	/// </summary>
	public void PlayNormal(Adx2Const.CATEGORY a_Category, string a_CueName, float a_Volume, bool a_IsLoop)
	{
		Play(a_Category, SA.m_Adx2Manager.FindAcb(a_Category, a_CueName), a_CueName, a_Volume, a_IsLoop);
	}

	/// <summary>
	/// キューシートを名前で決めて鳴らす
	/// </summary>
	public void PlayFast(string a_SourceName, string a_CueName, float a_Volume, bool a_IsLoop)
	{
		// The ACB is taken by source name, and the default category is used for category volume
		// and lookups.
		Play(m_DefaultCategory, CriAtom.GetAcb(a_SourceName), a_CueName, a_Volume, a_IsLoop);
	}

	public bool IsPlaying()
	{
		return m_Playback.GetStatus() == CriAtomExPlayback.Status.Playing;
	}

	public bool IsPaused()
	{
		return m_Player.IsPaused();
	}

	public void Pause(bool a_IsPause)
	{
		if (a_IsPause)
		{
			m_Player.Pause();
		}
		else
		{
			// Resumes only playback that Pause stopped.
			m_Player.Resume(CriAtomEx.ResumeMode.PausedPlayback);
		}
	}

	public void Stop()
	{
		m_Player.Stop();
	}

	private void Play(Adx2Const.CATEGORY a_Category, CriAtomExAcb a_Acb, string a_CueName, float a_Volume, bool a_IsLoop)
	{
		m_Player.Stop();
		m_Category = a_Category;
		LastSoundName = a_CueName;
		m_Player.SetCue(a_Acb, a_CueName);
		m_Player.SetVolume(a_Volume);
		m_Player.SetPitch(pitch);
		m_Player.SetCategory(a_Category.ToString());
		// Loops if either the loop property or the argument asks for it.
		m_Player.Loop(loop || a_IsLoop);
		m_Playback = m_Player.Start();
	}
}
