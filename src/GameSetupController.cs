/*
 * Spawns this client's player over the network when the scene starts: the master client takes slot
 * 0 and any other client slot 1, which selects the spawn point and records slot+1 in the Manager's
 * numofPlayers.
 */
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
        int slot = 0;
        Debug.Log("Creating Player");
        if (PhotonNetwork.IsMasterClient)
        {
            slot =0;
        }
        else
        {
            slot = 1;
        }
        PhotonNetwork.Instantiate(player.name, Manager.Instance.spawnpoints[slot], Quaternion.identity, 0);
        Manager.Instance.numofPlayers[slot] = slot+1;

    }


}
