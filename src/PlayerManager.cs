/*
 * Shows a player's name, cash and score. The view object is enabled only for the locally owned
 * player. Cash and score reach observers as strings through Photon serialization, and Update
 * writes them into the text fields.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviourPun, IPunObservable
{
    public BasePlayer Owner;
    public GameObject View;
    
    //from owner
    public Text playername;
    public Text cash;
    public Text score;
    
    //from observer
    public string Score;
    public string Cash;


    void Start()
    {
        Owner = GetComponent<BasePlayer>();
        // Without a PhotonView, View keeps the active state set in the scene.
        if (photonView)
        {
            if (photonView.IsMine)
            {
                View.SetActive(true);
            }
            else
            {
                View.SetActive(false);
            }
        }
    }

    void Update()
    {
        playername.text = Owner.Name;
        cash.text = "$:" + Cash;
        score.text = "S:" + Score;
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (!PhotonNetwork.OfflineMode)
        {
            if (Owner)
            {
                if (stream.IsWriting)
                {
                    // Sent as strings, so the reader casts straight to string; the order must
                    // match the reads below.
                    stream.SendNext(Owner.ManagerCash.ToString());
                    stream.SendNext(Owner.ManagerScore.ToString());
                }
                else if (stream.IsReading)
                {
                    Cash = (string) stream.ReceiveNext();
                    Score = (string) stream.ReceiveNext();
                }
            }
        }
    }
}
