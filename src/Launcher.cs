using UnityEngine;
using Photon.Pun;

public class Launcher : MonoBehaviour
{
    /// <summary>
    /// Only clients with the same GameVersion are matched together.
    /// </summary>
    private string gameVersion = "1";
    private void Awake()
    {
        PhotonNetwork.AutomaticallySyncScene = true;
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void Connect()
    {
        // Once connected, a second call joins a random room. The first call only connects, and
        // nothing here joins a room when that connection completes.
        if (PhotonNetwork.IsConnected)
        {
            PhotonNetwork.JoinRandomRoom();
            return;
        }
        PhotonNetwork.GameVersion = gameVersion;
        PhotonNetwork.ConnectUsingSettings();
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
