/*
 * Defender driver that heads for a Target. On the owning instance it runs the movement, selection,
 * gas and safe-spot logic. Remote copies only ease toward the position and rotation received over
 * the network. Being robbed marks it dead, and then the owner, or the local instance when there is
 * no view, calls ReduceCount and Die. OnPhotonSerializeView sends state in a fixed order that the
 * reading side must follow exactly.
 */
using UnityEngine;
using Photon.Pun;


public class DefenseDriver : BaseDriver, IPunObservable
{
    
    public ResourceDriver Friendly;
    string myStatus;
   
    /// <summary>
    /// Latest position and rotation received from the owner; remote copies lerp toward these.
    /// </summary>
    public Vector3 SmoothSpot;
    public Quaternion SmoothRot;


    [PunRPC]
    public void DefenseStart()
    {

        // Three item slots, sized before BaseDriverStart runs.
        itemQuantity = new int[3];
        itemCarrying = new GameItem[3];

        type = DriverType.DEFENDER;
        BaseDriverStart();
        

        // Sound slot 3 is looked up by name (the driver's Name plus "sound"), so a scene object
        // with that name must exist.
        Sounds[3] = GameObject.Find(Name + "sound").GetComponent<AudioSource>();
        Sounds[3].PlayOneShot(Sounds[3].clip);

    }


    void Update()
    {
        // Robbed also arrives from the network, so a robbery seen on either side ends this driver.
        if (Robbed)
        {
            alive = false;
        }

        if (alive)
        {
            if (photonView)
            {
                if (!photonView.IsMine)
                {
                    // The factor is Time.deltaTime * 10. At 60 fps each frame covers about a sixth
                    // of the remaining gap, so the copy eases in instead of jumping.
                    transform.position = Vector3.Lerp(transform.position, SmoothSpot, Time.deltaTime * 10);
                    transform.rotation = Quaternion.Lerp(transform.rotation, SmoothRot, Time.deltaTime * 10);
                  
                    // Remote copies take Players[0] as their player and face Players[1].
                    player = Owner.Players[0];
                    Look.FaceMe = Owner.Players[1];
                    BeingAttackedCheck();
                 

                }
                else
                {
                    // The driver deselects itself when the player has some other object selected.
                    if(player.SelectedDriver != gameObject)
                    {
                        Selected = false;
                    }
                    ReachedSafeSpot();
                    BeingAttackedCheck();
                    if (Target)
                    {
                        // With a Target set, spd is 7 and the nav agent is sent to the target's
                        // current position every frame.
                        spd = 7;
                        agent.destination = Target.transform.position;
                    }
                    // Faces Players[1] when it exists, otherwise Players[0].
                    if (Owner.Players[1])
                    {
                        Look.FaceMe = Owner.Players[1];
                    }
                    else
                    {
                        Look.FaceMe = Owner.Players[0];
                    }
                    BaseDriverUpdate();
                    GasUpdate(1f, 3.33f);
                }
            }
            else
            {
                // Without a PhotonView the driver dies if it has no player. Otherwise it runs the
                // same logic as the owning path.
                if (!player)
                {
                    alive = false;
                }
                else
                {
                    BeingAttackedCheck();
                    if (player.SelectedDriver != gameObject)
                    {
                        Selected = false;
                    }
                    ReachedSafeSpot();
                    if (Target)
                    {
                        spd = 7;
                        agent.destination = Target.transform.position;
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
                    GasUpdate(1f, 3.33f);
                }
            }


        }
        else
        {
            // Only the owner removes a networked driver; remote copies don't call ReduceCount or
            // Die.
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

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // In offline mode nothing is sent or read.
        if (!PhotonNetwork.OfflineMode)
        {
            if (stream.IsWriting)
            {
                stream.SendNext(alive);
                stream.SendNext(Robbed);
                stream.SendNext(beingAttacked);
                stream.SendNext(Auto);
                stream.SendNext(inRoute);
                stream.SendNext(Chasing);
                stream.SendNext(CurrentGas);
                stream.SendNext(BAtimer);

                // The read side takes these values in the same order. Position and rotation go
                // into SmoothSpot and SmoothRot and are not applied directly.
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
                Chasing = (bool)stream.ReceiveNext();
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
}
