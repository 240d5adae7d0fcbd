using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the emote data array and the emote player for the position tool.
/// </summary>
public class EmotePosition_EmoteConfigCtrl : MonoBehaviour
{
    [SerializeField]
    private EmoteRenderImageCtrl m_EmoteRenderImageCtrl;
    [SerializeField]
    private EmoteCtrl m_EmoteCtrl;
    [SerializeField]
    private EmotePlayer m_EmotePlayer;
    [SerializeField]
    private chara_image_position_mast_VOs m_Chara_image_pos;

    private chara_image_position_mast_VO[] m_Chara_pos_elements;
    private DirectoryInfo m_Dir;
    private EmoteData[] m_Emotes;
    private string m_CharaID = string.Empty;
    private string m_PathToCharacter = "Assets/ExternalResources/Character/";


    void Start()
    {
        m_Dir = new DirectoryInfo(m_PathToCharacter);
        int EmoteNb = EmoteNumber();
        // The array length comes from EmoteNumber, which always returns zero here, so the array is
        // empty.
        m_Emotes = new EmoteData[EmoteNb];
        m_Chara_pos_elements = m_Chara_image_pos.elements.ToArray();

        InitEmotes(EmoteNb);
        LoadEmote();
    }

    /// <summary>
    /// Chargement d'un objet dans la viewport
    /// Loading object to the viewport
    /// </summary>
    public void LoadEmote()
    {
        string charaId;
        // Random.Range with ints excludes the upper bound, so the count itself is the upper bound;
        // with a count of zero there is nothing to load.
        int count = EmoteNumber();
        if (count <= 0)
            return;
        int rnd = Random.Range(0, count);
        charaId = m_Emotes[rnd].Id;
        m_CharaID = charaId;
        // The render control is initialised before its m_EmoteCtrl is read, replacing the
        // inspector value.
        m_EmoteRenderImageCtrl.Init();
        m_EmoteCtrl = m_EmoteRenderImageCtrl.m_EmoteCtrl;
        m_EmoteCtrl.Init(false);
        m_EmoteRenderImageCtrl.SetPosition(EmoteRenderImageCtrl.AT_LEFT_POSITION);

        // The name is the ID directly followed by "psb", with no dot.
        string charaname = charaId + "psb";
        EmotePositionLoadPSB(charaname, charaId);
    }

    /// <summary>
    /// Chargement du .psb dans la viewport
    /// Load .psb objects in the viewport
    /// </summary>
    /// <param name="sName"></param>
    /// <param name="Id"></param>
    public void EmotePositionLoadPSB(string sName, string Id)
    {
    }

    /// <summary>
    /// Initalisation des emotes dans la scène
    /// Emotes initialisation in the scene
    /// </summary>
    /// <param name="emoteNumber"></param>
    public void InitEmotes(int emoteNumber)
    {
    }

    /// <summary>
    /// Set the emote values
    /// </summary>
    /// <param name="charaid"></param>
    /// <param name="it"></param>
    public void SetEmote(string charaid, int it)
    {
        for (int i = 0; i < m_Chara_pos_elements.Length; i++)
        {
            if (m_Chara_pos_elements[i].chara_id == charaid)
            {
                // The first entry with a matching chara_id wins; without a match the entry keeps
                // its previous values.
                m_Emotes[it].Chara_pos = m_Chara_pos_elements[i].emote_position;
                m_Emotes[it].Chara_scale = m_Chara_pos_elements[i].emote_scale;
                break;
            }
        }
    }

    /// <summary>
    /// Obtenir le nombre de .psb dans la scène
    /// Obtain the number of .psb in the scene
    /// </summary>
    /// <returns></returns>
    private int EmoteNumber()
    {
        int number = 0;
        return number;
    }

    /// <summary>
    /// Obtenir l'objet actuellement en viewport
    /// Obtain the current object
    /// </summary>
    /// <returns></returns>
    public string GetCharaID()
    {
        return m_CharaID;
    }
    /// <summary>
    /// Défini l'objet actuellement en viewport
    /// Define the current object
    /// </summary>
    /// <param name="p_CharaID"></param>
    public void SetCharaID(string p_CharaID)
    {
        m_CharaID = p_CharaID;
    }

    /// <summary>
    /// Retourne le tableau entier d'EmoteData
    /// Return all of the EmoteData array
    /// </summary>
    /// <returns></returns>
    public EmoteData[] GetEmotesData()
    {
        // The live array is returned, so callers' changes show up here.
        return m_Emotes;
    }

    /// <summary>
    /// Retourne l'EmotePlayer
    /// Return the EmotePlayer
    /// </summary>
    /// <returns></returns>
    public EmotePlayer GetEmotePlayer()
    {
        return m_EmotePlayer;
    }
}
