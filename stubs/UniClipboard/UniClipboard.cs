// Stand-in for the UniClipboard plug-in (system clipboard): there is no device clipboard here, so
// the text goes nowhere.
public static class UniClipboard
{
	public static void SetText(string text)
	{
	}
}
