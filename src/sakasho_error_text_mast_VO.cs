using System;

/// <summary>One platform SDK error text row: the SDK's error code, the code shown to the player and the text.</summary>
[Serializable]
public class sakasho_error_text_mast_VO
{
	public string error_code;
	public string discrimination_code;
	public string text_ja;
}
