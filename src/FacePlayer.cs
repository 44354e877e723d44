/*
 * Turns a city marker toward its assigned player each frame while one is set and, through the
 * PlayerChoice RPC, records the city that player's team picked. A team 1 pick goes to SetP1City
 * and a team 2 pick to SetP2City, sent to the master over RPC when the Manager has a photonView
 * and called directly otherwise. When both teams hold the same city, QuicStart is called with it.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.AI;

public class FacePlayer : MonoBehaviourPun
{
    public BasePlayer FaceMe;
    public int CityID;
    [PunRPC]
    public void PlayerChoice()
    {
        if (FaceMe.Team == 1)
        {
            if(Manager.Instance.photonView)
            {
                Manager.Instance.photonView.RPC("SetP1City", RpcTarget.MasterClient, CityID);
            }
            else
            {
                Manager.Instance.SetP1City(CityID);
            }

            // The RPC may not have reached the master yet, so the new choice is compared itself
            // rather than the locally held p1city.
            if (CityID == Manager.Instance.p2city)
            {
                // QuicStart runs only in the networked case; offline, a matching pick stores the
                // city and starts nothing here.
                if (Manager.Instance.photonView)
                {
                    Manager.Instance.QuicStart(CityID);
                }
            }
        }

        if (FaceMe.Team == 2)
        {
            if (Manager.Instance.photonView)
            {
                Manager.Instance.photonView.RPC("SetP2City", RpcTarget.MasterClient, CityID);
            }
            else
                Manager.Instance.SetP2City(CityID);
            if (Manager.Instance.p1city == CityID)
            {
                if (Manager.Instance.photonView)
                {
                    Manager.Instance.QuicStart(CityID);
                }

            }
        }
    }
        private void Update()
    {
        if(FaceMe)
        transform.LookAt(FaceMe.transform.position, Vector3.up);
    }
}
