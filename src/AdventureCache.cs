using UnityEngine;

/// <summary>
/// イメージ用抽象化クラス。
/// </summary>
public class AdventureCache_IMG
{
	public string						_filename;
	public Texture2D					_sTex2D;
	public Sprite						_sSpr;
}

/// <summary>
/// サウンド用抽象化クラス。
/// </summary>
public class AdventureCache_Sound
{
	public int							_iType;
	public string						_filename;
}

/// <summary>
/// エモート用抽象化クラス。
/// </summary>
public class AdventureCache_Emote
{
	public string						_filename;
	public TextAsset					_psb;
}
