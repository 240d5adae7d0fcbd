using System.Text.RegularExpressions;

/// <summary>
/// Corrects text the player types: drops characters the server cannot store (surrogate pairs such as emoji, control
/// characters); a user name also loses its line breaks.
/// </summary>
public static class RegexUtil
{
	private static readonly Regex s_SurrogatePair = new Regex(@"[\uD800-\uDBFF][\uDC00-\uDFFF]|[\uD800-\uDFFF]");
	private static readonly Regex s_UserNameControl = new Regex(@"[\p{Cc}]");
	private static readonly Regex s_ProfileControl = new Regex(@"[\p{Cc}-[\n]]");

	public static string GetCorrectionUserName(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return string.Empty;
		}
		return s_UserNameControl.Replace(s_SurrogatePair.Replace(text, string.Empty), string.Empty);
	}

	public static string GetCorrectionProfile(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return string.Empty;
		}
		return s_ProfileControl.Replace(s_SurrogatePair.Replace(text.Replace("\r\n", "\n"), string.Empty), string.Empty);
	}
}
