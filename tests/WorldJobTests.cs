// Scene 3 "TutorialGame" as the player meets it (J11-J28): the world played through the host's commands and frames;
// then the rules those jobs rest on. Positions (and one runner's toughness) are set only to shorten the waits.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldJobTests
{
    static Manager M => Manager.Instance;
    static PlayerScript P => Object.FindObjectOfType<PlayerScript>();
    /// <summary>
    /// Within this class, Screen is the host's screen text, not UnityEngine.Screen.
    /// </summary>
    static string Screen => Host.Show();
    static void Run(params string[] lines) { foreach (var l in lines) Host.Run(l); }
    /// <summary>
    /// Reads the outline colour property of the object's material.
    /// </summary>
    static Color Outline(Component c) => (Color)c.GetComponent<MeshRenderer>().material.Properties["_OutlineColor"];

    /// <summary>
    /// The wait lets the scene's first spawns happen; J13 relies on 0.9 seconds giving two traffic
    /// cars.
    /// </summary>
    static void Start(int seed = 1, float wait = 0.1f)
    {
        Play.Scene("TutorialGame", seed);
        Host.Wait(wait);
    }

    /// <summary>Traffic car n, renamed so `point` finds it alone.</summary>
    static TrafficDriver Car(int n)
    {
        var car = Object.FindObjectsOfType<TrafficDriver>()[n];
        car.name = "Car" + n;
        return car;
    }

    /// <summary>Clicks traffic car n through the camera and turns it with R, F or V into the player's driver.</summary>
    static T Convert<T>(int n, string key) where T : BaseDriver
    {
        // The click selects the car and the key converts it; SelectedDriver then holds the new
        // driver's object.
        Run("point " + Car(n).name, "mouse 0", "key " + key);
        return P.SelectedDriver.GetComponent<T>();
    }

    /// <summary>A driver from the Manager's prefab, started as the HUD's conversion starts it.</summary>
    static T Spawn<T>(T prefab, Vector3 at, int team) where T : BaseDriver
    {
        var d = Object.Instantiate(prefab, at, Quaternion.identity);
        d.Owner = M;
        d.player = P;
        d.TEAM = team;
        // The start call follows the runtime type; types other than these three get none.
        switch (d)
        {
            case ResourceDriver r: r.ResourceStart(); break;
            case AttackDriver a: a.AttackStart(); break;
            case DefenseDriver f: f.DefenseStart(); break;
        }
        return d;
    }

    static void Click(Component c) => Run("point " + c.name, "mouse 0");

    [Fact]
    public void J11_MatchStartsCityZeroWithBothSafeHousesPlayerHudAndTutorial()
    {
        Start();
        // Both safe houses are drawn from clients 12 to 27 and differ.
        Assert.InRange(M.ss1, 12, 27);
        Assert.InRange(M.ss2, 12, 27);
        Assert.NotEqual(M.ss1, M.ss2);
        // City 0's houses supply the clients; its waypoints are on and city 1's are off.
        Assert.Equal(M.AllHouses[0].GetComponentsInChildren<BaseClient>(), M.AllClients);
        Assert.All(M.AllClients, c => Assert.True(c.alive));
        Assert.True(M.AllWayPoints[0].activeSelf);
        Assert.False(M.AllWayPoints[1].activeSelf);
        Assert.Same(M.AllClients[M.ss1].GetComponent<SafeHouse>(), P.safeHouse);
        Assert.Equal(1, P.safeHouse.Team);
        // The player's safe house is client ss1 on team 1 with a green outline; the AI started
        // below gets ss2 with magenta.
        Assert.Equal(Color.green, Outline(P.safeHouse));
        Assert.Contains("Cash: 0", Screen);
        Assert.NotNull(Host.Find("TutPanel"));
        Assert.Contains("TutorialNextText: BEGIN", Screen);

        Run("press Manager.StartAI 0", "wait 0.1");
        var ai = Host.Find("AI").GetComponent<AIScript>();
        Assert.Same(ai, M.Player2);
        Assert.Same(M.AllClients[M.ss2].GetComponent<SafeHouse>(), ai.safeHouse);
        Assert.Equal(Color.magenta, Outline(ai.safeHouse));
    }

    [Fact]
    public void J12_ClockRunsDownAndACashWinFillsTheResultPanel()
    {
        Start(1, 1);
        // One second in, the 600-second clock shows 599.
        Assert.Contains("Timer0: 599", Screen);
        // Enough cash ends the match within a second: the result panel names the player, and the
        // go timer already reads 19.
        P.ManagerCash = 100000;
        Host.Wait(1);
        string s = Screen;
        Assert.Contains("WinnerName: Baker: Savage", s);
        Assert.Contains("WinnerCash: Cash: 100000", s);
        Assert.Contains("WinnerSales: Total Sales: 0", s);
        Assert.Contains("WinnerTurf: Aquired Turf: 0", s);
        Assert.Contains("GoTimer: 19", s);
        Assert.Null(Host.Find("ExitButton"));
        // Once the go timer runs out, the exit button appears.
        M.gotimer = 0.05f;
        Host.Frames(3);
        Assert.NotNull(Host.Find("ExitButton"));
    }

    [Fact]
    public void J13_TrafficRoamsUpToTheLimitThenOneBadCopAndCarsDieOfTimeOrGas()
    {
        Start(1, 0.9f);
        var cars = Object.FindObjectsOfType<TrafficDriver>();
        // After 0.9 seconds two cars roam, each headed for its waypoint in city 0.
        Assert.Equal(2, cars.Length);
        Assert.Equal(2, M.TrafficCount);
        Assert.All(cars, c => Assert.Equal(c.wayPoints.transform.position, c.agent.destination));
        Assert.All(cars, c => Assert.Same(M.AllWayPoints[0].transform, c.wayPoints.transform.parent));

        // At the limit the next spawn is one bad cop instead of traffic, so the car count stays 2.
        M.TrafficCount = M.TrafficLimit;
        Host.Wait(1.1f);
        Assert.Single(Object.FindObjectsOfType<BadCopDriver>());
        Assert.Equal(2, Object.FindObjectsOfType<TrafficDriver>().Length);

        // The cop text shows 14, in red, for 14.4 gas.
        cars[0].CurrentGas = 14.4f;
        Host.Frames(1);
        Assert.Contains("CopText: 14", Screen);
        Assert.Equal(Color.red, cars[0].CopText.color);
        // A spent lifetime and a gas level of 1 each destroy a car within 1.1 seconds, leaving a
        // death effect.
        cars[0].Lifetime = 0.01f;
        cars[1].CurrentGas = 1;
        Host.Wait(1.1f);
        Assert.False(cars[0]);
        Assert.False(cars[1]);
        Assert.Contains(Object.FindObjectsOfType<EffectController>(), e => e.name == "DeathEffect(Clone)");
    }

    [Fact]
    public void J17_ClientsOrderWithMarkersLoseThemOnPatienceAndTakeTheSuppliersColour()
    {
        Start(3);
        Run("press Manager.StartClientsAgain", "wait 3.1");
        // Each ready order spot as a pair of client and spot index; each should have one marker at
        // that spot's child transform.
        var spots = M.AllClients.SelectMany(c => Enumerable.Range(0, c.spots).Where(i => c.Ready[i]).Select(i => (c, i))).ToList();
        Assert.NotEmpty(spots);
        var markers = Object.FindObjectsOfType<ClientTrigger>();
        Assert.Equal(spots.Count, markers.Length);
        Assert.All(markers, t => Assert.Equal(t.Owner.transform.GetChild(t.ClientID).position, t.transform.position));
        Assert.All(markers, t => Assert.NotNull(t.GetComponent<ChangeItem>()));
        var (client, spot) = spots[0];
        Assert.InRange(client.quantity[spot], 15, 34);
        Assert.Equal(100 * client.quantity[spot], client.Cash[spot]);
        Assert.NotEqual(Color.white, client.GetComponent<MeshRenderer>().material.color);

        // Running out of patience clears the order to -1 and removes its marker within two frames.
        client.patiencetimer[spot] = 0.01f;
        Host.Frames(2);
        Assert.False(client.Ready[spot]);
        Assert.Equal(-1, client.itemRequested[spot]);
        Assert.Equal(markers.Length - 1, Object.FindObjectsOfType<ClientTrigger>().Length);

        var other = M.AllClients[20];
        // Spots supplied by teams 1, 1 and 2 turn client 20 blue; one such client out of 28 gives
        // BlueTurf 1/28.
        other.lastSupplier[0] = other.lastSupplier[1] = 1;
        other.lastSupplier[2] = 2;
        Host.Frames(2);
        Assert.Equal(Color.blue, other.defaultColor);
        Assert.Equal(1f / 28, M.BlueTurf);
        Assert.Contains("TerritoryCount: 1", Screen);
    }

    [Fact]
    public void J18_AcceptedOrderSendsTheDriverWithThatItemWhichSellsAtTheMarker()
    {
        Start(1, 0.1f);
        var driver = Convert<ResourceDriver>(0, "R");
        Assert.Equal("CHOCOLATECHIP", driver.itemCarrying[0].name);
        // The nearest client at index 12 or above that is neither safe house, measured from its
        // first spot.
        var client = M.AllClients.Where((c, i) => i >= 12 && i != M.ss1 && i != M.ss2)
            .OrderBy(c => Vector3.Distance(c.transform.GetChild(0).position, driver.transform.position)).First();
        client.NewOrder(0);
        // Item 0 is forced so the order matches the chocolate chip that the converted car carries.
        client.itemRequested[0] = 0;
        client.ItemNAME[0] = "CHOCOLATECHIP";
        int pay = client.Cash[0], wanted = client.quantity[0];
        Click(client);
        string s = Screen;
        Assert.Contains($"ClientQuantity: {wanted}/{wanted}", s);
        Assert.Contains("ClientHouseType: Resident", s);

        // Accept sends the driver to the client's first spot; up to 600 frames are allowed for the
        // drive.
        Run("click AcceptOrder");
        Assert.Equal(client.transform.GetChild(0).position, driver.agent.destination);
        for (int i = 0; i < 600 && driver.Deliveries == 0; i++) Host.Frames(1);
        Assert.Equal(1, driver.Deliveries);
        Assert.Equal(pay, driver.Cash);
        // The driver starts with 40 units and sells the whole order, so an order of 20 leaves it
        // 20.
        Assert.Equal(40 - wanted, driver.itemQuantity[0]);
        Assert.Equal(1, client.lastSupplier[0]);
        Assert.True(driver.Arrived);
        Host.Frames(2);
        Assert.DoesNotContain(Object.FindObjectsOfType<ClientTrigger>(), t => t.Owner == client);
        Assert.Contains($"DriverCash: Cash {pay}", Screen);
        // Five seconds after the sale the driver is released and heads back to its waypoint.
        Host.Wait(5);
        Assert.False(driver.Arrived);
        Assert.Equal(driver.wayPoints.transform.position, driver.agent.destination);
        Assert.Contains(Object.FindObjectsOfType<EffectController>(), e => e.name == "SaleEffect(Clone)");

        // NextSpot moves the client panel to spot 1 of client 5.
        Click(M.AllClients[5]);
        Run("click NextSpot");
        Assert.Contains("ClientSpot: 1", Screen);
    }

    [Fact]
    public void J19_AttackerChasesAnEnemyRunnerDrainsItsBarRobsItAndTheLogListsEachEvent()
    {
        Start(1, 0.6f);
        var runner = Convert<ResourceDriver>(1, "R");
        var attacker = Convert<AttackDriver>(0, "F");
        // Team 2 makes the runner an enemy that the attacker may target.
        runner.TEAM = 2;
        runner.Toughness = 1;
        runner.Cash = 500;
        runner.transform.position = attacker.transform.position + new Vector3(6, 0, 0);
        Run("key B", "point " + runner.name, "mouse 0");
        Assert.Same(runner, attacker.Target);
        Assert.Contains("NotificationText: Crusher has targeted Cookie!!!", Screen);
        // Wait for contact. The frame after it shows the attack bar and a slowed runner, and the
        // next frame holds it at half speed.
        for (int i = 0; i < 60 && !runner.beingAttacked; i++) Host.Frames(1);
        Host.Frames(1);
        Assert.True(runner.baBar.gameObject.activeSelf);
        Assert.True(runner.agent.speed < runner.spd);
        Host.Frames(1);
        Assert.Equal(runner.spd / 2, runner.agent.speed);
        Assert.Contains("NotificationText: Crusher is attacking Cookie!!!", Screen);
        // Within 1.2 seconds the bar runs out: the runner is destroyed, and its 500 cash and 40
        // chocolate chips pass to the attacker.
        Host.Wait(1.2f);
        Assert.False(runner);
        Assert.Equal(500, attacker.Cash);
        Assert.Equal("CHOCOLATECHIP", attacker.itemCarrying[0].name);
        Assert.Equal(40, attacker.itemQuantity[0]);
        Assert.Contains("NotificationText: Cookie has had thier cookies stolen!!!", Screen);
        Run("click CombatLogButton");
        var log = Object.FindObjectsOfType<Text>().Where(t => t.name == "LogText").Select(t => t.text).ToList();
        // The combat log lists the three events once each, in the order they happened.
        Assert.Equal(new[] { "Crusher has targeted Cookie!!!", "Crusher is attacking Cookie!!!", "Cookie has had thier cookies stolen!!!" }, log);
    }

    [Fact]
    public void J20_BadCopInspectsAndRaidsTheSafeHousePursuesAndBackUpSendsAGoodCop()
    {
        Start(1, 0.1f);
        Run("press Manager.SpawnBadCop");
        var cop = Object.FindObjectOfType<BadCopDriver>();
        Click(cop);
        Assert.Same(cop.gameObject, P.SelectedDriver);
        Assert.NotNull(Host.Find("CopsPanel"));
        // A fresh cop's interaction timer starts near 15.
        Assert.InRange(cop.interactionTimer, 14.9f, 15);
        var house = P.safeHouse;
        var shop = M.AllClients.Where((c, i) => i >= 12 && i != M.ss1 && i != M.ss2).First();
        cop.transform.position = shop.transform.GetChild(0).position;
        // Inspecting an ordinary shop sets no suspect, while the player's safe house below becomes
        // one.
        Run("click InspectButton", "point " + shop.name, "mouse 0", "wait 0.1");
        Assert.Null(cop.SuspectedClient);
        cop.transform.position = house.transform.GetChild(0).position + new Vector3(6, 0, 0);
        Run("click InspectButton", "point " + house.name, "mouse 0");
        Assert.Same(house.GetComponent<BaseClient>(), cop.SuspectedClient);
        Assert.Equal(3f, cop.coptimer);
        // After arrival plus one second, coptimer, set to 3 for the suspect, is between 1.5 and
        // 2.4, and the bar shows it over 3: 2 seconds left shows as 0.667.
        for (int i = 0; i < 90 && !cop.SpotReached; i++) Host.Frames(1);
        Host.Wait(1);
        Assert.True(cop.IsStopped);
        Assert.InRange(cop.coptimer, 1.5f, 2.4f);
        Assert.Equal(cop.coptimer / 3, cop.transBar.fillAmount);
        Assert.Equal(Color.red, Outline(house));
        // The raid moves the house's items to the cop, takes the house from the player, disables
        // it and resets the cop timer to 3.
        Run("click RaidButton", "point " + house.name);
        Assert.Equal(house.Items, cop.itemCarrying);
        Assert.Null(P.safeHouse);
        Assert.False(house.enabled);
        Assert.Contains("NotificationText: BadCop has Raided Savage's Safe House!!!", Screen);
        Assert.Equal(3f, cop.coptimer);

        // An enemy attacker is spawned for the pursue order. BackUp then brings a good cop whose
        // text reads 100, and within two frames it targets a team-1 runner placed at its position.
        var enemy = Spawn(M.attackDrivers[1], cop.transform.position + new Vector3(8, 0, 0), 2);
        Run("click PursueButton", "point " + enemy.name, "mouse 0");
        Assert.Same(enemy, cop.Target);
        Run("click BackUpButton", "wait 0.1");
        var good = Object.FindObjectOfType<GoodCopDriver>();
        Assert.Contains("CopText: 100", Screen);
        var runner = Spawn(M.resourceDrivers[0], good.transform.position, 1);
        Host.Frames(2);
        Assert.Same(runner, good.Target);
    }

    [Fact]
    public void J21_SafeHouseTopsUpARunnerAndTakesAnAttackersLoot()
    {
        Start(1, 0.1f);
        var runner = Convert<ResourceDriver>(0, "R");
        var house = P.safeHouse;
        runner.transform.position = house.transform.GetChild(0).position + new Vector3(6, 0, 0);
        // Resupply assigns the runner as the house's driver and sends it there; up to 90 frames
        // are allowed for it to arrive.
        Run("click ResupplyButton");
        Assert.Same(runner, house.Driver);
        for (int i = 0; i < 90 && !runner.SpotReached; i++) Host.Frames(1);
        Assert.True(runner.IsStopped);
        Assert.Contains("ClientHouseType: Safe House", Screen);
        Run("click SafeHouseButton");
        Assert.Contains("SafeHouseDriver: Cookie", Screen);
        Assert.Contains("SafeHouseOwner: Savage", Screen);
        // Collect tops each of the runner's three items from 40 to 100, taking 60 from each of the
        // house's 100 and leaving 40.
        Run("click SafeHouseCollect");
        Assert.Equal(new[] { 100, 100, 100 }, runner.itemQuantity);
        Assert.Equal(new[] { 40, 40, 40, 100, 100, 100, 100 }, house.itemQuant);
        Assert.True(runner.Resupplying);
        Host.Frames(1);
        Assert.True(runner.transBar.gameObject.activeSelf);
        // Closing the panel releases the driver.
        Run("click SafeHouseClose");
        Assert.Null(house.Driver);
        Assert.Null(Host.Find("SafeHousePanel"));

        var attacker = Spawn(M.attackDrivers[0], runner.transform.position, 1);
        attacker.itemCarrying = (GameItem[])runner.itemCarrying.Clone();
        attacker.itemQuantity = new[] { 5, 6, 7 };
        house.Driver = attacker;
        // An attacker's loot goes the other way: 5, 6 and 7 are added to the house's 40s, and its
        // carried items are cleared.
        Run("press HUDManager.ActivateSafeHousePanel", "click SafeHouseCollect");
        Assert.Equal(new[] { 45, 46, 47, 100, 100, 100, 100 }, house.itemQuant);
        Assert.All(attacker.itemCarrying, i => Assert.Null(i));
    }

    [Fact]
    public void J23_StationSpawnsAPackOnRequestOncePerCooldownAndThePackRefuelsACar()
    {
        Start(1, 0.1f);
        Assert.Contains("GasTimer: 30", Screen);
        // The first request spawns a pack with 100 to 499 fuel and sets the cooldown to 60
        // seconds; a second request inside it changes neither the pack nor the clock.
        Run("click GasReady", "wait 0.1");
        var pack = M.GasStation.currentGasPack;
        float fuel = pack.Fuel;
        Assert.InRange(fuel, 100, 499);
        Assert.Contains($"GasFuel: {fuel}", Screen);
        Assert.Contains("GasTimer: 60", Screen);
        Run("click GasReady", "wait 0.1");
        Assert.Equal(fuel, pack.Fuel);
        Assert.InRange(M.GasStation.timer, 59, 59.9f);

        var car = Car(0);
        car.CurrentGas = 40;
        car.transform.position = World.Spur + new Vector3(0, 0, 10);
        car.wayPoints = Host.Find("W0_16").GetComponent<WayPointScript>();
        car.agent.destination = World.Spur;
        Host.Frames(1);
        Assert.True(car.Gas);
        for (int i = 0; i < 90 && pack.CarsFueled == 0; i++) Host.Frames(1);
        // Refuelling fills a car at 40 up to 100, taking 60 from the pack.
        Assert.Equal(100, car.CurrentGas);
        Assert.Equal(fuel - 60, pack.Fuel);
        Assert.Contains("GasCars: 1", Screen);
        car.transform.position = Vector3.zero;
        Host.Frames(1);
        // Leaving the area clears the car's Gas flag.
        Assert.False(car.Gas);
        pack.Fuel = 10;
        car.CurrentGas = 40;
        // With 10 fuel, the first entry raises the car from 40 to 50 and empties the pack; the
        // second adds nothing, and CarsFueled goes from 1 to 2 over both.
        Engine.Send(pack, "OnTriggerEnter", car.GetComponent<Collider>());
        Engine.Send(pack, "OnTriggerEnter", car.GetComponent<Collider>());
        Assert.Equal((50f, 0f, 2), (car.CurrentGas, pack.Fuel, pack.CarsFueled));
    }

    [Fact]
    public void J26_AiRoamsConvertsTheFastestCarInRangeAndCollectsWhenItsRosterIsFull()
    {
        Start(1, 0.1f);
        Run("press Manager.StartAI 0", "wait 1");
        var ai = Host.Find("AI").GetComponent<AIScript>();
        // The AI has moved away from its spawn by the time it is checked.
        Assert.NotEqual(M.AiSpawns[0], ai.transform.position);
        for (int i = 0; i < 150 && ai.optionsCount == 0; i++) Host.Frames(1);
        // Among the live cars on offer, the one with the highest agent speed is the one the AI
        // converts.
        var fastest = ai.OptionstoChoose.Where(c => c).OrderByDescending(c => c.agent.speed).First();
        ai.timer = 0.01f;
        Host.Frames(1);
        // The conversion gives one resource driver on team 2, counted in rcount and based at the
        // AI's safe house.
        var driver = Assert.Single(ai.Drivers);
        Assert.IsType<ResourceDriver>(driver);
        Assert.False(fastest.alive);
        Assert.Equal((2, 1), (driver.TEAM, ai.rcount));
        Assert.Same(ai.safeHouse, driver.House);

        // A limit of 1 makes the roster full, so the next input tick collects. 700 moves from the
        // driver to the AI and to p2Cash, the driver turns Auto, and the HUD shows the cash and
        // the 2 deliveries as score.
        ai.DriverLimit = 1;
        driver.Cash = 700;
        driver.Deliveries = 2;
        ai.inputTimer = 0.01f;
        Host.Frames(2);
        Assert.Equal((700, 0, 700), (ai.ManagerCash, driver.Cash, M.p2Cash));
        Assert.True(driver.Auto);
        Assert.Contains("AICash: $:700", Screen);
        Assert.Contains("AIScore: S:2", Screen);
        // A second collect adds 300 more: 700 + 300 = 1000.
        driver.Cash = 300;
        ai.inputTimer = 0.01f;
        Host.Frames(2);
        Assert.Equal(1000, ai.ManagerCash);

        ai.DriverLimit = 3;
        // The options are cleared to nulls while optionsCount still says 1, so the timer finds no
        // car and converts nothing.
        System.Array.Clear(ai.OptionstoChoose);
        ai.optionsCount = 1;
        ai.timer = 0.01f;
        Host.Frames(1);
        Assert.Equal((1, 1), (ai.rcount, ai.Drivers.Count));
    }

    [Fact]
    public void J27_BillboardChoiceQuickStartsTheOtherCity()
    {
        Start(1, 0.1f);
        // The billboard for city 1 quick-starts it: the clock shows 600, city 1's clients and
        // waypoints are in use, the map camera and the AI move over, and the player gets a new ss1
        // safe house.
        Run("click GoCity1", "wait 0.1");
        Assert.Equal((1, 1), (M.p1city, M.activeCity));
        Assert.Contains("Timer1: 600", Screen);
        Assert.DoesNotContain("Timer0", Screen);
        Assert.Equal(M.AllHouses[1].GetComponentsInChildren<BaseClient>(), M.AllClients);
        Assert.True(M.AllWayPoints[1].activeSelf);
        Assert.False(M.AllWayPoints[0].activeSelf);
        Assert.Equal(World.CityPos(1).x, M.MapCam.transform.position.x);
        Assert.InRange(Vector3.Distance(M.AiSpawns[1], Host.Find("AI").transform.position), 0, 2);
        Assert.Same(M.AllClients[M.ss1].GetComponent<SafeHouse>(), P.safeHouse);
    }

    [Fact]
    public void J28_WaypointLightsFollowMoveOrdersStopLightHoldsACarAndBillboardsFaceThePlayer()
    {
        Start(1, 0.6f);
        var sign = M.Look[0].transform;
        // The sign faces the player: a dot product above 0.99 keeps the angle under about 8
        // degrees.
        Assert.True(Vector3.Dot(sign.forward, (P.transform.position - sign.position).normalized) > 0.99f);
        Assert.All(M.AllWayPoints[0].GetComponentsInChildren<Light>(), l => Assert.False(l.enabled));

        // A stop light with Stop set and 100 seconds on its timer, with car 1 placed before it on
        // the way to W0_5.
        var stop = Host.Find("StopLight0").GetComponent<StopLight>();
        stop.Stop = true;
        stop.timer = 100;
        var held = Car(1);
        held.transform.position = new Vector3(-8, 0, -36);
        held.wayPoints = Host.Find("W0_5").GetComponent<WayPointScript>();
        held.agent.destination = held.wayPoints.transform.position;

        var car = Car(0);
        var hover = Host.Find("W0_6").GetComponent<Light>();
        var target = Host.Find("W0_9").GetComponent<Light>();
        // Selecting car 0, choosing Move and hovering over W0_6 lights it yellow; clicking W0_9
        // lights it red and sends the car there on a route.
        Run("point Car0", "mouse 0", "click MoveButton", "point W0_6");
        Assert.True(hover.enabled);
        Assert.Equal(Color.yellow, hover.color);
        Run("point W0_9", "mouse 0", "wait 1");
        Assert.Equal(Color.red, target.color);
        Assert.True(car.inRoute);
        Assert.Equal(target.transform.position, car.moveSpot);
        Assert.True(held.IsStopped);
        // Another car leaving the held car's front trigger does not release it while the stop
        // holds.
        Engine.Send(held.GetComponentInChildren<FrontTrigger>(), "OnTriggerExit", car.GetComponent<Collider>());
        Assert.True(held.IsStopped);
        float x = held.transform.position.x;
        // After four seconds the hover light is off, the target light is still on, and the held
        // car has moved more than one unit in x.
        Host.Wait(4);
        Assert.False(hover.enabled);
        Assert.True(target.enabled);
        Assert.True(held.transform.position.x > x + 1);
    }

    [Fact]
    public void WinnerIsCashOrTurfFirstThenTheLargerTurfAtTimeOutAndNoneOnATie()
    {
        Start();
        void Supply(int from, int to, int team) { for (int i = from; i < to; i++) M.AllClients[i].lastSupplier[0] = team; }
        // A time-out with no turf gives Winner 0 and starts the go timer.
        M.timer = 0.01f;
        Host.Frames(2);
        Assert.Equal(0, M.Winner);
        Assert.True(M.gotimer < 20);
        // Turf then decides. 3 clients for team 2 give 3/28 and a team 2 win; 20 for team 1 give
        // 20/28 and a team 1 win; taking those 20 gives team 2 23/28.
        Supply(0, 3, 2);
        Host.Frames(2);
        Assert.Equal((3f / 28, 2), (M.RedTurf, M.Winner));
        Supply(3, 23, 1);
        Host.Frames(2);
        Assert.Equal((20f / 28, 1), (M.BlueTurf, M.Winner));
        Supply(3, 23, 2);
        Host.Frames(2);
        Assert.Equal((23f / 28, 2), (M.RedTurf, M.Winner));
        // Enough cash still hands the win to team 1.
        P.ManagerCash = 100000;
        Host.Frames(2);
        Assert.Equal(1, M.Winner);
    }

    [Fact]
    public void GotoNextPointTakesTheOnlyNeighbourTheRouteOrTheNeighbourNearestTheMoveSpot()
    {
        Start(1, 0.1f);
        var car = Car(0);
        WayPointScript W(int n) => Host.Find("W0_" + n).GetComponent<WayPointScript>();
        void Next(int from, bool inRoute, int route = 0)
        {
            car.wayPoints = W(from);
            car.inRoute = inRoute;
            car.Route = route;
            car.IsStopped = false;
            car.GotoNextPoint();
        }
        // From W0_16 only W0_4 follows, on a route or not, and from W0_4 route 1 leads to W0_7. On
        // a move to W0_1, W0_4 picks W0_5 as the neighbour nearest it, and from W0_5 the car
        // reaches W0_1, which ends the route and sends the agent there.
        car.moveSpot = W(3).transform.position;
        Next(16, false, 2);
        Assert.Same(W(4), car.wayPoints);
        Next(16, true);
        Assert.Same(W(4), car.wayPoints);
        Next(4, false, 1);
        Assert.Same(W(7), car.wayPoints);
        car.moveSpot = W(1).transform.position;
        Next(4, true);
        Assert.Same(W(5), car.wayPoints);
        Assert.True(car.inRoute);
        Next(5, true);
        Assert.Same(W(1), car.wayPoints);
        Assert.False(car.inRoute);
        Assert.Equal(W(1).transform.position, car.agent.destination);

        var runner = Spawn(M.resourceDrivers[0], W(4).transform.position, 1);
        // A runner on route 0 from W0_4 also goes to W0_7, with the first neighbour renamed.
        W(4).Adjacent[0].name = "Leaver";
        runner.wayPoints = W(4);
        runner.Route = 0;
        runner.GotoNextPoint();
        Assert.Same(W(7), runner.wayPoints);
    }

    [Fact]
    public void DriverWithTooLittleOfTheItemPassesTheOrderBy()
    {
        Start(1, 0.1f);
        var client = M.AllClients[20];
        client.NewOrder(0);
        client.ItemNAME[0] = "CHOCOLATECHIP";
        client.quantity[0] = 20;
        Vector3 spot = client.transform.GetChild(0).position;
        var runner = Spawn(M.resourceDrivers[0], spot + new Vector3(8, 0, 0), 1);
        // The runner holds 19 units against an order of 20: after 2.5 seconds beside the spot
        // nothing is sold, and the order and its marker remain.
        runner.itemQuantity[0] = 19;
        runner.agent.destination = spot;
        Host.Wait(2.5f);
        Assert.True(client.Ready[0]);
        Assert.Equal((0, 0, 19), (runner.Deliveries, runner.Cash, runner.itemQuantity[0]));
        Assert.Contains(Object.FindObjectsOfType<ClientTrigger>(), t => t.Owner == client);
    }

    [Fact]
    public void RobberyNeedsTheVictimsBarAtZeroAndTheDetectorOffCooldown()
    {
        Start(1, 0.1f);
        var attacker = Spawn(M.attackDrivers[0], new Vector3(0, 0, -80), 1);
        var first = Spawn(M.resourceDrivers[0], new Vector3(-60, 0, -80), 2);
        var second = Spawn(M.resourceDrivers[1], new Vector3(60, 0, -80), 2);
        Host.Frames(1);
        var detector = attacker.GetComponentInChildren<ClientDetection>();
        // Touch sets the target and the victim's bar, then sends the detector one stay event from
        // the collider of the victim's attack detection.
        void Touch(BaseDriver victim, float bar)
        {
            attacker.Target = victim;
            victim.BAtimer = bar;
            Engine.Send(detector, "OnTriggerStay", victim.GetComponentInChildren<AttackDetection>().GetComponent<Collider>());
        }
        first.Cash = 300;
        // A bar at 0.5 blocks the robbery; at 0 the victim is robbed of its 300 cash and all its
        // items.
        Touch(first, 0.5f);
        Assert.False(first.Robbed);
        Touch(first, 0);
        Assert.True(first.Robbed);
        Assert.Equal(300, attacker.Cash);
        Assert.Equal(new[] { 0, 0, 0 }, first.itemQuantity);
        // A second victim touched right after is not robbed until the detector's cooldown has
        // passed, here 2.1 seconds.
        Touch(second, 0);
        Assert.False(second.Robbed);
        Host.Wait(2.1f);
        Touch(second, 0);
        Assert.True(second.Robbed);
        Assert.Equal((40, "CHOCOLATECHIP", 3), (attacker.itemQuantity[0], attacker.itemCarrying[0].name, attacker.stolenitemsCount));
    }

    [Fact]
    public void J12_J21_ScoreIsTheDeliveriesMadeAndEachDepotLabelShowsItsOwnItem()
    {
        Start(1, 0.1f);
        // Score follows deliveries: a driver with 2 gives the player a score of 2 within three
        // frames.
        Convert<ResourceDriver>(0, "R").Deliveries = 2;
        Host.Frames(3);
        Assert.Equal(2, P.ManagerScore);
        // Each depot label reads its own item's stock: 40 chocolate chip set here, and 100 banana
        // left as it was.
        P.safeHouse.itemQuant[0] = 40;
        Run("press HUDManager.ActivateSafeHousePanel");
        Assert.Contains("StockChocolateChip: 40", Screen);
        Assert.Contains("StockBanana: 100", Screen);
    }
}
