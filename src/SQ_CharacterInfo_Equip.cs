/// <summary>
/// キャラクター情報画面の装備のページ（SQ_CharacterInfoCtrl がページの一つとして持つ）.
/// </summary>
public class SQ_CharacterInfo_Equip : SQ_CharacterInfo_Base
{
}
