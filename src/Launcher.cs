using UnityEngine;
using Photon.Pun;

public class Launcher : MonoBehaviour
{
    private string _GV = "1";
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
        if (PhotonNetwork.IsConnected)
        {
            PhotonNetwork.JoinRandomRoom();
            return;
        }
        PhotonNetwork.GameVersion = _GV;
        PhotonNetwork.ConnectUsingSettings();
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
