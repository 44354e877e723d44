using UnityEngine;
using Photon.Pun;
using UnityEngine.SceneManagement;

public class GameSetupController : MonoBehaviour
{
    public GameObject player;


    void Start()
    {
        CreatePlayer();
    }
    [PunRPC]
    private void CreatePlayer()
    {
        // The master client takes spawn point 0 and every other client takes 1, so this supports
        // two players; a third would share spawn 1.
        int r = 0;
        Debug.Log("Creating Player");
        if (PhotonNetwork.IsMasterClient)
        {
            r =0;
        }
        else
        {
            r = 1;
        }
        PhotonNetwork.Instantiate(player.name, Manager.Instance.spawnpoints[r], Quaternion.identity, 0);
        // Stores a 1-based player number in the slot, so slot 0 gets 1 and slot 1 gets 2.
        Manager.Instance.numofPlayers[r] = r+1;

    }


}
