using System;
using UnityEngine;

/// <summary>
/// A count that recovers over time (quest keys, event keys, the EXP boost): how many there are now, the most there can
/// be, the minutes one takes to come back and when the next one comes back (unix ms).
/// </summary>
public class MandateVO
{
	public MandateVO(int a_curr, int a_max, int a_recovery_speed, long a_first_recovery_time)
	{
		curr = a_curr;
		max = a_max;
		recovery_speed = a_recovery_speed;
		first_recovery_time = a_first_recovery_time;
	}

	public int curr { get; set; }
	public int max { get; set; }
	public int recovery_speed { get; set; }
	public long first_recovery_time { get; set; }

	private long RecoveryMilliseconds
	{
		get { return recovery_speed * 60000L; }
	}

	/// <summary>
	/// Counts the ones that have come back by now (calling a_OnRecover once when any did) and tells the time until the next.
	/// </summary>
	public TimeSpan UpdateNextRecoverTime(Action a_OnRecover)
	{
		long now = TimeUtil.GetNowUnixTimeStamp();
		bool recovered = false;
		while (curr < max && RecoveryMilliseconds > 0 && now >= first_recovery_time)
		{
			curr++;
			first_recovery_time += RecoveryMilliseconds;
			recovered = true;
		}
		if (recovered && a_OnRecover != null)
		{
			a_OnRecover();
		}
		return curr < max ? TimeSpan.FromMilliseconds(Math.Max(0L, first_recovery_time - now)) : TimeSpan.Zero;
	}

	/// <summary>
	/// Sets the device's notice of a_id for the time the count is full again (kept in PlayerPrefs as unix ms; 0 when it is
	/// full now, so no notice is due).
	/// </summary>
	public void AddRecoverPushNotification(string a_id)
	{
		long fullTime = curr >= max ? 0L : first_recovery_time + (max - curr - 1) * RecoveryMilliseconds;
		PlayerPrefs.SetString(a_id, fullTime.ToString());
		PlayerPrefs.Save();
	}
}
