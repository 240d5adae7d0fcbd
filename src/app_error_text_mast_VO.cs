using System;

/// <summary>One error text row: the error code as id, its category, the code shown to the player and the text.</summary>
[Serializable]
public class app_error_text_mast_VO
{
	public string id;
	public string category;
	public string discrimination_code;
	public string text_ja;
}
