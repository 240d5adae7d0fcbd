/*
 * Keeps the latest awakened instance in a static field and, when the app resumes from pause, sends
 * a resume event once initialization has completed.
 */
using UnityEngine;

public class SakashoAdMessageReciever : MonoBehaviour
{
	public static SakashoAdMessageReciever Instance;

	void Awake()
	{
		Instance = this;
	}

	public void onSetLaunchURL( string message )
	{
	}

	public void onSetLaunchURLWithFOX( string message )
	{
	}

	void OnApplicationPause( bool isPause )
	{
		if ( isPause == false )
		{
			if (!SakashoInitializer.IsInitialized())
			{
				return;
			}

			SakashoAd.SendResumeEvent(string.Empty);
		}
	}
}
