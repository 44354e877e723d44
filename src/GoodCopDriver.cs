/*
 * Runs a police car driver built on BaseDriver that chases its Target, faces a player and flashes
 * its particle colour between white, blue and red. GoodCopStart must run before Update, since it
 * caches the particle module and sets up the base driver. The owning client, or any client
 * offline, does the driving, gas and facing work; other clients only ease the car toward the pose
 * received through OnPhotonSerializeView.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.AI;

public class GoodCopDriver : BaseDriver, IPunObservable
{
    public DefenseDriver Enemy;
    public ParticleSystem p;
    private ParticleSystem.MainModule particleMain;
    private string myStatus;
    /// <summary>
    /// Records which colour follows the next white: 1 means blue, 2 means red.
    /// </summary>
    private int swich = 1;
    public Vector3 SmoothSpot;
    public Quaternion SmoothRot;
    public float Lifetime;
    private Color Current;
    private Color Next;
    [PunRPC]
    public void GoodCopStart()
    {
        // MainModule is a struct handle into the particle system, so writes to particleMain change
        // p itself.
        particleMain = p.main;
        Current = Color.white;
        itemQuantity = new int[5];
        itemCarrying  = new GameItem[5];
        type = DriverType.GOODCOP;
        BaseDriverStart();
        // These speed and agent settings are assigned after BaseDriverStart, so they take effect
        // over any values it sets.
        spd = 6;
        agent.acceleration = 5;
        agent.autoBraking = true;
        CopText.gameObject.SetActive(true);
    }
    private Color GoodCopColor()
    {
        // The colour is read back from the module each frame and eased 25% toward Next; e.g. from
        // white toward blue the red and green channels fall from 1 to 0.75, then 0.5625. Next
        // returns to white only once the colour compares equal to blue or red (Unity's Color
        // equality allows tiny differences), and at white swich picks the other flash colour,
        // giving white, blue, white, red.
        Current = particleMain.startColor.color;
        if (Current == Color.white && swich == 1)
        {
            Next = Color.blue;
            swich = 2;
        }
        else if (Current == Color.white && swich == 2)
        {
            swich = 1;
            Next = Color.red;
        }
        else if (Current == Color.red || Current == Color.blue)
        {
            Next = Color.white;
        }
        return Color.Lerp(Current, Next, 0.25f);
    }

    // Update is called once per frame
    void Update()
    {
        if (alive)
        {
            CopText.text = Mathf.Round(CurrentGas).ToString();
            // Auto is set back on every frame while the driver is alive.
            Auto = true;
            particleMain.startColor = GoodCopColor();
            if (photonView)
            {
                if (!photonView.IsMine)
                {
                    BeingAttackedCheck();

                    // Remote copies move 10*deltaTime of the way toward the last received pose
                    // each frame instead of jumping to it.
                    transform.position = Vector3.Lerp(transform.position, SmoothSpot, Time.deltaTime * 10);
                    transform.rotation = Quaternion.Lerp(transform.rotation, SmoothRot, Time.deltaTime * 10);
                    player = Owner.Players[0];
                    Look.FaceMe = Owner.Players[1];
                }
                else
                {
                    BeingAttackedCheck();
                    BaseDriverUpdate();
                    if (Target)
                    {
                        spd = 7;
                        agent.destination = Target.transform.position;
                    }
                    // Faces the second player when one exists and falls back to the first.
                    if (Owner.Players[1])
                    {
                        Look.FaceMe = Owner.Players[1];
                    }
                    else
                    {
                        Look.FaceMe = Owner.Players[0];
                    }

                    GasUpdate(1, 3.33f);
                }
            }
            else
            {
                BeingAttackedCheck();
                BaseDriverUpdate();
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

                GasUpdate(1, 3.33f);
            }
        }
        else
        {
            // Die is called on every frame once alive is false.
            Die();
        }

    }
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Nothing is sent or read in offline mode.
        if (!PhotonNetwork.OfflineMode)
        {
            // Fields are read in write order, so both lists must stay aligned.
            if (stream.IsWriting)
            {
                stream.SendNext(alive);
                stream.SendNext(Robbed);
                stream.SendNext(Auto);
                stream.SendNext(Lifetime);
                stream.SendNext(CurrentGas);
                stream.SendNext(BAtimer);
                stream.SendNext(transform.position);
                stream.SendNext(transform.rotation);
                stream.SendNext(TEAM);

            }
            else if (stream.IsReading)
            {
                this.alive = (bool)stream.ReceiveNext();
                this.Robbed = (bool)stream.ReceiveNext();
                this.Auto = (bool)stream.ReceiveNext();
                this.Lifetime = (float)stream.ReceiveNext();
                this.CurrentGas = (float)stream.ReceiveNext();
                this.BAtimer = (float)stream.ReceiveNext();
                // Position and rotation go into SmoothSpot and SmoothRot rather than the
                // transform, so Update can ease toward them.
                this.SmoothSpot = (Vector3)stream.ReceiveNext();
                this.SmoothRot = (Quaternion)stream.ReceiveNext();
                this.TEAM = (int)stream.ReceiveNext();
            }
        }
    }
}
