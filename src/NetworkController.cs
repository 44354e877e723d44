/*
 * Connects to Photon on start, using the inspector-set game version as a string, and logs the
 * cloud region once the master server is reached.
 */
using Photon.Pun;
using UnityEngine;

public class NetworkController : MonoBehaviourPunCallbacks
{
    [SerializeField]
    int gameVersion;

    private float Timer = 5f;

    



    // Start is called before the first frame update
    void Start()
    {
        PhotonNetwork.GameVersion = gameVersion.ToString();
        PhotonNetwork.ConnectUsingSettings();
        
    }


    public override void OnConnectedToMaster()
    {
        Debug.Log("We are now connected to the " + PhotonNetwork.CloudRegion + " server!");
    }




}
