/*
 * Shared behaviour for vehicle drivers. BaseDriverStart must run first: it sets the agent, HUD
 * images, gas, timers and the first waypoint. Each later call to BaseDriverUpdate,
 * BeingAttackedCheck, GasUpdate or ReachedSafeSpot advances timers by Time.deltaTime. These calls
 * share the flags IsStopped, SpotReached, Supply and Resupplying, which decide when the
 * NavMeshAgent halts and resumes. Movement walks a waypoint graph through GotoNextPoint, either
 * roaming by a Route index or, while inRoute, heading toward moveSpot. Robbing, GotRobbed and Die
 * go through Photon RPCs or PhotonNetwork when a PhotonView exists, and through direct calls
 * otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Photon.Pun;
using UnityEngine.UI;

public class BaseDriver : MonoBehaviourPun
{
    public enum DriverType
    {
        TRAFFIC,
        RESOURCE,
        ATTACKER,
        DEFENDER,
        BADCOP,
        GOODCOP
    }
    /// <summary>
    /// Set in Awake to the locally owned driver that awoke last; drivers without a PhotonView, or
    /// owned by another client, never set it.
    /// </summary>
    public static BaseDriver Instance;
    public AudioSource[] Sounds;
    public DriverType type;
    public Material outline;
    public Manager Owner;
    public NavMeshAgent agent;
    public GameObject DeathEffect;
    public GameObject SaleEffect;
    public GameObject RobbedEffect; // For the car that was stolen from

    public Image baBar;
    public Image transBar;
    public Image iconimage;

    public Text CopText;

    // What is your current Status
    public string[] Status = new string[] { "No Gas", "Low Gas", "In Route", "Roaming", "Main", "Auto" };
    public string Name;

    // Gas
    public float TotalGas;
    public float CurrentGas;
    public float milage;
    /// <summary>
    /// Seconds until GasUpdate next deducts gas; BaseDriverStart sets it to 2, and after that
    /// GasUpdate reloads it from its reset argument.
    /// </summary>
    private float gasTimer = 30;
    public bool PlayOnce = true;

    // Distance from the SafeHouse
    public float DistFromSafeHouse;

    public FacePlayer Look;

    public BasePlayer player;

    // Robbing
    public int stolenitemsCount;
    public BaseDriver Target;
    public GameObject Points;
    public Vector3 moveSpot;
    public Color OrgColor;
   
    /// <summary>
    /// Parallel to itemQuantity: slot x holds the item and itemQuantity[x] its count, and Robbing
    /// moves both by the same index.
    /// </summary>
    public GameItem[] itemCarrying; 
    public int[] itemQuantity; 

    // Upgrading --Starts at 1--
    public int[] UpgradeRank;
    

    public WayPointScript wayPoints;

    // Current safehouse and where they go too 
    public SafeHouse House;
    public Vector3 SafeSpot;

    // Stats
    public float spd;
    public float inactiveTimer, reUpTimer;
    public int Limit, reupTime;
    public int Cash;
    /// <summary>
    /// Seconds left on the attack bar; it counts from Toughness down to 0 while beingAttacked and
    /// is refilled when the attack stops.
    /// </summary>
    public float BAtimer;
    public int TEAM; public int Deliveries; public int Route; public int Toughness;
    public int id;
    public bool IsStopped, Resupplying, SpotReached, Supply;
    public bool Selected, Arrived, inRoute;
    public bool Chasing, Robbed, alive, Auto, beingAttacked, inRange, Gas;

    [PunRPC]
    public void Die()
    {
        // for the Manager purposes

        if (gameObject.GetComponent<TrafficDriver>())
        {
            // Clamping keeps extra decrements from driving the Manager's totals below zero.
            Owner.TrafficCount--; if (Owner.TrafficCount < 0) { Owner.TrafficCount = 0; }
        }
        else if (gameObject.GetComponent<ResourceDriver>() || gameObject.GetComponent<AttackDriver>() || gameObject.GetComponent<DefenseDriver>())
        {
            Owner.TotalDrivers--; if (Owner.TotalDrivers < 0) { Owner.TotalDrivers = 0; }
        }

        // With a PhotonView the effect spawns on every client that runs this RPC, but only the
        // owner calls PhotonNetwork.Destroy, which removes the object for all clients.
        if (photonView)
        {
            Instantiate(DeathEffect, transform.position, Quaternion.identity);
            if (photonView.IsMine)
            {
                PhotonNetwork.Destroy(gameObject);
            }
        }
        else
        {
            Instantiate(DeathEffect, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }
    void Awake()
    {
        if (photonView && photonView.IsMine)
        {
           
            Instance = this; 
        }
    }

    public void BeingAttackedCheck()
    {
        if (beingAttacked == true)
        {
            baBar.gameObject.SetActive(true);
            // Speed is half of spd while attacked, and spd is restored when the attack ends.
            agent.speed = spd / 2;
            BAtimer -= Time.deltaTime;
            if (BAtimer < 0)
            {
                BAtimer = 0;
            }
            // Fill drops linearly: with Toughness 5, after 2 seconds of attack BAtimer is 3 and
            // the bar shows 0.6.
            baBar.fillAmount = BAtimer / Toughness;
        }
        else
        {
            agent.speed = spd;
            baBar.gameObject.SetActive(false);
            BAtimer = Toughness;
        }
    }
    /// <summary>
    /// Removes this driver from the owning player's Drivers list. A PlayerScript owner also hides
    /// the HUD button at index id, and an AIScript owner lowers the counter for this driver's kind.
    /// Nothing changes when the driver is not in the list.
    /// </summary>
    public void ReduceCount()
    {

        if (player)
        {
            if (player.GetComponent<PlayerScript>())
            {
                if (player.Drivers.Contains(this) == true)
                {
                    player.hud.Driversbuttons[id].gameObject.SetActive(false); player.Drivers.Remove(this);
                }
            }
            if (player.GetComponent<AIScript>())
            {
                AIScript ai = player.GetComponent<AIScript>();
                if (player.Drivers.Contains(this) == true)
                {
                    if (gameObject.GetComponent<ResourceDriver>())
                    {
                        ai.rcount--;
                    }
                    else if (gameObject.GetComponent<DefenseDriver>())
                    {
                        ai.dcount--;
                    }
                    else if (gameObject.GetComponent<AttackDriver>())
                    {
                        ai.acount--;
                    }
                    player.Drivers.Remove(this);
                }
            }
        }
    }
    /// <summary>
    /// Must run before the other per-driver calls. It also replaces Status with seven entries, and
    /// DriverStatus reads the seventh for Resupply.
    /// </summary>
    public void BaseDriverStart()
    {
        Instantiate(DeathEffect, transform.position, Quaternion.identity);
        Owner = Manager.Instance;
        Sounds = new AudioSource[4];

        UpgradeRank = new int[5];
        for (int x = 0; x < UpgradeRank.Length; x++) { UpgradeRank[x] = 1; }

        Sounds[0] = GameObject.Find("DoorSound").GetComponent<AudioSource>();
        Sounds[1] = GameObject.Find("Sale").GetComponent<AudioSource>();
        Sounds[2] = GameObject.Find("ItemSound").GetComponent<AudioSource>();
        Status = new string[] { "No Gas", "Low Gas", "In Route", "Roaming", "Main", "Auto", "Resupply" };

        Limit = 100;
        reupTime = 10;

        agent = GetComponent<NavMeshAgent>();
        // Points must be set before GotoNextPoint at the end of this method, which may pick a
        // starting waypoint from its children.
        Points = Manager.Instance.AllWayPoints[Manager.Instance.activeCity];
        TotalGas = 100; CurrentGas = TotalGas; gasTimer = 2;

        agent.autoBraking = true;
        // Integer Random.Range excludes its upper bound, so speed is 3, 4 or 5 and Route is 0, 1
        // or 2; spd keeps the base speed that BeingAttackedCheck halves and restores.
        agent.speed = Random.Range(3, 6); spd = agent.speed;
        Route = Random.Range(0, 3);

        // When this component is not the object's TrafficDriver, the HUD images sit under child 3;
        // otherwise they sit under child 1 and the icon is hidden too.
        if (this != GetComponent<TrafficDriver>())
        {
            iconimage = transform.GetChild(3).GetChild(0).GetComponent<Image>();
            baBar = transform.GetChild(3).GetChild(1).GetComponent<Image>();
            transBar = transform.GetChild(3).GetChild(2).GetComponent<Image>();
            CopText = transform.GetChild(3).GetChild(3).GetComponent<Text>();

            baBar.gameObject.SetActive(false);
            transBar.gameObject.SetActive(false);
        }
        else
        {
            iconimage = transform.GetChild(1).GetChild(0).GetComponent<Image>();
            baBar = transform.GetChild(1).GetChild(1).GetComponent<Image>();
            transBar = transform.GetChild(1).GetChild(2).GetComponent<Image>();
            CopText = transform.GetChild(1).GetChild(3).GetComponent<Text>();

            iconimage.gameObject.SetActive(false);
            baBar.gameObject.SetActive(false);
            transBar.gameObject.SetActive(false);
        }
        Look = GetComponentInChildren<FacePlayer>();

        inactiveTimer = 3;
        Toughness = 5;
        
        agent.avoidancePriority = 50;

        IsStopped = false;
        agent.stoppingDistance = 0;
        // outline must be assigned before Deselected below, which writes to it.
        outline = GetComponent<MeshRenderer>().material;
        OrgColor = GetComponent<MeshRenderer>().material.color;
        GetComponent<MeshRenderer>().material.color = Color.white;
        Deselected();

        GotoNextPoint();

        if (House && House.GetComponent<BaseClient>())
        {
            SafeSpot = House.GetComponent<BaseClient>().transform.GetChild(0).position;
        }

        alive = true;
    }

    public void OnlyOneSelected()
    {
        outline.SetColor("_OutlineColor", Color.yellow);
        outline.SetFloat("_Outline", 0.1f);
    }

  
    public void Deselected()
    {
        Selected = false;
        outline.SetColor("_OutlineColor", Color.clear);
        outline.SetFloat("_Outline", 0f);
    }

    public void HighLighted(Color color)
    {
        outline.SetColor("_OutlineColor", color);
        outline.SetFloat("_Outline", 0.1f);
    }
    public void SetMoveSpot(Vector3 spot)
    {
        moveSpot = spot;
    }
    public void GotoNextPoint()
    {
        if (IsStopped == false)
        {
            // Picks the next waypoint
            int neighbours = 0;
            
            if (inRoute)
            {
                for (int x = 0; x < wayPoints.Adjacent.Length; x++)
                {
                    if (wayPoints.Adjacent[x])
                    {
                        neighbours++;
                    }
                }

                if (neighbours == 1)
                {
                    wayPoints = wayPoints.Adjacent[0].GetComponent<WayPointScript>();
                }
                else
                {
                    // Only the first neighbours entries of Adjacent are scanned, so non-null
                    // neighbours are expected at the front. A neighbour exactly at moveSpot wins;
                    // otherwise the one nearest to moveSpot is taken, with dis 0 meaning none
                    // measured yet.
                    float dis = 0;
                    int wayNum = 0;

                    for (int x = 0; x < neighbours; x++)
                    {
                        if (moveSpot == wayPoints.Adjacent[x].transform.position)
                        {
                            wayNum = x;
                            break;
                        }
                        else
                        {
                            if (dis == 0)
                            {
                                dis = Vector3.Distance(moveSpot, wayPoints.Adjacent[x].transform.position);
                                wayNum = x;
                            }
                            else if (Vector3.Distance(moveSpot, wayPoints.Adjacent[x].transform.position) < dis)
                            {
                                dis = Vector3.Distance(moveSpot, wayPoints.Adjacent[x].transform.position);
                                wayNum = x;
                            }
                        }

                    }
                    wayPoints = wayPoints.Adjacent[wayNum].GetComponent<WayPointScript>();
                }
                // Arriving at the waypoint that is moveSpot ends the route, so the next call roams
                // by Route again.
                if (wayPoints.transform.position == moveSpot)
                {
                    inRoute = false;
                }
                agent.destination = wayPoints.transform.position;
            }
            else
            {
                if (wayPoints == null)
                {
                    // With no current waypoint, roaming starts at one of the children 0 to 3 of
                    // Points.
                    wayPoints = Points.transform.GetChild(Random.Range(0, 4)).GetComponent<WayPointScript>();
                }
                if (wayPoints.Adjacent[Route])
                {
                    if (gameObject.GetComponent<ResourceDriver>() || gameObject.GetComponent<DefenseDriver>() || gameObject.GetComponent<AttackDriver>())
                    {
                        // Non-traffic drivers step down one route to avoid a waypoint named
                        // "Leaver"; from Route 0 they step up to route 1 when there is one.
                        if (wayPoints.Adjacent[Route].name == "Leaver")
                        {
                            // For example, Route 2 with Adjacent[2] named Leaver becomes Route 1,
                            // and the new Route is kept for later calls.
                            if (Route > 0) { Route--; } else if (wayPoints.Adjacent[1]) { Route++; }
                        }
                    }
                    wayPoints = wayPoints.Adjacent[Route].GetComponent<WayPointScript>();
                }
                else
                {
                    wayPoints = wayPoints.Adjacent[0].GetComponent<WayPointScript>(); // Reverse  
                }
                agent.destination = wayPoints.transform.position;
            }
        }
    }

    [PunRPC]
    public void Robbing()
    {
        // Does nothing without a Target. Otherwise it takes all of the target's cash, moves items
        // slot by slot, ends the chase and clears Target.
        if (Target)
        {
            Cash += Target.Cash; Target.Cash = 0;

            // Copies by the target's array length, so this driver's arrays must be at least as
            // long. Each carried item moves into the same slot when that slot is empty or holds the
            // same item; otherwise the target keeps it.
            for (int x = 0; x < Target.itemCarrying.Length; x++)
            {
                if (Target.itemCarrying[x] && (!itemCarrying[x] || itemCarrying[x] == Target.itemCarrying[x]))
                {
                    // The count grows by one per slot moved, not by quantity: 4 units moved from
                    // one slot add 4 to itemQuantity but 1 to stolenitemsCount.
                    itemCarrying[x] = Target.itemCarrying[x]; itemQuantity[x] += Target.itemQuantity[x]; stolenitemsCount++;
                    Target.itemCarrying[x] = null; Target.itemQuantity[x] = 0;
                }
            }
            Chasing = false;
            Instantiate(RobbedEffect, transform.position, Quaternion.identity);
            GotoNextPoint();
            HighLighted(Color.green);

            if (photonView)
            {
                // With a PhotonView the robbed flag is raised on the other clients through an RPC;
                // offline, the target is called directly.
                Target.photonView.RPC("GotRobbed", RpcTarget.Others, true);
            }
            else
            {
                Target.GotRobbed(true);
            }
           
            Debug.Log("Target Robbed"); Target = null;
        }
    }

    /// <summary>
    /// Burns gas in steps: when gasTimer passes below 0 it reloads to reset and depreciate is
    /// subtracted. With reset 30 and depreciate 10, 100 gas lasts ten deductions, and the tenth
    /// makes alive false.
    /// </summary>
    public void GasUpdate(float reset, float depreciate)
    {
        if (gasTimer > 0)
        {
            gasTimer -= Time.deltaTime;
        }
        if (gasTimer < 0)
        {
            gasTimer = reset; CurrentGas -= depreciate;
            if (CurrentGas <= 0)
            {
                alive = false;
            }
        }
    }

    /// <summary>
    /// Returns the index of the position in objs[0..count) nearest to me, or 0 when count is 0. For
    /// example, distances 4, 2 and 3 give index 1.
    /// </summary>
    public int DistanceCheckFunction(int count, Vector3 me, Vector3[] objs)
	{
		float dist = 0; int nearest = 0;
		for (int x = 0; x < count; x++)
		{
			if (dist == 0)
			{
				dist = Vector3.Distance(me, objs[x]);
				nearest = x;
			}
			else
			{
				if (Vector3.Distance(me, objs[x]) < dist)
				{
					dist = Vector3.Distance(me, objs[x]);
					nearest = x;
				}
			}
		}
		return nearest;
	}

    [PunRPC]
    public void GotRobbed(bool v)
    {
        Robbed = v;
        if (photonView)
        {
            // Online, the entry goes to the master client's Manager through an RPC; offline, it
            // goes to the local notifications.
            Manager.Instance.photonView.RPC("PermaLogAdd", RpcTarget.MasterClient, "", Name, 3);
        }
        else
        {
            Manager.Instance.notifications.PermaLogAdd("", Name, 3);
        }
    }

    public void IsBeingAttacked(bool v)
    {
        beingAttacked = v;
    }

    /// <summary>
    /// Three independent parts: a resupply countdown with its bar, an idle countdown that restarts
    /// a stopped driver, and agent movement, which runs only while the driver is alive and not
    /// robbed.
    /// </summary>
    public void BaseDriverUpdate()
    {
        if (Resupplying == true)
        {
            transBar.gameObject.SetActive(true);
            reUpTimer -= Time.deltaTime;
            if (reUpTimer < 0)
            {
                NoLongerIdle();  Resupplying = false; Supply = false;
            }
            // Fill runs from 1 to 0 over reupTime seconds: with reupTime 10, after 4 seconds the
            // bar shows 0.6.
            transBar.fillAmount = reUpTimer / reupTime;
        }
        else
        {
            transBar.gameObject.SetActive(false);
            reUpTimer = reupTime;
        }

        if (inactiveTimer > 0 && IsStopped == true)
        {
            inactiveTimer -= Time.deltaTime;
        }

        // After 3 seconds with IsStopped set, NoLongerIdle clears it and the countdown reloads.
        if (inactiveTimer < 0 && IsStopped == true)
        {
            inactiveTimer = 3;
            NoLongerIdle();
        }

        if (agent && alive == true && Robbed == false)
        {
            milage = agent.remainingDistance;
            // A remaining distance that is infinite or zero releases IsStopped unless SpotReached
            // holds the driver at the safe spot.
            if (float.IsPositiveInfinity(milage) || milage == 0)
            {
                if (SpotReached == false)
                {
                    IsStopped = false;
                }
            }
            if (!agent.pathPending)
            {
                // The pathPending check keeps the distance of a path still being computed from
                // being taken as arrival.
                if (agent.remainingDistance < 0.5f)
                {
                    GotoNextPoint();
                }
            }
            agent.isStopped = IsStopped; // keep driver from going into sleep walk
        }
    }
    /// <summary>
    /// Only while Supply is set: within 2.5 units of SafeSpot the driver stops, and SpotReached
    /// keeps BaseDriverUpdate from releasing it.
    /// </summary>
    public void ReachedSafeSpot()
    {
        if (Supply == true)
        {
            DistFromSafeHouse = Vector3.Distance(transform.position, SafeSpot);
            if (DistFromSafeHouse < 2.5)
            {
                IsStopped = true;
                SpotReached = true;
            }
        }
    }
    void NoLongerIdle()
    {
        IsStopped = false;
        inactiveTimer = 3;
    }
    /// <summary>
    /// Flags are checked in priority order, so Resupplying beats Auto and Auto beats Chasing. For
    /// example, with TotalGas 100, CurrentGas 30 and no flags set, the result is Low Gas, since 30
    /// is at most 35.
    /// </summary>
    private string DriverStatus()
    {
        if (Resupplying == true) { return Status[6]; }
        else if (Auto == true) { return Status[5]; }
        else if (Chasing == true) { return Status[4]; }
        else if (inRoute == true || Supply == true || Gas == true) { return Status[2]; }
        else if (CurrentGas > 0 && CurrentGas <= TotalGas * 0.35) { return Status[1]; }
        else if (CurrentGas == 0) { return Status[0]; }
        else { return Status[3]; }
    }

    public string GetStatus()
    {
        return DriverStatus();
    }
}
