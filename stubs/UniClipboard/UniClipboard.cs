// Stand-in for the UniClipboard plug-in (system clipboard): there is no device clipboard here, so
// the text is kept in this process.
public static class UniClipboard
{
	private static string s_Text = string.Empty;

	public static void SetText(string text)
	{
		s_Text = text;
	}

	public static string GetText()
	{
		return s_Text;
	}
}
