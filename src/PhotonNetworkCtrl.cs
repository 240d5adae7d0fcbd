/*
 * Stores itself in SA.m_PhotonNetworkCtrl while alive and clears that slot on destroy. Its status
 * properties report fixed values: false for the connection flags and an empty string for
 * ErrorDialog. The start-map, clear-stage and map-event sends each call a local Get method that
 * acts on SQ_BattleCtrl.Instance and logs. SendStartWave activates a wave directly. The room, core
 * and callback methods have empty bodies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PhotonNetworkCtrl : MonoBehaviour
{
    private BaseDebug m_BaseDebug = new BaseDebug();

    public bool ConnectFailed
    {
        get { return false; }
    }

    public bool SuccessConnectRoom
    {
        get { return false; }
    }

    public bool FailuedConnectRoom
    {
        get { return false; }
    }

    public bool IsStartWaveRPCStack { get; private set; }

    public string ErrorDialog
    {
        get { return string.Empty; }
    }

    private void Awake()
    {
        SA.m_PhotonNetworkCtrl = this;
    }

    private void OnDestroy()
    {
        // Clearing the static slot keeps SA from holding this destroyed component; a later
        // instance sets it again in Awake.
        SA.m_PhotonNetworkCtrl = null;
    }

    public void Run(Action successCallback)
    {
    }

    public void Disconnect()
    {
    }

    public void SetOnDisconnectCallback(Action a_callback = null)
    {
    }

    public void CreateRoom(string roomName)
    {
    }

    public void JoinRoom(string roomName)
    {
    }

    public void JoinRandomRoom()
    {
    }

    public void LeaveRoom()
    {
    }

    public void UpdatePlayerPhaseEverywhere(int phase)
    {
    }

    public void SetJoinPlayerPropertyEverywhere()
    {
    }

    public void StartBattleSequenceEverywhere()
    {
    }

    public void SetStartBattleSequenceCallback(Action callback)
    {
    }


    public void CreateCoopPlayerCoreObject()
    {
    }

    /// <summary>
    /// Both IsCreated coroutines end on their first step, so a caller yielding on them does not
    /// wait.
    /// </summary>
    public IEnumerator IsCreatedPlayerCores(int cnt)
    {
        yield break;
    }

    public void AddCoopPlayerCoreObject(GameObject core)
    {
    }

    public void CreateCoopBossCoreObject()
    {
    }

    public IEnumerator IsCreatedBossCores(int bossCnt)
    {
        yield break;
    }

    public void AddCoopBossCoreObject(GameObject core)
    {
    }

    public void AttachCoopCoreToBattleCharacter(List<BattlePlayer> characters)
    {
    }

    public void AttachBossCoreToEnemy(BattleEnemy bossEnemy)
    {
    }

    public void SetConnectedPhotonCallback(Action callback)
    {
    }

    #region Photon RPC Method

    public void OnCreatedRoom()
    {
    }

    public void OnJoinedRoom()
    {
    }

    public void OnPhotonCreateRoomFailed()
    {
    }

    public void OnPhotonJoinRoomFailed(object[] cause)
    {
    }

    public void OnPhotonRandomJoinFailed()
    {
    }

    public void OnLeftRoom()
    {
    }

    public void OnPhotonPlayerConnected(PhotonPlayer player)
    {
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
    }

    public void SetSwitchedMasterClientCallback(Action<bool> callback)
    {
    }

    public void OnMasterClientSwitched(PhotonPlayer player)
    {
    }

    public void SendLoadingRate(float rate)
    {
    }

    public void SendDamage(CoopDamageEventVO arg)
    {
    }

    /// <summary>
    /// mapIndex does not choose the map; it only appears in the log line of GetStartMap.
    /// </summary>
    public void SendStartMap(short mapIndex)
    {
        GetStartMap(mapIndex);
    }

    void GetStartMap(short mapIndex)
    {
        SQ_BattleCtrl.Instance.StartNextMap();
        // The color tags are Unity rich text, so the label shows in red in the console.
        m_BaseDebug.Log("<color=red>GetStartMap</color>:" + mapIndex);
    }

    public void SendStartWave(short waveIndex)
    {
        // waveIndex selects an entry of the current map's WaveParams, which is activated on this
        // client without a log line.
        SQ_BattleCtrl.Instance.Map.CurrentMapParam.WaveParams[waveIndex].SetActiveFromCoop();
    }

    public void SendClearStage(short stageIndex)
    {
        // As with the map start, stageIndex only reaches the log, since ClearStage itself takes no
        // argument.
        GetClearStage(stageIndex);
    }

    void GetClearStage(short stageIndex)
    {
        SQ_BattleCtrl.Instance.ClearStage();
        m_BaseDebug.Log("<color=red>GetClearStage</color>:" + stageIndex);
    }

    public void SendMapEvent(BattleEffectData data)
    {
        // data is not passed on; GetMapEvent runs the field event with null instead.
        GetMapEvent();
    }

    void GetMapEvent()
    {
        SQ_BattleCtrl.Instance.Map.FieldParam.RunEvent(null);
        m_BaseDebug.Log("<color=red>GetMapEvent</color>:");
    }
    #endregion


}
