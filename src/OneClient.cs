/*
 * Runs a single client slot on top of BaseClient, with ClientID fixed at 0. The OneClientStart RPC
 * initialises that slot and records its spot from the first child. Update recolours the object by
 * readiness and issues a new order once the slot's timer drops below zero. It runs BaseUpdate only
 * on the owning peer, or when there is no PhotonView. OnPhotonSerializeView copies slot 0's state
 * and the transform from the owner to observers.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using UnityEngine;

public class OneClient : BaseClient, IPunObservable
{
    //photon Pointer
    public static BaseClient Instance;
    
    public int ClientID;
    
    
    /// <summary>
    /// Holds one slot, since ClientID is 0 here. GetClientSpots returns this array itself, so
    /// callers see later writes to it.
    /// </summary>
    private Vector3[] ClientSpot = new Vector3[1];
    
    public Vector3 SmoothSpot;
    public Quaternion SmoothRot;
    
    
    public GameItem O;

    private void Awake()
    {
        // Only the locally owned copy sets Instance, so with several networked clients it refers
        // to this peer's own.
        if (photonView)
        {
            if (photonView.IsMine)
            {
                Instance = this;
            }
        }
    }

    public Vector3[] GetClientSpots()
    {
        return ClientSpot;
    }
    
    [PunRPC]
    public void OneClientStart()
    {
        BaseStart(0);
        ClientID = 0;
        // Uses the world position of the first child, so the object needs at least one child when
        // this runs.
        ClientSpot[ClientID] = transform.GetChild(0).position;
        spots = 1;
    }

    void ColorCheck()
    {
        var state = 0;
        if (Ready[ClientID])
        {
            state = 1;
        }
        switch (state)
        {
            case 0:
                currentColor = defaultColor;
                GetComponent<MeshRenderer>().material.color = currentColor;
                break;
            case 1:
                // A ready client shows as (0,1,1,1), which is cyan.
                currentColor = new Color(0, state, state, 1);
                GetComponent<MeshRenderer>().material.color = currentColor;
                break;
        }
    }

    void Update()
    {
        if (alive)
        {
            ColorCheck();

            if (timer[ClientID] < 0)
            {
                NewOrder(ClientID);
            }
            
            // Without a PhotonView the object runs its own logic. With one, only the owner
            // simulates, and other peers receive its state through OnPhotonSerializeView.
            if (photonView)
            {
                if (photonView.IsMine)
                {
                    BaseUpdate(ClientID);
                }
            }
            else
            {
                BaseUpdate(ClientID);
            }
        }
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // In offline mode nothing is sent or read.
        if (!PhotonNetwork.OfflineMode)
        {
            if (stream.IsWriting)
            {
                // The reader takes the values back in exactly this order and with these types. Any
                // field that is added, removed or moved must change on both sides.
                stream.SendNext(ColorNUM);
                stream.SendNext(ItemNAME[ClientID]);
                stream.SendNext(itemRequested[ClientID]);
                stream.SendNext(quantity[ClientID]);
                stream.SendNext(maxquantity[ClientID]);
                stream.SendNext(Cash[ClientID]);
                stream.SendNext(SupplierCount);
                stream.SendNext(patiencetimer[ClientID]);
                stream.SendNext(timer[ClientID]);
                stream.SendNext(Ready[ClientID]);
                stream.SendNext(Purchased[ClientID]);
                stream.SendNext(transform.position);
                stream.SendNext(transform.rotation);
                for (int i = 0; i < SupplierCount; i++)
                {
                    stream.SendNext(lastSupplier[i]);
                }
                
            }
            else if (stream.IsReading)
            {
                ColorNUM = (int) stream.ReceiveNext();
                ItemNAME[ClientID] = (string) stream.ReceiveNext();
                itemRequested[ClientID] = (int) stream.ReceiveNext();
                quantity[ClientID] = (int) stream.ReceiveNext();
                maxquantity[ClientID] = (int) stream.ReceiveNext();
                Cash[ClientID] = (int) stream.ReceiveNext();
                // Clamped to the local lastSupplier length so the loop below stays inside the
                // array. For example, a received 5 against a 3-slot array reads 3 entries.
                SupplierCount = Mathf.Clamp((int) stream.ReceiveNext(), 0, lastSupplier.Length);
                patiencetimer[ClientID] = (float) stream.ReceiveNext();
                timer[ClientID] = (float) stream.ReceiveNext();
                Ready[ClientID] = (bool) stream.ReceiveNext();
                Purchased[ClientID] = (bool) stream.ReceiveNext();
                transform.position = (Vector3) stream.ReceiveNext();
                transform.rotation = (Quaternion) stream.ReceiveNext();
                for (int i = 0; i < SupplierCount; i++)
                {
                    lastSupplier[i] = (int) stream.ReceiveNext();
                }
                
            }
        }
    }
}
