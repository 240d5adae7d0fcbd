/// <summary>
/// キャラクター情報画面の魂シート（補正）のページ（SQ_CharacterInfoCtrl がページの一つとして持つ）.
/// </summary>
public class SQ_CharacterInfo_Revise : SQ_CharacterInfo_Base
{
}
