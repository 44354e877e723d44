/*
 * Connects to Photon when the scene starts and joins the default lobby once the master server
 * answers. Awake publishes this instance through the static PhotonLobby. Start reads
 * NetworkManager.NetMan, so that instance must already be set when this Start runs.
 */
using UnityEngine;
using Photon.Realtime;
using Photon.Pun;



public class Lobby : MonoBehaviourPunCallbacks
{
    public static Lobby PhotonLobby;

    public bool IsConnectedToMaster;



    private NetworkManager networkManager;

    private void Awake()
    {
        PhotonLobby = this;

    }


    // Start is called before the first frame update
    void Start()
    {
        networkManager = NetworkManager.NetMan;
        PhotonNetwork.ConnectUsingSettings();

    }

    public void OnConnectToMaster() {
        Debug.Log("click");
        PhotonNetwork.OfflineMode = false;
        // The nickname is taken from the text field on the NetworkManager found in Start.
        PhotonNetwork.NickName = networkManager.NickNameField.text;  
        PhotonNetwork.AutomaticallySyncScene = true;
        PhotonNetwork.GameVersion = "v1.0";
        PhotonNetwork.ConnectUsingSettings();

        Debug.Log(PhotonNetwork.NickName);
        Debug.Log(PhotonNetwork.AutomaticallySyncScene.ToString());
        



    }
    /// <summary>
    /// Photon calls this once the master connection is up; IsConnectedToMaster lets other code poll
    /// for that state.
    /// </summary>
    public override void OnConnectedToMaster()
    {
        base.OnConnectedToMaster();
        IsConnectedToMaster = true;
        Debug.Log("Connected");
        PhotonNetwork.JoinLobby();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    
}
