/*
 * Handles room-level Photon events: when a player joins, the master client runs LoadArena, which
 * only logs, and leaving the room, as GETOUT requests, reloads the scene at build index 0.
 */
using UnityEngine;
using Photon.Pun;
using UnityEngine.SceneManagement;
using Photon.Realtime;

public class GameManager : MonoBehaviourPunCallbacks
{

    #region Photon Callbacks

    public override void OnPlayerEnteredRoom(Player newPlayer)
    {

        Debug.LogFormat("OnPlayerEnteredRoom IsMasterClient {0}", PhotonNetwork.IsMasterClient);

        if(PhotonNetwork.IsMasterClient)
        {
            Debug.LogFormat("OnPlayerEnteredRoom IsMasterClient {0}", PhotonNetwork.IsMasterClient);

            LoadArena();
        }
        base.OnPlayerEnteredRoom(newPlayer);
    }

    public override void OnLeftRoom()
    {
        SceneManager.LoadScene(0);
    }
    #endregion

    #region PublicMethods

    public void GETOUT()
    {
        PhotonNetwork.LeaveRoom(true);
    }

    #endregion

    void LoadArena()
    {

        // A non-master caller is logged as an error, but the method carries on.
        if(!PhotonNetwork.IsMasterClient)
        {
            Debug.LogError("PhotonNetwork: Not Master and trying to load ");
        }
        Debug.LogFormat("PhotonNetwork: loading Level..... ", PhotonNetwork.CurrentRoom.PlayerCount);
    }

}
