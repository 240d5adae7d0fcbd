// Stand-in for the Crittercism crash-reporting SDK: no report is sent anywhere, so breadcrumbs, the
// username and the metadata values go nowhere.
public static class Crittercism
{
	public static void LeaveBreadcrumb(string breadcrumb)
	{
	}

	public static void SetUsername(string username)
	{
	}

	public static void SetValue(string key, string value)
	{
	}
}
