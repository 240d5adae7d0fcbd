/// <summary>
/// キャラクター情報画面のストーリー一覧のページ（SQ_CharacterInfoCtrl がページの一つとして持つ）.
/// </summary>
public class SQ_CharacterInfo_Story : SQ_CharacterInfo_Base
{
}
