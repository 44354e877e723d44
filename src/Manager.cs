/*
 * Runs one match: it sets up the active city, safe houses, traffic, cops and the AI, counts the
 * clock down and records the winner. Awake prepares city 0 and, on the master, sends a buffered
 * RPC so each client spawns its own player. Each Update then ticks the timers and, on the master
 * or in an offline session without a PhotonView, spawns traffic and measures turf. It also retries
 * LoadPlayerList until both sides have safe houses. activeCity is the shared index into Timer,
 * AllHouses, AllWayPoints and AISpots; StartWaypoints and StartClients hide the old city through
 * it before overwriting it, so StartAI has to run before them. OnPhotonSerializeView mirrors city
 * choices, safe-house indexes, cash, turf and the clock to the other clients.
 */
using Photon.Pun;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Manager : MonoBehaviourPunCallbacks, IPunObservable
{
    public static Manager Instance;
    public List<Text> Timer;
    public List<FacePlayer> Look;
    public BaseClient[] AllClients;
    public ResourceDriver[] resourceDrivers;
    public DefenseDriver[] defenseDrivers;
    public AttackDriver[] attackDrivers;
    public GoodCopDriver[] gcDrivers;
    public BadCopDriver[] bcDrivers;
    public TrafficDriver[] tDrivers;
    public GameObject PlayerObject, AiObject,HUD;
    public GasStation GasStation;
    public Camera LiveCam0, LiveCam1, LiveCam2, MapCam;
    public Notifications notifications;
    public AIScript ActiveAi;
    public Vector3[] spawnpoints;
    public Vector3[] AiSpawns;
    public Vector3[] TrafficSpawn;
    public Vector3[] Gasrots;
    public AudioSource[] Sounds;
    public List<GameObject> AllHouses;
    public List<GameObject> AllWayPoints;
    public List<GameObject> AISpots;
    /// <summary>
    /// p1 and p2 record that each side's safe house has been created; Loaded is set once both
    /// exist.
    /// </summary>
    public bool p1, p2, clientsStarted, Loaded, badCop, toggle;
    public PlayerScript[] Players;
    public BasePlayer Player1;
    public BasePlayer Player2;
    public int[] numofPlayers;
    public int Spot;
    public int TrafficCount;
    /// <summary>
    /// ss1 and ss2 index the safe houses inside AllClients; activeCity stays -1 until a city has
    /// been started.
    /// </summary>
    public int p1Cash,TotalDrivers, p2Cash, p1city, p2city, ss1, ss2, TrafficLimit = 15, activeCity = -1, Winner;
    /// <summary>
    /// timer is the match clock in seconds; gotimer counts down only while a win condition holds or
    /// after time has run out.
    /// </summary>
    public float timer = 600, trafficspawnTimer, BlueTurf, RedTurf, gotimer = 20;





    /// <summary>
    /// Writer and reader must keep the same order and types: six ints, then three floats. A change
    /// on one side has to be mirrored on the other, or every later value is read into the wrong
    /// field.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {

        if (stream.IsWriting)
        {
            stream.SendNext(p1city);
            stream.SendNext(p2city);
            stream.SendNext(ss1);
            stream.SendNext(ss2);
            stream.SendNext(p1Cash);
            stream.SendNext(p2Cash);
            stream.SendNext(BlueTurf);
            stream.SendNext(RedTurf);
            stream.SendNext(timer);

        }
        else if (stream.IsReading) { 
        
            p1city = (int)stream.ReceiveNext();
            p2city = (int)stream.ReceiveNext();
            ss1 = (int)stream.ReceiveNext();
            ss2 = (int)stream.ReceiveNext();
            p1Cash = (int)stream.ReceiveNext();
            p2Cash = (int)stream.ReceiveNext();
            BlueTurf = (float)stream.ReceiveNext();
            RedTurf = (float)stream.ReceiveNext();
            timer = (float)stream.ReceiveNext();

        }



    }



    void Awake()
    {
        if (Sounds[0]) {
            Sounds[0].Play();
        }
        timer = 600f;

        // The int overload of Random.Range excludes its upper bound, so each safe-house index lies
        // between 12 and 27.
        ss1 = UnityEngine.Random.Range(12, 28);
        ss2 = UnityEngine.Random.Range(12, 28);

        notifications = this.GetComponent<Notifications>();

        // The two sides must not share a safe house, so on a tie ss1 moves by one; for example,
        // both rolling 15 leaves ss1 at 16.
        if(ss1 == ss2){
            if(ss1 == 12){
                ss1++;
            }else if(ss1 == 28){
                ss1--;
            }else {
                ss1++;
            }
        }


        LiveCam0 = GetComponent<Camera>();

        Instance = this;

        // Players holds two entries, one for each team.
        Players = new PlayerScript[2];
        numofPlayers = new int[8];


        // Only the master sets the send rates and sends CreatePlayer. AllBuffered makes Photon
        // replay that RPC to clients that join later, so each of them also spawns its own player.
        if (PhotonNetwork.IsMasterClient)
        {

            PhotonNetwork.SendRate = 30;
            PhotonNetwork.SerializationRate = 30;
            photonView.RPC("CreatePlayer", RpcTarget.AllBuffered);

            

        }
        // StartClients sets activeCity to 0 before StartWaypoints(0) runs, so the same waypoint
        // group is hidden and then shown again.
        StartClients(0);
        StartWaypoints(0);
        SpawnGasStation();

        // With a PhotonView present, the order timers of every client are restarted once the city
        // is set up.
        if (photonView)
        {
            StartClientsAgain();
            Debug.Log("here");
        }
        else {
            Debug.Log("not here");
        }


        





    }

    /// <summary>
    /// Sound 4 acts as a switch: calls with v = 4 alternate between slot 4 and slot 6. The first
    /// call plays 4, the next plays 6, the third plays 4 again. Any other v plays that slot once,
    /// if it holds a source.
    /// </summary>
    public void PlaySounds(int v) {
        if (!toggle && v == 4)
        {
            toggle = !toggle;
        }
        else if (toggle && v == 4)
        {
            toggle = !toggle;
            v = 6;
        }

        if (Sounds[v]) {
            Sounds[v].PlayOneShot(Sounds[v].clip);
        }
    }


    /// <summary>
    /// Runs on every client. The master takes slot 0 (team 1) and any other client takes slot 1
    /// (team 2). PhotonNetwork.Instantiate makes the spawned player owned by the client that ran
    /// it. The prefab is looked up by PlayerObject's name, so it has to be loadable from a
    /// Resources folder under that name.
    /// </summary>
    [PunRPC]
    void CreatePlayer() {
        int slot = 0;
        Debug.Log("Creating Player");
        if (PhotonNetwork.IsMasterClient)
        {
            slot = 0;
        }
        else
        { 
            slot =1;
        }

        GameObject player = PhotonNetwork.Instantiate(this.PlayerObject.name, spawnpoints[slot], Quaternion.identity, 0);


        player.name = "Player" + slot;
        player.GetComponent<PlayerScript>().Team = slot + 1;

       





    }

    /// <summary>
    /// Called every frame from Update; it does nothing once Loaded is set. It gives each side a
    /// SafeHouse component added to the client at index ss1 or ss2, copying Owner and Items from
    /// the SafeHouse on this object. The p1 and p2 flags stop a safe house from being added twice,
    /// and the method keeps retrying until both sides have spawned.
    /// </summary>
    [PunRPC]
    void LoadPlayerList() {
        if (!Loaded)
        {

            if (photonView)
            {

                // With a PhotonView, players are matched to sides by Team, and only the locally
                // owned player's camera is handed to the facing canvases.
                for (int h = 0; h < FindObjectsOfType<PlayerScript>().Length; h++)
                {
                    Players[h] = FindObjectsOfType<PlayerScript>()[h];

                    if (Players[h].Team == 1)
                    {
                        Player1 = Players[h];
                        if (!p1)
                        {

                            SafeHouse house = AllClients[ss1].gameObject.AddComponent<SafeHouse>();
                            // we also want to turn the safehouse fields into the players own stuff
                            house.Owner = this.GetComponent<SafeHouse>().Owner;
                            house.Items = this.GetComponent<SafeHouse>().Items;
                            house.Team = Player1.Team;
                            house.pOwner = Player1;
                            Player1.safeHouse = house;
                            p1 = true;


                        }



                    }

                    else if (Players[h].Team == 2)
                    {
                        Player2 = Players[h];
                        if (!p2)
                        {

                            SafeHouse house = AllClients[ss2].gameObject.AddComponent<SafeHouse>();
                            // we also want to turn the safehouse fields into the players own stuff
                            house.Owner = this.GetComponent<SafeHouse>().Owner;
                            house.Items = this.GetComponent<SafeHouse>().Items;
                            house.Team = Player2.Team;
                            house.pOwner = Player2;
                            Player2.safeHouse = house;
                            p2 = true;


                        }


                    }

                    if (Players[h].photonView.IsMine)
                    {
                        foreach (FacePlayer LookFace in Look)
                        {
                            LookFace.GetComponent<Canvas>().worldCamera = Players[h].mycam.GetComponent<Camera>();
                            LookFace.FaceMe = Players[h];

                        }


                    }

                }






            }
            else
            {


                // Without a PhotonView, each player found becomes the canvases' target in turn, so
                // the last one found is kept; the first one found becomes Player1.
                for (int i = 0; i < FindObjectsOfType<PlayerScript>().Length; i++)
                {
                    Players[i] = FindObjectsOfType<PlayerScript>()[i];
                    foreach (FacePlayer LookFace in Look)
                    {
                        LookFace.GetComponent<Canvas>().worldCamera = Players[i].mycam.GetComponent<Camera>();
                        LookFace.FaceMe = Players[i];

                    }
                }

                if (!p1)
                {
                    Player1 = Players[0];


                    SafeHouse house = AllClients[ss1].gameObject.AddComponent<SafeHouse>();
                    // we also want to turn the safehouse fields into the players own stuff
                    house.Owner = this.GetComponent<SafeHouse>().Owner;
                    house.Items = this.GetComponent<SafeHouse>().Items;
                    house.Team = Player1.Team;
                    house.pOwner = Player1;

                    Player1.safeHouse = house;
                    p1 = true;
                }


                if (!p2)
                {

                    // Offline, the second side is the AI created by StartAI and found by its clone
                    // name. Until that object exists, p2 stays false and the next frame tries
                    // again.
                    if (GameObject.Find("AI(Clone)"))
                    {
                        Player2 = GameObject.Find("AI(Clone)").GetComponent<AIScript>();
                        Player2.GetComponentInChildren<FacePlayer>().FaceMe = Player1;


                        SafeHouse house = AllClients[ss2].gameObject.AddComponent<SafeHouse>();
                        // we also want to turn the safehouse fields into the players own stuff
                        house.Owner = this.GetComponent<SafeHouse>().Owner;
                        house.Items = this.GetComponent<SafeHouse>().Items;
                        house.Team = Player2.Team;
                        house.pOwner = Player2;
                        Player2.safeHouse = house;
                        p2 = true;

                    }


                }
            }
        }

        if (p1 && p2) {
            Loaded = true;
        }

        



    }

    /// <summary>
    /// Stores team 1's city pick; PlayerCityChoice acts on it only together with team 2's pick.
    /// </summary>
    [PunRPC]
    public void SetP1City(int v) {
        p1city = v;

    }

    [PunRPC]
    public void SetP2City(int v)
    {
        p2city = v;

    }

    /// <summary>
    /// Acts only when both picks match: 2 and 2 starts the clients and waypoints of city 2, while 1
    /// and 2 changes nothing.
    /// </summary>
    void PlayerCityChoice() {
        if (p1city == p2city)
        {
            StartClients(p1city);
            StartWaypoints(p2city);
        }
    
    
    }


    /// <summary>
    /// Outlines the given team's safe house in green; team numbers other than 1 and 2 are ignored.
    /// </summary>
    void ShowMyHouse(int team) {
        if (team == 1)
        {
            AllClients[ss1].HighLighted(Color.green);
        }
        if (team == 2) {
            AllClients[ss2].HighLighted(Color.green);
        }
    
    }

    public void SpawnGasStation() {
        GasStation.GasStart();
    }


    /// <summary>
    /// Replaces the current AI with a new one at AiSpawns[v]. ManagerCash and ManagerScore carry
    /// over, so a restart keeps the AI's progress. The AI spot group of activeCity is hidden before
    /// group v is shown, so activeCity must still name the old city when this runs.
    /// </summary>
    public void StartAI(int v) {
        int cash = 0;
        int score = 0;
        if (ActiveAi)
        {
            cash = ActiveAi.ManagerCash;
            score = ActiveAi.ManagerScore;
            GameObject.Destroy(ActiveAi.gameObject);
            ActiveAi = null;
        }

        // This is a local Instantiate, not a networked one, so the AI exists only on the client
        // that runs it.
        AIScript ai = Instantiate(AiObject, AiSpawns[v], Quaternion.identity).GetComponent<AIScript>();
        ai.Owner = this;
        ai.ManagerCash = cash;
        ai.ManagerScore = score;

        if (activeCity > -1)
        {
            AISpots[activeCity].gameObject.SetActive(false);
        }

        AISpots[v].gameObject.SetActive(true);
        ai.AiPoints = AISpots[v];
        ActiveAi = ai;

    }

    /// <summary>
    /// Each traffic spawn point is drawn from the first four waypoints of group v, because
    /// Random.Range(0, 4) yields 0 to 3. The group therefore needs at least four children, and two
    /// spawn points can land on the same waypoint.
    /// </summary>
    void StartWaypoints(int v) {
        if (activeCity > -1)
        {
            AllWayPoints[activeCity].SetActive(false);
        }

        TrafficSpawn = new Vector3[4];
        AllWayPoints[v].SetActive(true);

        for (int i = 0; i < AllWayPoints[v].transform.childCount; i++)
        {
            // Each waypoint gets its Owner before WayPointStart runs.
            AllWayPoints[v].transform.GetChild(i).GetComponent<WayPointScript>().Owner = this;
            AllWayPoints[v].transform.GetChild(i).GetComponent<WayPointScript>().WayPointStart();
        }

        TrafficSpawn[0] = AllWayPoints[v].transform.GetChild(UnityEngine.Random.Range(0, 4)).transform.position;
        TrafficSpawn[1] = AllWayPoints[v].transform.GetChild(UnityEngine.Random.Range(0, 4)).transform.position;
        TrafficSpawn[2] = AllWayPoints[v].transform.GetChild(UnityEngine.Random.Range(0, 4)).transform.position;
        TrafficSpawn[3] = AllWayPoints[v].transform.GetChild(UnityEngine.Random.Range(0, 4)).transform.position;
        activeCity = v;

    }

    /// <summary>
    /// Picks one of the first four traffic prefabs and one of the four spawn points at random, so
    /// tDrivers needs at least four entries. When networked, the client that runs this creates the
    /// driver (the master, through Update's RPC) and starts it on all clients by RPC. Offline, it
    /// creates a local copy and starts it directly.
    /// </summary>
    [PunRPC]
    void SpawnTraffic() {
        if (photonView)
        {
            int kind = UnityEngine.Random.Range(0, 4);
            TrafficDriver driver = PhotonNetwork.Instantiate(this.tDrivers[kind].name, TrafficSpawn[UnityEngine.Random.Range(0, 4)], Quaternion.identity, 0).GetComponent<TrafficDriver>();
            driver.Owner = this;
            driver.photonView.RPC("TrafficStart", RpcTarget.All);

        }
        else {
            int kind = UnityEngine.Random.Range(0, 4);
            TrafficDriver driver = Instantiate(this.tDrivers[kind], TrafficSpawn[UnityEngine.Random.Range(0, 4)], Quaternion.identity);
            driver.Owner = this;
            driver.TrafficStart();

        }
        
       

    }


    /// <summary>
    /// Follows SpawnTraffic's pattern, but InstantiateSceneObject creates a room-owned object
    /// rather than a player-owned one, which PUN allows only on the master client.
    /// </summary>
    [PunRPC]
    void SpawnBadCop() {

        if (photonView)
        {
            BadCopDriver cop = PhotonNetwork.InstantiateSceneObject(this.bcDrivers[0].name, TrafficSpawn[UnityEngine.Random.Range(0, 4)], Quaternion.identity, 0).GetComponent<BadCopDriver>();
            cop.Owner = this;
            cop.photonView.RPC("BadCopStart", RpcTarget.All);
        }
        else {

            BadCopDriver cop = Instantiate(this.bcDrivers[0], TrafficSpawn[UnityEngine.Random.Range(0, 4)], Quaternion.identity);
            cop.Owner = this;
            cop.BadCopStart();

        }




    }
    
    /// <summary>
    /// Same pattern as SpawnBadCop, using the first prefab in gcDrivers.
    /// </summary>
    [PunRPC]
    public void SpawnGoodCop()
    {
        if (photonView)
        {
            
            GoodCopDriver cop = PhotonNetwork.InstantiateSceneObject(this.gcDrivers[0].name, TrafficSpawn[UnityEngine.Random.Range(0, 4)], Quaternion.identity, 0).GetComponent<GoodCopDriver>();
            cop.Owner = this;
            cop.photonView.RPC("GoodCopStart", RpcTarget.All);
        }
        else
        {


            GoodCopDriver cop = Instantiate(this.gcDrivers[0], TrafficSpawn[UnityEngine.Random.Range(0, 4)], Quaternion.identity);
            cop.Owner = this;
            cop.GoodCopStart();

        }


    }

    /// <summary>
    /// Spawns the first traffic prefab at the given spot. This method chooses networked or local
    /// spawning by PhotonNetwork.IsConnected rather than by the PhotonView.
    /// </summary>
    [PunRPC]
    public void NewDriver(Vector3 spot) {

        if (PhotonNetwork.IsConnected) {
            TrafficDriver driver = PhotonNetwork.Instantiate(this.tDrivers[0].gameObject.name, spot, Quaternion.identity, 0).GetComponent<TrafficDriver>();
            driver.photonView.RPC("TrafficStart", RpcTarget.All);
        }
        else {
            TrafficDriver driver = Instantiate(this.tDrivers[0].gameObject, spot, Quaternion.identity).GetComponent<TrafficDriver>();
            driver.TrafficStart();

        }
    
    
    }



    /// <summary>
    /// Opens the win/loss panel for each side that exists; Update is what sets Winner.
    /// </summary>
    [PunRPC]
    void GameOver() {
        if (Player1) {
            Player1.hud.WinLossPanel.SetActive(true);

        }
        if (Player2)
        {
            Player2.hud.WinLossPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the tutorial on the HUD of the first entry in Players.
    /// </summary>
    public void TutButton() {

        Players[0].hud.ActivateTutPanel();
        
    
    }

    /// <summary>
    /// Moves the match to city v. Clearing Loaded, p1 and p2 makes the next Update's LoadPlayerList
    /// build new safe houses. StartAI goes first because it still needs the old activeCity; then
    /// waypoints, clients and every order timer are restarted.
    /// </summary>
    [PunRPC]
    public void QuicStart(int v) {
        if (Timer[activeCity].gameObject.activeInHierarchy) {
            Timer[activeCity].gameObject.SetActive(false);
        }


        Loaded = p1 = p2 = false;
        if (AiObject) {
            StartAI(v);
        }
        Timer[v].gameObject.SetActive(true);
        StartWaypoints(v);
        StartClients(v);
        StartClientsAgain();

    }


    /// <summary>
    /// For every client, restarts the timer of each of its order slots with 0, looping up to that
    /// client's spots count.
    /// </summary>
    public void StartClientsAgain() {
        for (int i = 0; i < AllClients.Length; i++) {
            for (int j = 0; j < AllClients[i].spots; j++)
            {
                AllClients[i].TimerStart(j, 0);
            }
        }
    
    }


    /// <summary>
    /// When a city is already active, its timer is hidden and its clients get their default outline
    /// back and are disabled. The map camera is then centred over city v at its own height.
    /// AllClients is rebuilt with one entry per child, filled only for children carrying OneClient
    /// or MultiClient. Each of these is started by RPC on all clients when it has a PhotonView, and
    /// locally otherwise.
    /// </summary>
    public void StartClients(int v) {
        // the first is to use the old city
        GameObject city;
        if (activeCity > -1) {
            Timer[activeCity].gameObject.SetActive(false);
            for (int i = 0; i < AllClients.Length; i++)
            {
                AllClients[i].outline.color = AllClients[i].defaultColor;
                AllClients[i].enabled = false;
            }
        }
        city = AllHouses[v];
        Timer[v].gameObject.SetActive(true);
        MapCam.transform.position = new Vector3(city.transform.position.x,MapCam.transform.position.y,city.transform.position.z);
        AllClients = new BaseClient[city.transform.childCount];
        for (int i = 0; i < city.transform.childCount; i++) {
            // This is for the Is Single Client Script
            if (city.transform.GetChild(i).GetComponent<OneClient>()) {
                OneClient client = city.transform.GetChild(i).GetComponent<OneClient>();
                client.enabled = true;
                client.Owner = this;
                if (client.photonView)
                {
                    client.photonView.RPC("OneClientStart", RpcTarget.All);

                }
                else {
                    client.OneClientStart();
                }
                
                AllClients[i] = client;
            }

            // This is for the parent of the Traffic Stop test
            if (city.transform.GetChild(i).GetComponent<MultiClient>()) {
                MultiClient client = city.transform.GetChild(i).GetComponent<MultiClient>();
                client.enabled = true;
                client.Owner = this;
                if (client.photonView)
                {
                    client.photonView.RPC("MultiClientStart", RpcTarget.All);

                }
                else
                {
                    client.MultiClientStart();
                }

                AllClients[i] = client;
            }
        
        }
        activeCity = v;
        clientsStarted = true;




    }



    /// <summary>
    /// Counts clients by their default colour and turns the counts into shares of all clients; for
    /// example, 7 blue out of 20 gives BlueTurf 0.35. It also stores 1 for blue and 2 for red in
    /// ColorNUM, which MultiClient sends to other clients.
    /// </summary>
    void TerritoryCheck() {
        int Blue = 0;
        int Red = 0;
        for (int i = 0; i < AllClients.Length; i++) {
            if (AllClients[i].defaultColor == Color.blue) {
                AllClients[i].ColorNUM = 1;
                Blue++;
            }
            else if (AllClients[i].defaultColor == Color.red) {
                AllClients[i].ColorNUM = 2;
                Red++;
            }
        }


        BlueTurf = (float)Blue / AllClients.Length;
        RedTurf = (float)Red / AllClients.Length;
    }
    

    /// <summary>
    /// Replaces the match clock with v seconds, the unit Update subtracts Time.deltaTime from.
    /// </summary>
    public void SetGameTimer(float v)
    {
        timer = v;
    }


    /// <summary>
    /// Counts drivers; Update lowers the traffic limit when this count reaches exactly 14.
    /// </summary>
    [PunRPC]
    public void NewPlayerDriver() { 
        TotalDrivers++;
    
    


    }




    
    void Update()
    {
        // Every client counts the clock down locally; on receiving clients the master's stream
        // then overwrites it.
        timer -= Time.deltaTime;

        
        
        Timer[activeCity].text = Mathf.Round(timer).ToString();
        GasStation.GasUpdate();



        

        
        // Spawning and turf run only on the master, or offline with no PhotonView. Elsewhere
        // trafficspawnTimer stays at its start value of 0, never drops below zero, and the spawn
        // block below never runs.
        if (PhotonNetwork.IsMasterClient)
        {


            trafficspawnTimer -= Time.deltaTime;
            TerritoryCheck();


        }
        else if(!photonView)
        {


            trafficspawnTimer -= Time.deltaTime;
            TerritoryCheck();

        }


        // Every half second the limit is set to 15 while fewer than 14 drivers exist, to 5 at
        // exactly 14, and left as it is above that. For example, with TotalDrivers at 14 and
        // TrafficCount at 15, neither branch below runs and nothing spawns.
        if (trafficspawnTimer < 0)
        {
            trafficspawnTimer = .5f;
            if (TotalDrivers < 14)
            {
                TrafficLimit = 15;

            }
            else if (TotalDrivers == 14)
            {
                TrafficLimit = 5;
            }



            if (TrafficCount < TrafficLimit)
            {


                if (photonView)
                {

                    // The RPC goes to the master, which creates the driver and counts nothing
                    // itself; this client counts it below.
                    photonView.RPC("SpawnTraffic", RpcTarget.MasterClient);

                }
                else
                {
                    SpawnTraffic();
                }



                TrafficCount++;




            }
            else if (TrafficCount == TrafficLimit)
            {
                // When traffic reaches the limit exactly, one bad cop is spawned, and badCop then
                // stays set.
                if (badCop == false)
                {
                    if (photonView)
                    {

                        photonView.RPC("SpawnBadCop", RpcTarget.MasterClient);
                    }
                    else
                    {
                        SpawnBadCop();

                    }

                    badCop = true;

                }


            }
            



        }

        



         // Retries player setup each frame until both safe houses exist.
         LoadPlayerList();


        // end game counters
        
        if (p1Cash >= 100000 || BlueTurf >= .69) {
            // Reaching 100000 cash or 69% turf starts the gotimer countdown. Team 1 is checked
            // first, so it wins when both sides pass a threshold in the same frame.
            gotimer -= Time.deltaTime;
            Winner = 1;
                    
        }
        else if (p2Cash >= 100000 || RedTurf >= .69) {
            gotimer -= Time.deltaTime;
            Winner = 2;
            

        }else if(timer < 0){
            // When the clock runs out, the side with more turf wins; equal turf leaves Winner
            // unchanged.
            gotimer -= Time.deltaTime;
            if (BlueTurf > RedTurf) {
                Winner = 1;            
            }else if(RedTurf > BlueTurf){
                Winner = 2;

            }
        }
        
    }
}
