/*
 * Holds the state shared by gacha detail and exchange info panels: a product id and a
 * load-completed flag that Init sets and clears, and a note text for the max-level case.
 * ResetParam and AllSpriteRelease do nothing here and are left for subclasses to override.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャ情報テーブル(ガチャ詳細・交換用)
/// </summary>
public class BaseGachaInfoContent : MonoBehaviour {

    [SerializeField, Header("注意書きのテキスト")]
    private Text m_LvMaxNoteText;

    /// <summary>
    /// Protected so a subclass can set it true once its own loading finishes; Init puts it back to
    /// false.
    /// </summary>
    protected bool m_IsLoadCompleted;
    private string m_ProductId = string.Empty;

    public string ProductId
    {
        get { return this.m_ProductId; }
    }

    public bool IsLoadCompleted
    {
        get { return this.m_IsLoadCompleted; }
    }

    /// <summary>
    /// Lvマックスの際の説明文を格納
    /// </summary>
    /// <param name="lvMaxNote"></param>
    public void SetLvMaxNote(string lvMaxNote)
    {
        this.m_LvMaxNoteText.text = lvMaxNote;
    }

    public virtual void Init(string productId)
    {
        this.m_ProductId = productId;
        this.m_IsLoadCompleted = false;
    }

    public virtual void ResetParam()
    {

    }

    public virtual void AllSpriteRelease()
    {

    }
}
