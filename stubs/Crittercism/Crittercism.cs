// Stand-in for the Crittercism crash-reporting SDK: no report is sent anywhere; breadcrumbs, the
// username and the metadata values are only kept in this process.
using System.Collections.Generic;

public static class Crittercism
{
	private static readonly List<string> s_Breadcrumbs = new List<string>();
	private static readonly Dictionary<string, string> s_Values = new Dictionary<string, string>();
	private static string s_Username;

	public static void LeaveBreadcrumb(string breadcrumb)
	{
		s_Breadcrumbs.Add(breadcrumb);
	}

	public static void SetUsername(string username)
	{
		s_Username = username;
	}

	public static void SetValue(string key, string value)
	{
		s_Values[key] = value;
	}
}
