/*
 * Holds static state for the Gpgs sign-in layer: a busy flag, an authenticated flag and an
 * auto-login skip preference persisted through PlayerPrefsEx. IsReady gates platform actions,
 * returning false while busy and otherwise returning the result of SignInGpgs.
 */
using UnityEngine;
using System;

public class KGpgsUtil
{
	private static bool m_isBusy = false;
	private static bool m_isGmsActivate = false;

	private static bool m_isAuthenticated = false;

	private static BaseDebug m_BaseDebug = new BaseDebug();

	/// <summary>
	/// Stored as its int value, so No is saved as 0 and Yes as 1.
	/// </summary>
	private enum eLoginSkip
	{ 
		No,
		Yes,
	}

	public static bool IsBusy()
	{
		return m_isBusy;
	}
	private static void SetBusy(bool isBusy)
	{
		m_isBusy = isBusy;
	}

	public static bool IsAuthenticated()
	{
		return m_isAuthenticated;
	}

	public static bool IsAutologinSkip()
	{
		// Any stored value other than 0 counts as skip, and 0 is also the default when the key was
		// never saved.
		if( PlayerPrefsEx.GetInt(OutGameConst.key_GpgsIsAutologinSkip,0) == 0 )
		{
			return false;
		}
		return true;
	}
	public static void SetAutologinSkip( bool isSkip )
	{
		eLoginSkip setVal = eLoginSkip.No;
		if( isSkip )
		{
			setVal =eLoginSkip.Yes;
		}
		PlayerPrefsEx.SetInt(OutGameConst.key_GpgsIsAutologinSkip,(int)setVal);
		// Saved at once so the choice persists without waiting for a later save.
		PlayerPrefsEx.Save();
	}

	public static bool IsReady()
	{
		// 多重処理防止
		if( IsBusy() == true )
		{
			m_BaseDebug.Log( "Is Busy!" );
			return false;
		}
		// Checked only after the busy test, so no sign-in is attempted while another operation
		// holds the busy flag.
		if( SignInGpgs() == false )
		{
			m_BaseDebug.Log( "Logging in; Failed" );
			return false;
		}

		return true;
	}

	public static void ActivateGpgs()
	{
	}

	public static bool SignInGpgs()
	{
		return true;
	}
	
	public static bool SignOutGpgs()
	{
		return true;
	}
	
	public static bool ShowLeaderboardUI(string boardid = null)
	{
		return true;
	}
	
	public static bool ReportScore(long score, string board, Action<bool> callback = null)
	{
		return true;
	}
	
	public static bool ShowAchievementsUI()
	{
		return true;
	}
	
	public static bool ReportAchievement(string achievementID, double progress, Action<bool> callback = null)
	{
		return true;
	}
	
	public static bool RevealAchievement(string achievementID, Action<bool> callback = null)
	{
		return true;
	}

	public static bool UnlockAchievement(string achievementID, Action<bool> callback = null)
	{
		return true;
	}
}
