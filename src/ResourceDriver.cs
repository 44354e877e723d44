/*
 * Runs a team's resource car: it drives to safe spots, stops for a five-second sale with a sound
 * and effect, moves on, and dies when robbed. ResourceStart, which can be called by RPC, sets the
 * type and timer and loads a sound. Update then drives the owned networked copy and the offline
 * copy, while remote copies only smooth toward streamed transforms. Destruction runs only on the
 * owning or offline copy, and OnPhotonSerializeView keeps the state flags, gas, cash and transform
 * in step.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
public class ResourceDriver : BaseDriver, IPunObservable
{

    /// <summary>
    /// Can be called over Photon as an RPC. It needs a scene object named Name followed by "sound"
    /// that has an AudioSource, because GameObject.Find returns null otherwise and the GetComponent
    /// call throws.
    /// </summary>
    [PunRPC]
    public void ResourceStart()
    {
        type = DriverType.RESOURCE;
        BaseDriverStart();
        TransactionTimer = 5f;
        Sounds[3] = GameObject.Find(Name + "sound").GetComponent<AudioSource>();
        Sounds[3].PlayOneShot(Sounds[3].clip);
    }
    void Update()
    {
        // Being robbed always kills the car on this frame's check.
        if (Robbed)
        {
            alive = false;
        }
        if (alive)
        {
            if (photonView)
            {
                // A remote copy only smooths toward the streamed transform and checks for attack,
                // then returns before any driving logic.
                if (!photonView.IsMine)
                {
                    transform.position = Vector3.Lerp(transform.position, SmoothSpot, Time.deltaTime * 10);
                    transform.rotation = Quaternion.Lerp(transform.rotation, SmoothRot, Time.deltaTime * 10);
                    player = Owner.Players[0];
                    Look.FaceMe = Owner.Players[1];
                    BeingAttackedCheck();
                    return;
                }
                BeingAttackedCheck();
                // Drops this car's selected flag once the player has picked something else.
                if (player.SelectedDriver != gameObject)
                {
                    Selected = false;
                }
                ReachedSafeSpot();
                // While stopped at a spot, the timer counts down from 5 seconds. PlayOnce toggles
                // so the arrival sound plays once at the start of the stop and the sale sound once
                // at the end.
                if (Arrived)
                {
                    transBar.gameObject.SetActive(true);
                    TransactionTimer -= Time.deltaTime;
                    IsStopped = true;
                    if (PlayOnce)
                    {
                        Sounds[0].PlayOneShot(Sounds[0].clip);
                        PlayOnce = !PlayOnce;
                    }
                    if (TransactionTimer < 0)
                    {
                        transBar.gameObject.SetActive(false);
                        Arrived = false;
                        TransactionTimer = 5;
                        IsStopped = false;
                        GotoNextPoint();
                        Instantiate(SaleEffect, transform.position, Quaternion.identity);
                        if (!PlayOnce)
                        {
                            Sounds[1].PlayOneShot(Sounds[1].clip);
                            PlayOnce = !PlayOnce;
                        }
                    }
                    // The bar shows the fraction of time left: 2.5 seconds left gives a fill of
                    // 0.5.
                    transBar.fillAmount = TransactionTimer / 5f;
                }
                // Client is a one-shot order: the car heads to the child of that client at index
                // cIDs at speed 6, and the field is cleared right after.
                if (Client)
                {
                    agent.destination = Client.transform.GetChild(cIDs).position;
                    spd = 6f;
                    Client = null;
                }
                // Faces the second player when one exists, otherwise the first.
                if (Owner.Players[1])
                {
                    Look.FaceMe = Owner.Players[1];
                }
                else
                {
                    Look.FaceMe = Owner.Players[0];
                }
                BaseDriverUpdate();
                GasUpdate(6f, 3.33f);
                return;
            }
            // The offline path kills the car if it has no player; it repeats the owned logic
            // without the transaction bar.
            if (!player)
            {
                alive = false;
                return;
            }
            BeingAttackedCheck();
            if (player.SelectedDriver != gameObject)
            {
                Selected = false;
            }
            ReachedSafeSpot();
            if (Arrived)
            {
                TransactionTimer -= Time.deltaTime;
                IsStopped = true;
                if (PlayOnce)
                {
                    Sounds[0].PlayOneShot(Sounds[0].clip);
                    PlayOnce = !PlayOnce;
                }
                if (TransactionTimer < 0)
                {
                    Arrived = false;
                    TransactionTimer = 5;
                    IsStopped = false;
                    GotoNextPoint();
                    Instantiate(SaleEffect, transform.position, Quaternion.identity);
                    if (!PlayOnce)
                    {
                        Sounds[1].PlayOneShot(Sounds[1].clip);
                        PlayOnce = !PlayOnce;
                    }
                }
            }
            if (Client)
            {
                agent.destination = Client.transform.GetChild(cIDs).position;
                spd = 6f;
                Client = null;
            }
            if (Owner.Players[1])
            {
                Look.FaceMe = Owner.Players[1];
            }
            else
            {
                Look.FaceMe = Owner.Players[0];
            }
            BaseDriverUpdate();
            GasUpdate(6f, 3.33f);
        }
        else 
        {
            // A dead car is counted down and destroyed only by its owner, or always when offline.
            if (photonView)
            {
                if (photonView.IsMine)
                {
                    ReduceCount();
                    Die();
                }
            }
            else
            {
                ReduceCount();
                Die();
            }
        }
    }
    /// <summary>
    /// Nothing is streamed in offline mode; the reader must keep the writer's order of five bools,
    /// two floats, Vector3, Quaternion and four ints.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (!PhotonNetwork.OfflineMode)
        {
            if (stream.IsWriting)
            {
                stream.SendNext(alive);
                stream.SendNext(Robbed);
                stream.SendNext(beingAttacked);
                stream.SendNext(Auto);
                stream.SendNext(inRoute);

                stream.SendNext(CurrentGas);
                stream.SendNext(BAtimer);

                stream.SendNext(transform.position);
                stream.SendNext(transform.rotation);

                stream.SendNext(TEAM);

                stream.SendNext(Cash);
                stream.SendNext(Deliveries);
                stream.SendNext(Toughness);
               
            }
            else if (stream.IsReading)
            {
                alive = (bool)stream.ReceiveNext();
                Robbed = (bool)stream.ReceiveNext();
                beingAttacked = (bool)stream.ReceiveNext();
                Auto = (bool)stream.ReceiveNext();
                inRoute = (bool)stream.ReceiveNext();
                CurrentGas = (float)stream.ReceiveNext();
                BAtimer = (float)stream.ReceiveNext();

                SmoothSpot = (Vector3)stream.ReceiveNext();
                SmoothRot = (Quaternion)stream.ReceiveNext();

                TEAM = (int)stream.ReceiveNext();

                Cash = (int)stream.ReceiveNext();
                Deliveries = (int)stream.ReceiveNext();
                Toughness = (int)stream.ReceiveNext();
            }
        }
    }
    public float distFromClient;
    public List<BaseClient> ClientList;
    /// <summary>
    /// Seconds left at the current stop; it is reset to 5 after each sale.
    /// </summary>
    public float TransactionTimer;
    string myStatus;
    /// <summary>
    /// Child index on the client's transform that the car drives to.
    /// </summary>
    public int cIDs;
    public BaseClient Client;
    public Vector3 SmoothSpot;
    public Quaternion SmoothRot;
}
