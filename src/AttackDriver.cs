/*
 * Attacker-type driver. It runs movement, targeting and gas logic on the owning client, or locally
 * when it has no PhotonView. Clients that do not own it only ease toward the pose and state
 * streamed from the owner. AttackStart is an RPC that sizes the three-slot inventory and finishes
 * base setup, Update drives per-frame behaviour and teardown, and OnPhotonSerializeView carries
 * the shared fields between clients.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

public class AttackDriver : BaseDriver, IPunObservable
{
    public DefenseDriver Enemy;
    private string myStatus;
    public Vector3 SmoothSpot;
    public Quaternion SmoothRot;

    //----------------------------------//

    [PunRPC]
    public void AttackStart()
    {
        // Paired item and quantity arrays, both sized to three slots.
        itemQuantity = new int[3];
        itemCarrying = new GameItem[3];
        type = BaseDriver.DriverType.ATTACKER;
        BaseDriverStart();
        // Expects a scene object named after the driver plus "sound" that carries an AudioSource,
        // and a Sounds array with at least four entries; either missing makes this line throw.
        Sounds[3] = GameObject.Find(Name + "sound").GetComponent<AudioSource>();
        Sounds[3].PlayOneShot(Sounds[3].clip);
    }

    private void Update()
    {
        // Being robbed kills the driver in this same call, because the else branch below then runs
        // ReduceCount and Die.
        if (Robbed)
        {
            alive = false;
        }

        if (alive)
        {
            if (photonView)
            {
                if (photonView.IsMine)
                {
                    BeingAttackedCheck();

                    if (player.SelectedDriver != this.gameObject)
                    {
                        Selected = false;
                    }

                    ReachedSafeSpot();
                    // A target overrides normal routing: speed becomes 7 and the agent is sent to
                    // the target's current position every frame.
                    if (Target)
                    {
                        spd = 7;
                        agent.SetDestination(Target.transform.position);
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
                    GasUpdate(6, (5f / 1.5f));
                }
                else
                {
                    // Non-owners never drive. Each frame they close a share of the gap to the
                    // streamed pose; at 60 frames per second the factor is about 0.17, so roughly
                    // a sixth of the remaining distance.
                    BeingAttackedCheck();

                    transform.position = Vector3.Lerp(transform.position, SmoothSpot, Time.deltaTime * 10);
                    transform.rotation = Quaternion.Lerp(transform.rotation, SmoothRot, Time.deltaTime * 10);

                    player = Owner.Players[0];
                    Look.FaceMe = Owner.Players[1];
                }

            }
            else if (!photonView)
            {
                // Without networking the driver needs a player reference; without one it is marked
                // dead and torn down on the next frame.
                if (player)
                {
                    BeingAttackedCheck();
                    if (player.SelectedDriver != this.gameObject)
                    {
                        Selected = false;
                    }
                    ReachedSafeSpot();
                    if (Target)
                    {
                        spd = 7;
                        agent.SetDestination(Target.transform.position);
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
                    GasUpdate(6, (5f / 1.5f));
                }
                else
                {
                    alive = false;
                }
            }
        }
        else
        {
            // Only the owner, or the local copy when there is no networking, calls ReduceCount and
            // Die; a non-owner does nothing here.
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
    /// Fourteen values are written in a fixed order, and the read side must take them in exactly
    /// that order and with the same types. Position and rotation go into SmoothSpot and SmoothRot
    /// rather than the transform, so Update can ease toward them.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (PhotonNetwork.OfflineMode == false)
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
