/*
 * Runs a client with several order slots, one per child transform, on top of the BaseClient logic.
 * MultiClientStart records each child's position and slot id and starts that slot. While alive,
 * each Update recolours the mesh by how many slots are ready and issues new orders for slots whose
 * timer has run out. On the owning client, or offline, it also advances slots 0 to 2, and slot 3
 * when there are four. OnPhotonSerializeView copies each slot's order state, the supplier list and
 * the transform from the owner to the other clients.
 */
using UnityEngine;
using Photon.Pun;



public class MultiClient : BaseClient, IPunObservable
{
    public static BaseClient Instance;
    Vector3[] ClientSpot;
    public int[] ClientIDs;
    public Vector3 SmoothSpot;
    public Quaternion SmoothRot;
    public GameItem O;


    /// <summary>
    /// Instance ends up as the last locally owned MultiClient to wake; objects without a PhotonView
    /// never set it.
    /// </summary>
    void Awake()
    {
        if(photonView)
        if (this.photonView.IsMine)
        {

            Instance = this;


        }

    }
    public Vector3[] GetClientSpots() {
        return ClientSpot;
    }

    /// <summary>
    /// Returns how many supplier entries this client can hold; 0 when lastSupplier is null.
    /// </summary>
    private int SupplierCapacity()
    {
        return lastSupplier == null ? 0 : lastSupplier.Length;
    }


    /// <summary>
    /// Needs at least spots children, since slot i takes its position from child i.
    /// </summary>
    [PunRPC]
    public void MultiClientStart()
    {
        ClientSpot = new Vector3[spots];
        ClientIDs = new int[spots];
        for (int spot = 0; spot < spots; spot++)
        {

            ClientSpot[spot] = this.transform.GetChild(spot).position;
            ClientIDs[spot] = spot;

            BaseStart(spot);
        }


    }

    /// <summary>
    /// Shades the mesh from black toward cyan by the share of ready slots; for example, 2 of 4
    /// ready gives (0, 0.5, 0.5, 1). No ready slots restores defaultColor, and more than four ready
    /// slots leaves the colour as it was.
    /// </summary>
    void ColorCheck()
    {
        int ready = 0;
        

        for (int j = 0; j < spots; j++) {
            
            if (Ready[j])
            {
                ready++;
            }

        }
        switch (ready) { 
            case 0:
                currentColor = defaultColor;
                break;
            case 1:
                
                currentColor = new Color(0, ((float)ready / spots), ((float)ready / spots), 1);
                break;
            case 2:
                currentColor = new Color(0, ((float)ready / spots), ((float)ready / spots), 1);
                break;
            case 3:
                currentColor = new Color(0, ((float)ready / spots), ((float)ready / spots), 1);
                break;
            case 4:
                currentColor = new Color(0, ((float)ready / spots), ((float)ready / spots), 1);
                break;
            default:
                return;
        
        
        }

        this.GetComponent<MeshRenderer>().material.color = currentColor;


    }

    // Update is called once per frame
    void Update()
    {
        if (alive) {
            ColorCheck();
            

            for (int i = 0; i < spots; i++)
            {
                if (timer[i] < 0)
                {
                    NewOrder(i);
                }
            }

            if (photonView)
            {

                if (this.photonView.IsMine)
                {
                    BaseUpdate(0);
                    BaseUpdate(1);
                    BaseUpdate(2);
                    if (spots == 4)
                    {

                        BaseUpdate(3);
                    }
                }
            }
            else {
                BaseUpdate(0);
                BaseUpdate(1);
                BaseUpdate(2);
                if (spots == 4)
                {

                    BaseUpdate(3);
                }
            }



        }
        
       

    }


    /// <summary>
    /// Skipped entirely in offline mode. For each slot, nine values go out in a fixed order, then
    /// ColorNUM, the supplier count and that many supplier ids, then position and rotation. The
    /// reader takes them back in the same order.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {


        if (!PhotonNetwork.OfflineMode)
        {
            
            if (stream.IsWriting)
            {
                for (int i = 0; i < spots; i++)
                {

                    stream.SendNext(itemRequested[i]);
                    stream.SendNext(ItemNAME[i]);
                    stream.SendNext(quantity[i]);
                    stream.SendNext(maxquantity[i]);
                    stream.SendNext(Cash[i]);
                    stream.SendNext(patiencetimer[i]);
                    stream.SendNext(timer[i]);
                    stream.SendNext(Ready[i]);
                    stream.SendNext(Purchased[i]);
                }

                stream.SendNext(ColorNUM);


                stream.SendNext(SupplierCount);
                for (int i = 0; i < SupplierCount; i++)
                {
                    stream.SendNext(lastSupplier[i]);

                }
                // pos

                stream.SendNext(this.transform.position);
                stream.SendNext(this.transform.rotation);





            }
            else if (stream.IsReading)
            {
                for (int i = 0; i < spots; i++)
                {
                    itemRequested[i] = (int)stream.ReceiveNext();
                    ItemNAME[i] = (string)stream.ReceiveNext();
                    quantity[i] = (int)stream.ReceiveNext();
                    maxquantity[i] = (int)stream.ReceiveNext();

                    Cash[i] = (int)stream.ReceiveNext();
                    patiencetimer[i] = (float)stream.ReceiveNext();
                    timer[i] = (float)stream.ReceiveNext();
                    Ready[i] = (bool)stream.ReceiveNext();
                    Purchased[i] = (bool)stream.ReceiveNext();

                }

                ColorNUM = (int)stream.ReceiveNext();

                // Every sent supplier id is read even when it does not fit, so the stream stays
                // aligned for the position and rotation that follow. For example, 5 received with
                // a capacity of 3 stores the first 3, drops 2 and sets SupplierCount to 3.
                int receivedCount = (int)stream.ReceiveNext();
                int capacity = SupplierCapacity();
                for (int i = 0; i < receivedCount; i++)
                {
                    int supplier = (int)stream.ReceiveNext();
                    if (i < capacity)
                    {
                        lastSupplier[i] = supplier;
                    }

                }
                SupplierCount = Mathf.Clamp(receivedCount, 0, capacity);



                this.transform.position = (Vector3)stream.ReceiveNext();
                this.transform.rotation = (Quaternion)stream.ReceiveNext();



            }


        }

    }
}
