/*
 * Carries a co-op party's room name, own player and sub-player list as settable properties. The
 * derived members give fixed answers: IsMasterClient is false, PlayerNum is 1 and PlayerList is
 * null. The lookup, hash, conversion and serialize methods return null, and the remove and update
 * methods change nothing.
 */
using System.Collections;
using System.Collections.Generic;

public class CoopPartyVO
{
    /// <summary>
    /// These three are plain auto-properties, and none of the methods below reads or writes them.
    /// </summary>
    public string room_name { get; set; }
    public CoopPlayerVO player { get; set; }
    public List<CoopPlayerVO> sub_players { get; set; }

    public bool IsMasterClient{get{return false;}}
    public int PlayerNum { get{return 1;} }
    public List<CoopPlayerVO> PlayerList { get { return null; } }

    public CoopPlayerVO GetPlayerVOByIndex(int index)
    {
        return null;
    }

    public CoopPlayerVO GetPlayerVOByPhotonId(int id)
    {
        return null;
    }

    public void RemoveSubPlayerInfo()
    {
    }

    public void RemoveSubPlayerInfoByUserId(long user_id)
    {
    }

    #region For Photon

    public Hashtable MakeMyPlayerProperties()
    {
        return null;
    }
    
    public CharaSlotVO[] MakeCharaSlotVOsDictionary(List<CharaSlotVO> slots)
    {
        return null;
    }

    public void UpdateHashToCoopPartyVO(Hashtable voHash)
    {
    }

    public Hashtable MakePlayerIndexHash()
    {
        return null;
    }

    public Hashtable MakePlayerPhaseHash()
    {
        return null;
    }

    public void UpdatePlayerPhaseByHash(int photonId, Hashtable voHash)
    {
    }
    #endregion Photon

    #region For CharaSlotVO
    public List<CharaSlotVO> ConvertCharaSlotVOPlayerProperties(CharaSlotVO[] slotList)
    {
        return null;
    }

    public static byte[] SerializeCharaSlotVO(object o)
    {
        return null;
    }

    public static object DeserializeCharaSlotVO(byte[] bytes)
    {
        return null;
    }
    #endregion
}
