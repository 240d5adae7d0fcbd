// Stand-in for the UniAndroidPermission plug-in (Android runtime permissions). This machine has no
// Android permission system and its storage is writable, so every permission counts as granted.
using System;

public enum AndroidPermission
{
	WRITE_EXTERNAL_STORAGE,
}

public static class UniAndroidPermission
{
	public static bool IsPermitted(AndroidPermission permission)
	{
		return true;
	}

	public static void RequestPermission(AndroidPermission permission, Action onAllow, Action onDeny, Action onDenyAndNeverAskAgain)
	{
		if (onAllow != null) onAllow();
	}
}
