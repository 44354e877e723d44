/*
 * Drives the lobby flow for a two-player Photon game. The Host button connects using the project's
 * Photon settings. The join and create buttons enter a room named by R_name, and entering any room
 * loads scene 2. The button handlers set the flags TriesToHost, TriesToJoin and isHost, and the
 * PUN callbacks clear or set them again. Each frame, Update reads these flags and the connection
 * state to decide which controls are visible. NetMan points at the last instance that ran Awake.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;

public class NetworkManager : MonoBehaviourPunCallbacks
{
    [SerializeField] private Text R_name;
    
    public static NetworkManager NetMan;
    
    public Button Button_Join;
    public Button Button_Host;
    public Button Button_Start;
    public Button Button_LeaveRoom;

    public ScrollRect ScrollRect;
    public InputField RoomNameField;
    public InputField NickNameField;
    public Button CreateRoom;

    public bool TriesToJoin;
    public bool TriesToHost;
    public bool isHost;
    void Awake()
    {
        // Static handle for other scripts; a second instance in the scene replaces it.
        NetMan = this;

    }

    void Start()
    {
        TriesToJoin = false;
        TriesToHost = false;
        isHost = false;
    }

    void Update()
    {
        // With no nickname typed, every lobby control listed here is hidden, so nobody can connect
        // or join without a name; OnHost copies that name into PhotonNetwork.NickName.
        if (NickNameField.text == "")
        {
            Button_Host.gameObject.SetActive(false);
            Button_Join.gameObject.SetActive(false);
            ScrollRect.gameObject.SetActive(false);
            CreateRoom.gameObject.SetActive(false);
            RoomNameField.gameObject.SetActive(false);
            Button_Start.gameObject.SetActive(false);
            return;
        }
        else
        {
            // Host shows only while disconnected and not already trying to host. The room controls
            // need a connection and no pending host or join attempt, and Start also needs isHost.
            Button_Host.gameObject.SetActive(!PhotonNetwork.IsConnected && !TriesToHost);
            Button_Join.gameObject.SetActive(PhotonNetwork.IsConnected && !TriesToHost && !TriesToJoin);
            ScrollRect.gameObject.SetActive(PhotonNetwork.IsConnected && !TriesToJoin && !TriesToHost);
            CreateRoom.gameObject.SetActive(PhotonNetwork.IsConnected && !TriesToJoin && !TriesToHost);
            RoomNameField.gameObject.SetActive(PhotonNetwork.IsConnected && !TriesToJoin && !TriesToHost);
            Button_Start.gameObject.SetActive(PhotonNetwork.IsConnected && !TriesToJoin && !TriesToHost && isHost);
        }
    }

    public void OC_LeaveRoom()
    {
        // Only acts inside a room; otherwise it just logs the player's name.
        if (!PhotonNetwork.InRoom)
        {
            Debug.Log(PhotonNetwork.NickName+": is not in a Room");
            return;
        }

        PhotonNetwork.LeaveRoom();
    }

    public void OnHost()
    {
        Debug.Log("click");
        PhotonNetwork.OfflineMode = false;
        PhotonNetwork.NickName = NickNameField.text;
        PhotonNetwork.GameVersion = "v1.0";
        // Keeps the Host button hidden until OnConnectedToMaster or OnDisconnected clears the
        // flag.
        TriesToHost = true;
        PhotonNetwork.ConnectUsingSettings();
        // With this set, the scene the master client loads through LoadLevel is also loaded by the
        // other clients in the room.
        PhotonNetwork.AutomaticallySyncScene = true;
        Debug.Log(PhotonNetwork.NickName);
        Debug.Log(PhotonNetwork.AutomaticallySyncScene.ToString());
    }
    
    public void OC_Create()
    {
        if (!PhotonNetwork.IsConnected)
        {
            return; 
        }

        // Rooms hold at most two players; if a room with this name already exists, it is joined
        // instead of created.
        RoomOptions ro = new RoomOptions{MaxPlayers = 2};
        
        PhotonNetwork.JoinOrCreateRoom(R_name.text, ro, TypedLobby.Default);
    }
    
    public void OC_StartGame()
    {
        Debug.Log("Loading Scene");
        PhotonNetwork.LoadLevel(2);
    }

    #region PUN CALLBACKS

    public override void OnCreatedRoom()
    {
        Debug.Log("Created "+ R_name.text, this);
        base.OnCreatedRoom();
    }

    public override void OnLeftRoom()
    {
        base.OnLeftRoom();
        Debug.Log(PhotonNetwork.NickName + ": Left the Room");
    }

    public override void OnDisconnected(DisconnectCause cause)
    {
        base.OnDisconnected(cause);
        TriesToHost = false;
        TriesToJoin = false;
        Debug.Log(cause);
    }

    public override void OnConnectedToMaster()
    {
        
        base.OnConnectedToMaster();
        TriesToHost = false;
        Debug.Log("Connected");
        // TriesToHost is cleared above so Update shows the room controls; the client then joins
        // the default lobby.
        PhotonNetwork.JoinLobby();
    }

    public void OnClickJoin()
    {
        if (!PhotonNetwork.IsConnected)
        {
            return;
        }
        TriesToJoin = true;
        // TriesToJoin hides the room controls until OnJoinedRoom or OnJoinRoomFailed resets it.
        PhotonNetwork.JoinRoom(R_name.text);
    }

    public override void OnJoinedRoom()
    {
        base.OnJoinedRoom();
        TriesToJoin = false;
        // Both branches load scene 2; only the master client also marks itself as host and logs
        // the room state.
        if (PhotonNetwork.IsMasterClient)
        {
            isHost = true;
            Debug.Log("Master "+PhotonNetwork.IsMasterClient
                      + " | Players In Room: " + PhotonNetwork.CurrentRoom.PlayerCount + "RoomName "
                      + PhotonNetwork.CurrentRoom.Name);
            OC_StartGame();
            return;
        }
        OC_StartGame();
    }

    public override void OnJoinRoomFailed(short returnCode, string message)
    {
        Debug.Log("failed to join "+R_name.text);
        TriesToJoin = false;
    }

    public override void OnJoinRandomFailed(short returnCode, string message)
    {
        base.OnJoinRandomFailed(returnCode, message);
        // A failed random join falls back to creating a two-player room; the null name lets the
        // server choose one.
        PhotonNetwork.CreateRoom(null, new RoomOptions{MaxPlayers = 2}, null);
    }

    public override void OnCreateRoomFailed(short returnCode, string message)
    {
        base.OnCreateRoomFailed(returnCode, message);
        Debug.Log(message);
        Debug.Log("FAILED TO CREATE ROOM" + message, this);
        TriesToJoin = false;
    }

    public override void OnPlayerEnteredRoom(Player other)
    {
        Debug.LogFormat("OnPlayerEnteredRoom() {0}", other.NickName); // not seen if you're the player connecting


        if (PhotonNetwork.IsMasterClient)
        {
            Debug.LogFormat("OnPlayerEnteredRoom IsMasterClient {0}", PhotonNetwork.IsMasterClient);
        }
    }

    #endregion
}
