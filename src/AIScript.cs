/*
 * Runs a computer-controlled opponent that roams a waypoint graph, collects nearby traffic cars as
 * candidates, and turns the fastest candidate into one of its own resource, attack or defense
 * drivers. Update drives everything on timers. It refreshes DriverCount, wraps the prefab indices
 * and tries a conversion every two seconds while below DriverLimit. Every thirty seconds at full
 * strength it sweeps the drivers' cash and deliveries into the pool. SpawnCars sets
 * SelectedDriver, and the LifeAndDeath methods use it and clear it.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AIScript : BasePlayer
{
    // Start is called before the first frame update
    public int Choice;
    /// <summary>
    /// Candidate cars are written and cleared by AiSensor and by the conversion methods. Filled
    /// slots can sit anywhere in the array, and optionsCount tracks how many are filled.
    /// </summary>
    public TrafficDriver[] OptionstoChoose = new TrafficDriver[10];
    public int optionsCount;
    /// <summary>
    /// rcount, acount and dcount count conversions per type and are never reset here, so together
    /// with rMax, aMax and dMax they cap how many drivers the AI ever makes.
    /// </summary>
    public int rcount;
    public int acount;
    public int dcount;
    public int rMax = 3;
    public int aMax = 2;
    public int dMax = 2;
    public float timer = 10f;
    public Vector3 aiWaypoints;
    public GameObject AiPoints;
    public WayPointScript wayPoints;
    public bool stopped;
    public bool spawned;
    public float inputTimer = 30f;
    public bool Auto;
    public new void Start()
    {
        Name = "Enemy";
        Owner = Manager.Instance;
        PM.Owner = this;
        Drivers = new List<BaseDriver>(DriverLimit);
        
        // Having a PhotonView marks the game as online and puts this AI on team 0; without one it
        // plays offline on team 2.
        if (photonView)
        {
            PV = photonView;
            if (photonView.IsMine)
            {
                LocalPlayerInstance = this.gameObject;
            }

            online = true;
            Team = 0;

        }
        else
        {
            online = false;
            Team = 2;
            Debug.Log("NOT HERE");



        }
        // Starts at a random waypoint under AiPoints, so AiPoints needs at least one child with a
        // WayPointScript.
        wayPoints = AiPoints.transform.GetChild(Random.Range(0, AiPoints.transform.childCount)).GetComponent<WayPointScript>();
        aiWaypoints = wayPoints.transform.position;
        // These caps are replaced by 3, 2 and 2 at the start of every RandomCar call.
        rMax = 7;
        aMax = 4;
        dMax = 3;
    }
    void Explore()
    {
        if (!stopped)
        {
            // Moves a fixed 0.25 units per Update call, not scaled by frame time.
            transform.position = Vector3.MoveTowards(transform.position, aiWaypoints, .25f);
            // Once within half a unit, it hops to a random neighbour of the reached waypoint, so
            // the AI keeps wandering the graph.
            if (Vector3.Distance(transform.position, aiWaypoints) < .5)
            {
                // Counts non-null neighbours and picks among the first that many slots, so Adjacent
                // must keep its filled entries at the front.
                int neighbours = 0;
                for (int i = 0; i < wayPoints.Adjacent.Length; i++)
                {
                    if (wayPoints.Adjacent[i])
                    {
                        neighbours++;
                    }
                }
                wayPoints = wayPoints.Adjacent[Random.Range(0, neighbours)].GetComponent<WayPointScript>();
                aiWaypoints = wayPoints.transform.position;
            }

        }
    }
    /// <summary>
    /// Keeps prefab indices in range after the LifeAndDeath methods advance them. rindex cycles 0,
    /// 1, 2, so resourceDrivers needs three entries; aindex and dindex cycle 0, 1, so attackDrivers
    /// and defenseDrivers need two.
    /// </summary>
    private void indexCheck()
    {
        if (rindex > 2)
        {
            rindex = 0;
        }
        if (aindex > 1)
        {
            aindex = 0;
        }

        if (dindex > 1)
        {
            dindex = 0;
        }
    }
    /// <summary>
    /// Chooses the type by fixed order, not chance. With caps of 3, 2 and 2, calls one to three
    /// make resource drivers, four and five make attackers, six and seven make defenders, and later
    /// calls do nothing. Counters rise even if a ChangetoX guard skips the spawn.
    /// </summary>
    private void RandomCar()
    {
        rMax = 3;
        dMax = 2;
        aMax = 2;
        
        if (rcount < rMax)
        {
           ChangetoResource();
           rcount++;
        }
        else
        {
            if (acount < aMax)
            {
                ChangetoAttacker();
                acount++;
            }
            else
            {
                if (dcount < dMax)
                {
                    ChangetoDefender();
                    dcount++;
                }
            }
        }

    }

    private void SpawnCars()
    {
        // On success, SelectedDriver holds the car that RandomCar then converts.
        if (optionsCount != 0 && !spawned)
        {
            SelectedDriver = ComparingDrivers();
            if (SelectedDriver)
            {
                RandomCar();
            }
         }
       
    }

    /// <summary>
    /// Returns the candidate whose agent speed is highest, or null when every slot is empty. A
    /// later car replaces the current pick only if strictly faster, so ties keep the earlier slot.
    /// Example: slots [null, 3, 5, 5] pick slot 2.
    /// </summary>
    private GameObject ComparingDrivers()
    {
        float highest = 0;
        GameObject fastest = null;
        for (int i = 0; i < OptionstoChoose.Length; i++)
        {
            if (OptionstoChoose[i] != null)
            {
                if (highest == 0)
                {
                    
                    {
                      highest = OptionstoChoose[i].agent.speed;
                      fastest = OptionstoChoose[i].gameObject;
                    }
                    
                }

         
                else if (OptionstoChoose[i].agent.speed > highest)
                {
                    highest = OptionstoChoose[i].agent.speed;
                    fastest = OptionstoChoose[i].gameObject;
                }
            
            }
           
       
        }
     
        return fastest;
    }

    /// <summary>
    /// Acts only at DriverLimit. It switches every driver to Auto, moves each positive cash balance
    /// into the pool and zeroes it, and totals deliveries.
    /// </summary>
    private void Inputs()
    {
        if(DriverCount == DriverLimit)
        {
            int cash = 0;
            int deliveries = 0;
            for(int i = 0; i < Drivers.Count; i++)
            {
                BaseDriver b = Drivers[i];
                b.Auto = true;
                deliveries += b.Deliveries;
                    if(b.Cash > 0)
                {
                    cash += b.Cash;
                    b.Cash = 0;
                }
            }

            // The cash gathered in this pass is added to what earlier passes collected.
            ManagerCash += cash;
            // Score is replaced by the current delivery total, not accumulated. Example: drivers
            // with 4 and 6 deliveries give 10 on each sweep until they deliver more.
            ManagerScore = deliveries;

        }
    }
    
    /// <summary>
    /// Numbers drivers 0, 1, 2 in list order and stores the tally as DriverCount. Update, the
    /// ChangetoX guards, Inputs and AiSensor compare this tally with DriverLimit.
    /// </summary>
    void DriversCheck()
    {
        int count = 0;
        foreach (BaseDriver driver in Drivers)
        {
            if (Drivers.Contains(driver))
            {
                
             driver.id = count;
             count++;
            }
        }
        DriverCount = count;
    }
    void Update()
    {
        inputTimer -= Time.deltaTime;

        DriversCheck();

        
       // Must run before SpawnCars so an index advanced by the last conversion is wrapped before
       // it picks a prefab.
       indexCheck();
        // Mirrors pooled cash and score into the PlayerManager as strings, and cash into the
        // manager's p2Cash, every frame.
        GetComponent<PlayerManager>().Cash = ManagerCash.ToString();
        GetComponent<PlayerManager>().Score = ManagerScore.ToString();
        Owner.p2Cash = ManagerCash;
        // The spawn timer counts down only below the limit, so it pauses at full strength.
        if (DriverCount < DriverLimit)
        {
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                SpawnCars();
                timer = 2;
            }

        }


     

        if(inputTimer <0)
        {
            Inputs();
            inputTimer = 30;
        }
       

        Explore();
    }
    void SelectMe(BaseDriver D)
    {
        if (SelectedDriver)
        {
            SelectedDriver.GetComponent<BaseDriver>().Deselected();
        }
        D.Selected = true;
        SelectedDriver = D.gameObject;
        D.OnlyOneSelected();

    }
    /// <summary>
    /// Each ChangetoX refuses to convert once the AI is at its DriverLimit.
    /// </summary>
    public void ChangetoResource()
    {
        if (DriverCount != DriverLimit)
        {
            LifeAndDeathTtR();
        }
    }

    public void ChangetoAttacker()
    {
        if (DriverCount != DriverLimit)
        {
            LifeAndDeathTtA();
        }

    }

    public void ChangetoDefender()
    {
        if (DriverCount != DriverLimit)
        {
            LifeAndDeathTtD();
        }

    }
    /// <summary>
    /// Replaces the selected traffic car with a resource driver at the same spot. The new driver
    /// inherits the car's waypoints plus this AI's team and safe house, and its prefab comes from
    /// resourceDrivers at rindex, which is then advanced.
    /// </summary>
    private void LifeAndDeathTtR()
    {
        if (SelectedDriver && SelectedDriver.GetComponent<TrafficDriver>())
        {
            TrafficDriver car = SelectedDriver.GetComponent<TrafficDriver>();
            Vector3 spot = SelectedDriver.transform.position;
            ResourceDriver driver;
          // Online, the prefab is spawned by name through Photon, ResourceStart runs on all
          // clients by RPC, and the master client is asked to run Die on the car.
          if (PhotonNetwork.IsConnected)
          {  driver =  PhotonNetwork.Instantiate(Owner.resourceDrivers[rindex].gameObject.name, spot, Quaternion.identity , 0).GetComponent<ResourceDriver>();
                
                driver.Owner = Owner;
                driver.player = this;
                driver.TEAM = Team;
                driver.photonView.RPC("ResourceStart", RpcTarget.All);
                 driver.wayPoints = car.wayPoints;
              SelectedDriver = null;
              rindex++;
                     Drivers.Add(driver);
              driver.House = safeHouse;
                 car.photonView.RPC("Die", RpcTarget.MasterClient);


                Manager.Instance.NewPlayerDriver();
                // The return skips the cleanup loop below, so online the car's entry stays in
                // OptionstoChoose.
                return;
            }
            else
            {
           // Offline, the copy is local and ResourceStart is called directly; the car gets no Die,
           // only alive set to false below.
           driver = Instantiate(Owner.resourceDrivers[rindex].gameObject, spot, Quaternion.identity).GetComponent<ResourceDriver>();
            driver.Owner = Owner;
            driver.player = this;
            driver.TEAM = Team;
            driver.ResourceStart();
            driver.wayPoints = car.wayPoints;
          SelectedDriver = null;
          rindex++;
                 Drivers.Add(driver);
          driver.House = safeHouse;


                   Manager.Instance.NewPlayerDriver();
            }
               
            
            // Clears every slot holding the car, lowering optionsCount once per match.
            for (int i = 0; i < OptionstoChoose.Length; i++)
            {
                if (OptionstoChoose[i] == car)
                {
                    OptionstoChoose[i] = null;
                    optionsCount--;
                    car.alive = false;
                }
            }
        }

    }
    /// <summary>
    /// Same steps as the resource path, using defenseDrivers, dindex and DefenseStart.
    /// </summary>
    private void LifeAndDeathTtD()
    {
        if (SelectedDriver && SelectedDriver.GetComponent<TrafficDriver>())
        {
            TrafficDriver car = SelectedDriver.GetComponent<TrafficDriver>();
            Vector3 spot = SelectedDriver.transform.position;
            DefenseDriver driver;
            if (PhotonNetwork.IsConnected)
            {
                driver = PhotonNetwork.Instantiate(Owner.defenseDrivers[dindex].gameObject.name, spot, Quaternion.identity, 0).GetComponent<DefenseDriver>();

                driver.Owner = Owner;
                driver.player = this;
                driver.TEAM = Team;
                driver.photonView.RPC("DefenseStart", RpcTarget.All);
                driver.wayPoints = car.wayPoints;
                SelectedDriver = null;
                dindex++;
                Drivers.Add(driver);
                driver.House = safeHouse;
                car.photonView.RPC("Die", RpcTarget.MasterClient);


                Manager.Instance.NewPlayerDriver();
                return;
            }
            else
            {
            driver =  Instantiate(Owner.defenseDrivers[dindex].gameObject, spot, Quaternion.identity).GetComponent<DefenseDriver>();
            driver.Owner = Owner;
            driver.player = this;
            driver.TEAM = Team;
            driver.DefenseStart();
            driver.wayPoints = car.wayPoints;
            SelectedDriver = null;
           dindex++;
            Drivers.Add(driver);
            driver.House = safeHouse;

                Manager.Instance.NewPlayerDriver();
            }
             
            
            for (int i = 0; i < OptionstoChoose.Length; i++)
            {
                if (OptionstoChoose[i] == car)
                {
                    OptionstoChoose[i] = null;
                    optionsCount--;
                    car.alive = false;
                }
            }
        }

    }
    /// <summary>
    /// Same steps again with attackDrivers, aindex and AttackStart; online, NewPlayerDriver runs
    /// before the Die RPC.
    /// </summary>
    private void LifeAndDeathTtA()
    {
        if (SelectedDriver && SelectedDriver.GetComponent<TrafficDriver>())
        {
            TrafficDriver car = SelectedDriver.GetComponent<TrafficDriver>();
            Vector3 spot = SelectedDriver.transform.position;
            AttackDriver driver;
            if (PhotonNetwork.IsConnected)
            {
                driver  = PhotonNetwork.Instantiate(Owner.attackDrivers[aindex].gameObject.name, spot, Quaternion.identity , 0).GetComponent<AttackDriver>();

                driver.Owner = Owner;
                driver.player = this;
                driver.TEAM = Team;
                driver.photonView.RPC("AttackStart", RpcTarget.All);
                driver.wayPoints = car.wayPoints;
                SelectedDriver = null;
                aindex++;
                driver.House = safeHouse;
                                 Drivers.Add(driver);
                Manager.Instance.NewPlayerDriver();
                car.photonView.RPC("Die", RpcTarget.MasterClient);
                return;
            }
            else
            {
          driver =   Instantiate(Owner.attackDrivers[aindex].gameObject, spot, Quaternion.identity).GetComponent<AttackDriver>();
            driver.Owner = Owner;
            driver.player = this;
            driver.TEAM = Team;
            driver.AttackStart();
            driver.wayPoints = car.wayPoints;
            SelectedDriver = null;
            aindex++;
            Drivers.Add(driver);
            driver.House = safeHouse;

                Manager.Instance.NewPlayerDriver();
            }
                 
            
            for (int i = 0; i < OptionstoChoose.Length; i++)
            {
                if (OptionstoChoose[i] == car)
                {
                    OptionstoChoose[i] = null;
                    optionsCount--;
                    car.alive = false;
                }
            }
        }

    }
}
