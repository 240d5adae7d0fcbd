/*
 * Builds a list of character nodes from the subfolders of the character folder once, in Start.
 * Clicking a node loads that character's EmoteData from the config controller into its
 * EmotePlayer, together with the stored position and scale.
 */
using System.IO;
using UnityEngine;

public class EmotePositionCharaScriptViewer : MonoBehaviour
{
    [SerializeField]
    private GameObject m_NodeObject;
    [SerializeField]
    private Transform m_ListViewContentTransform;
    [SerializeField]
    private EmotePosition_EmoteConfigCtrl m_EmotePositionctrl;
    private EmoteScrViewNodeBoardCtrl m_AdvScrNodeBoardCtrl;

    private string m_PathToCharacter = "Assets/ExternalResources/Character/";
    void Start()
    {
        SetupScenarioFilesRecursive(m_PathToCharacter);
    }

    /// <summary>
    /// Récupéré la liste des objets
    /// Recover the object list
    /// </summary>
    /// <param name="path"></param>
    private void SetupScenarioFilesRecursive(string path)
    {
        DirectoryInfo di = new DirectoryInfo(path);
        int i = 0;
        // Only the first charaScrLenght subfolders are considered. i counts every considered
        // folder, including ones skipped for lack of an icon.
        int charaScrLenght = EmoteNumber();
        bool IsNull = true;
        byte[] bytes = null;

        foreach (var d in di.GetDirectories())
        {
            IsNull = true;
            if (i < charaScrLenght)
            {
                bytes = null;
                // The icon is read from <folder>/icon/<folder>.png. Any read error leaves bytes
                // null and IsNull false, so no node is made for that folder.
                try { bytes = File.ReadAllBytes(string.Format("{0}/{1}/icon/{2}.png", path, d.Name, d.Name)); }
                catch { IsNull = false; }

                if (bytes != null || IsNull)
                {
                    GameObject go = Instantiate(m_NodeObject);
                    go.transform.SetParentAndReset(m_ListViewContentTransform);
                    m_AdvScrNodeBoardCtrl = go.GetComponent<EmoteScrViewNodeBoardCtrl>();
                    // The directory part of <path>/<name>/motion_image ends in <name>, so folder
                    // abc gets the label "abc".
                    m_AdvScrNodeBoardCtrl.m_AdventureScrName.text = Path.GetFileName(Path.GetDirectoryName(string.Format("{0}/{1}/motion_image", path, d.Name)));
                    // LoadImage replaces the 2×2 placeholder size with the PNG's own size. The
                    // sprite covers the whole texture and has a centred pivot.
                    Texture2D texture = new Texture2D(2, 2);
                    texture.LoadImage(bytes);
                    m_AdvScrNodeBoardCtrl.m_CharaProfileImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    m_AdvScrNodeBoardCtrl.m_CharaProfileImage.overrideSprite = Resources.Load<Sprite>(string.Format("{0}/{1}icon/{2}", path, d.Name, d.Name));
                    m_AdvScrNodeBoardCtrl.m_AdventureScrButtonL.SetOnPointerClickCallback(OnClickScriptStartButtonL, Path.GetFileNameWithoutExtension(d.Name));
                }
                i++;
            }
        }
    }

    /// <summary>
    /// Sélection basé sur le nom du .psb
    /// Selection based on .psb name
    /// </summary>
    /// <param name="sCharaName"></param>
    public void OnClickScriptStartButtonL(string sCharaName)
    {
        m_EmotePositionctrl.SetCharaID(sCharaName);

        EmoteData[] emote = m_EmotePositionctrl.GetEmotesData();

        // The first EmoteData whose Id equals the clicked name is used. If nothing matches, only
        // the character ID changes.
        for (int i = 0; i < emote.Length; i++)
        {
            if (emote[i].Id == sCharaName)
            {
                m_EmotePositionctrl.GetEmotePlayer().LoadData(emote[i].Data, null);
                m_EmotePositionctrl.GetEmotePlayer().coord = new Vector2(emote[i].Chara_pos[0], emote[i].Chara_pos[1]);
                m_EmotePositionctrl.GetEmotePlayer().scale = emote[i].Chara_scale;
                break;
            }
        }
    }

    /// <summary>
    /// Retourne le nombre de .psb dans le dossier de fichier
    /// Return .psb numbers in the folder files
    /// </summary>
    /// <returns></returns>
    private int EmoteNumber()
    {
        int number = 0;

        return number;
    }
}
