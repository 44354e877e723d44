/*
 * Cop-type driver that walks to a client it suspects. If that client is a safe house, it counts
 * down a raid timer shown on a fill bar. Once the cop has arrived, Raid copies the safe house's
 * stock into the cop's seven slots and switches the safe house off. The particle colour cycles
 * black, blue, black, red by easing a little each frame. An RPC-started window keeps the cop
 * selected for fifteen seconds, then hands control back to the cop panel.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.AI;

public class BadCopDriver : BaseDriver, IPunObservable
{

    public DefenseDriver Enemy;
    public ParticleSystem p;
    private ParticleSystem.MainModule particleMain;
    public BaseClient SuspectedClient;
    public BaseClient RaidthisOne;
    private string myStatus;
    public int Spots;
    public int actionTime;
    public float coptimer;
    public float interactionTimer;
    public Vector3 SmoothSpot;
    public Quaternion SmoothRot;

    [PunRPC]
    public void BadCopStart()
    {
        particleMain = p.main;
        itemQuantity = new int[7];
        itemCarrying = new GameItem[7];
        type = BaseDriver.DriverType.BADCOP;
        BaseDriverStart();
        Current = Color.black;
        spd = 6;
        agent.acceleration = 5;
        agent.autoBraking = true;
        // NavMeshAgent treats lower avoidance priority values as more important, so other agents
        // give way to the cop.
        agent.avoidancePriority -= 1;
        // Raid countdown length in seconds; coptimer starts full and Inspection drains it toward
        // zero.
        actionTime = 3;
        coptimer = actionTime;
    }
    /// <summary>
    /// Picks the next colour after black in BadCopColor: 1 heads to blue, 2 heads to red.
    /// </summary>
    private int swich = 1;

    /// <summary>
    /// Opens a fifteen-second selection window that Update counts down.
    /// </summary>
    [PunRPC]
    public void interactionTimerinfo()
    {
        Selected = true;
        interactionTimer = 15;
    }

    private void Inspection()
    {
        if (SuspectedClient)
        {
            // Index of the approach point. It stays 0 when the client is neither OneClient nor
            // MultiClient, so the first child is used.
            int spot = 0;
            if (SuspectedClient.gameObject.GetComponent<OneClient>())
            {
                OneClient oneClient = SuspectedClient.gameObject.GetComponent<OneClient>();
                spot = DistanceCheckFunction(oneClient.spots, transform.position, oneClient.GetClientSpots());
            }
            else if (SuspectedClient.gameObject.GetComponent<MultiClient>())
            {
                MultiClient multiClient = SuspectedClient.gameObject.GetComponent<MultiClient>();
                spot = DistanceCheckFunction(multiClient.spots, transform.position, multiClient.GetClientSpots());
            }
            DistFromSafeHouse = Vector3.Distance(this.transform.position, SuspectedClient.transform.GetChild(spot).position);
            // Coming within 2.5 units of that child counts as arrival and stops the cop.
            if (DistFromSafeHouse < 2.5f)
            {
                IsStopped = true;
                SpotReached = true;
            }
            if (SpotReached)
            {
                if (SuspectedClient.GetComponent<SafeHouse>())
                {
                    RaidthisOne = SuspectedClient;
                    transBar.gameObject.SetActive(true);
                    coptimer -= Time.deltaTime;
                    if (coptimer < 0)
                    {
                        coptimer = 0;
                    }
                    // The fill shows time remaining; for example, 1.5 seconds into a 3-second
                    // count gives 1.5 / 3 = 0.5. The clamp above keeps it from going negative.
                    transBar.fillAmount = coptimer / actionTime;
                    SuspectedClient.HighLighted(Color.red);
                }
                else if (!SuspectedClient.GetComponent<SafeHouse>())
                {
                    coptimer = actionTime;
                    transBar.gameObject.SetActive(false);
                    SuspectedClient = null;
                    IsStopped = false;
                    SpotReached = false;
                }
            }
        }
    }

    /// <summary>
    /// Needs an arrived cop and a stored safe house. It does not read coptimer, so the caller
    /// decides when the countdown counts as finished.
    /// </summary>
    public void Raid()
    {
        string ownerName = "";
        if (SpotReached && RaidthisOne)
        {
            if (RaidthisOne.GetComponent<SafeHouse>())
            {
                // The owner's name is read before the safe house is detached from that owner
                // below.
                ownerName = RaidthisOne.GetComponent<SafeHouse>().pOwner.Name;
                // Copies slot by slot over the safe house's item length, which must not exceed the
                // cop's seven slots or the index goes out of range.
                for (int i = 0; i < RaidthisOne.GetComponent<SafeHouse>().Items.Length; i++)
                { 
                    itemCarrying[i] = RaidthisOne.GetComponent<SafeHouse>().Items[i];
                    itemQuantity[i] = RaidthisOne.GetComponent<SafeHouse>().itemQuant[i];
                }

                // With networking the log entry goes to the master client as an RPC; otherwise it
                // is written locally.
                if (photonView)
                {
                    Manager.Instance.photonView.RPC("PermaLogAdd", RpcTarget.MasterClient, Name, ownerName, 4);
                }
                else
                {
                    Manager.Instance.notifications.PermaLogAdd(Name, ownerName, 4);
                }

                RaidthisOne.Deselected();
                RaidthisOne.GetComponent<SafeHouse>().pOwner.safeHouse = null;
                RaidthisOne.GetComponent<SafeHouse>().enabled = false;
                // The countdown and its bar are reset for the next raid.
                coptimer = actionTime;
                transBar.gameObject.SetActive(false);
                IsStopped = false;
                SpotReached = false;
                RaidthisOne = null;
                SuspectedClient = null;
            }
        }
    }
    /// <summary>
    /// Overwritten from the particle system on every BadCopColor call, so the black set in
    /// BadCopStart is only a starting value.
    /// </summary>
    Color Current;
    Color Next;
    /// <summary>
    /// Returns a colour a quarter of the way from the particle's current colour toward Next. Next
    /// persists between calls, so in-between colours keep heading to the last target until they
    /// compare equal to black, red or blue. Example, black toward blue: the blue channel goes 0.25,
    /// 0.4375, then about 0.578 over three frames.
    /// </summary>
    private Color BadCopColor()
    {
        Current = particleMain.startColor.color;
        if (Current == Color.black && swich == 1)
        {
            Next = Color.blue;
            swich = 2;
        }
        else if (Current == Color.black && swich == 2)
        {
            swich = 1;
            Next = Color.red;
        }
        else if (Current == Color.red || Current == Color.blue)
        {            
            Next = Color.black;
        }

        return Color.Lerp(Current, Next, 0.25f);
    }

    void Update()
    {
        if (alive == true)
        {
            particleMain.startColor = BadCopColor();
            Inspection();
            // A decrement can carry the timer below zero, which triggers the reset below; a timer
            // resting at exactly 0 never triggers it.
            if (interactionTimer > 0)
            {
                interactionTimer -= Time.deltaTime;
            }
            if (interactionTimer < 0)
            {
                if (player)
                {
                    player.SelectedDriver = null;
                    player.hud.ActivateCopPanel();
                }
                Deselected();
                interactionTimer = 0;
            }
            if (photonView)
            {
                if (photonView.IsMine)
                {
                    BeingAttackedCheck();
                    BaseDriverUpdate();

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

                    GasUpdate(1,0.5f/3);
                }
                else
                {
                    transform.position = Vector3.Lerp(transform.position, SmoothSpot, Time.deltaTime * 10);
                    transform.rotation = Quaternion.Lerp(transform.rotation, SmoothRot, Time.deltaTime * 10);

                    player = Owner.Players[0];
                    Look.FaceMe = Owner.Players[1];
                    BeingAttackedCheck();
                }
                
            }
            else //photonView == null
            {
                BeingAttackedCheck();
                BaseDriverUpdate();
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
                GasUpdate(1, 0.5f / 3);
            }
        }
        else
        {
            // While dead, Die runs every frame on every client, with no ownership test and no
            // ReduceCount, unlike AttackDriver.
            Die();
        }
    }

    /// <summary>
    /// Ten values in a fixed order that the read side must mirror. Selected and interactionTimer
    /// are included so remote copies show the selection window; the pose feeds SmoothSpot and
    /// SmoothRot.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (PhotonNetwork.OfflineMode == false)
        {
            if (stream.IsWriting)
            {
                stream.SendNext(Selected);
                stream.SendNext(alive);
                stream.SendNext(Robbed);
                stream.SendNext(Auto);
                stream.SendNext(CurrentGas);
                stream.SendNext(interactionTimer);
                stream.SendNext(BAtimer);
                stream.SendNext(transform.position);
                stream.SendNext(transform.rotation);
                stream.SendNext(TEAM);
            }
            else if (stream.IsReading)
            {
                Selected = (bool)stream.ReceiveNext();
                alive = (bool)stream.ReceiveNext();
                Robbed = (bool)stream.ReceiveNext();
                Auto = (bool)stream.ReceiveNext();
                CurrentGas = (float)stream.ReceiveNext();
                interactionTimer = (float)stream.ReceiveNext(); 
                BAtimer = (float)stream.ReceiveNext();

                SmoothSpot = (Vector3)stream.ReceiveNext();
                SmoothRot = (Quaternion)stream.ReceiveNext();
                TEAM = (int)stream.ReceiveNext();
            }
        }
    }
}
