// The match world shared by scene 3 "TutorialGame" and scene 2 "Game": the Manager with its template safe
// house, two cities (28 clients, a waypoint graph, AI points, a CityRange district and a stop light each), the gas
// station, the city billboards, the named sound objects and the driver, AI, effect, marker and item prefabs, with the
// names, child orders and sizes the scripts read (DESIGN.md "Scene facts"). City v lies at x = 300 v; its roads are a
// 4 x 4 grid of waypoints 24 apart, with a spur at (-12, -52) to the gas station. Online, the Manager, clients,
// waypoints, gas station and pack, drivers and effects carry PhotonViews.
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class World
{
    public const int Cities = 2;
    static readonly float[] Grid = { -36, -12, 12, 36 };
    public static Vector3 CityPos(int v) => new Vector3(300 * v, 0, 0);
    public static readonly Vector3 Spur = new Vector3(-12, 0, -52);
    static bool net;

    /// <summary>A PhotonView on g when the world is built for scene 2.</summary>
    static GameObject Net(GameObject g)
    {
        if (net) g.AddComponent<PhotonView>();
        return g;
    }

    /// <summary>Builds the world under inactive roots; the caller adds the player and calls B.Finish. online (scene 2)
    /// adds the PhotonViews.</summary>
    public static Manager Build(bool online)
    {
        net = online;
        GameItem[] items = ItemPrefabs();
        GameObject marker = B.Prefab("Order");
        Trigger<ClientTrigger>(marker, "", Vector3.zero, 1);
        var fx = new GameObject[3];
        string[] fxNames = { "DeathEffect", "SaleEffect", "RobbedEffect" };
        for (int i = 0; i < 3; i++)
        {
            fx[i] = Net(B.Prefab(fxNames[i]));
            fx[i].AddComponent<EffectController>();
            fx[i].AddComponent<ParticleSystem>();
        }

        var mg = Net(B.Root("Manager", new Vector3(0, 80, -90)));
        mg.AddComponent<Camera>();
        var m = mg.AddComponent<Manager>();
        mg.AddComponent<Notifications>();
        mg.AddComponent<SafeHouse>().Items = items;
        m.Sounds = new AudioSource[7];
        for (int i = 0; i < 7; i++) m.Sounds[i] = B.Sound(mg, "Sound" + i);
        m.MapCam = B.Root("MapCam", new Vector3(0, 150, 0)).AddComponent<Camera>();
        m.spawnpoints = new[] { new Vector3(0, 50, -70), new Vector3(0, 50, 70) };
        m.AiSpawns = new Vector3[Cities];
        m.Timer = new List<Text>();
        m.Look = new List<FacePlayer>();
        m.AllHouses = new List<GameObject>();
        m.AllWayPoints = new List<GameObject>();
        m.AISpots = new List<GameObject>();
        var clock = B.Root("Clock");
        var signs = B.Root("Signs");
        for (int v = 0; v < Cities; v++)
        {
            City(m, v, marker);
            var t = B.Text(clock, "Timer" + v, "600");
            t.gameObject.SetActive(v == 0);
            m.Timer.Add(t);
            var sign = B.Go("Sign" + v, signs, new Vector3(-20 + 40 * v, 8, -50));
            sign.AddComponent<Canvas>();
            var face = sign.AddComponent<FacePlayer>();
            face.CityID = v;
            m.Look.Add(face);
            B.Text(sign, "SignText" + v, "CITY " + v);
            B.Button(sign, "GoCity" + v, face, "PlayerChoice").onClick.AddPersistentListener(m, "QuicStart", v);
        }
        m.GasStation = Station();

        foreach (var n in new[] { "DoorSound", "Sale", "ItemSound", "Collected", "Traffic" }) B.Root(n).AddComponent<AudioSource>();
        var sfx = B.Root("SFX");
        TrafficDriver traffic(string n) => Driver<TrafficDriver>(n, sfx, fx, null);
        m.tDrivers = new[] { traffic("Sedan"), traffic("Van"), traffic("Truck"), traffic("Taxi") };
        m.bcDrivers = new[] { Driver<BadCopDriver>("BadCop", sfx, fx, null) };
        m.gcDrivers = new[] { Driver<GoodCopDriver>("GoodCop", sfx, fx, null) };
        m.resourceDrivers = new[]
        {
            Driver<ResourceDriver>("Cookie", sfx, fx, new[] { items[0], items[1], items[2] }),
            Driver<ResourceDriver>("Muffin", sfx, fx, new[] { items[3], items[4], items[5] }),
            Driver<ResourceDriver>("Donut", sfx, fx, new[] { items[6], items[0], items[2] }),
        };
        m.attackDrivers = new[] { Driver<AttackDriver>("Crusher", sfx, fx, null), Driver<AttackDriver>("Raider", sfx, fx, null) };
        m.defenseDrivers = new[] { Driver<DefenseDriver>("Guard", sfx, fx, null), Driver<DefenseDriver>("Shield", sfx, fx, null) };
        m.AiObject = Ai();
        return m;
    }

    /// <summary>One GameItem prefab per Items value, named after it (Sensor matches orders by the item's name).</summary>
    static GameItem[] ItemPrefabs()
    {
        var items = new GameItem[7];
        for (int i = 0; i < 7; i++)
        {
            items[i] = B.Prefab(((Items)i).ToString()).AddComponent<GameItem>();
            items[i].SetItemType((Items)i);
            items[i].ChooseItem((Items)i, 1);
        }
        return items;
    }

    /// <summary>A trigger sphere child on layer 2 ("Ignore Raycast") carrying T; an empty name puts it on parent.</summary>
    static T Trigger<T>(GameObject parent, string name, Vector3 pos, float radius) where T : Component
    {
        var g = name == "" ? parent : B.Go(name, parent, pos);
        g.layer = 2;
        var s = g.AddComponent<SphereCollider>();
        s.isTrigger = true;
        s.radius = radius;
        s.center = new Vector3(0, 0.5f, 0);
        return g.AddComponent<T>();
    }

    static BoxCollider Box(GameObject g, Vector3 size, bool trigger = false)
    {
        var b = g.AddComponent<BoxCollider>();
        b.size = size;
        b.center = new Vector3(0, size.y / 2, 0);
        b.isTrigger = trigger;
        if (trigger) g.layer = 2;
        return b;
    }

    static void City(Manager m, int v, GameObject marker)
    {
        var city = B.Root("City" + v, CityPos(v));
        var houses = B.Go("Houses" + v, city);
        for (int i = 0; i < 28; i++) Client(houses, v, i, marker);
        m.AllHouses.Add(houses);

        var wps = B.Go("WayPoints" + v, city);
        wps.SetActive(v == 0);
        // grid index r * 4 + c; the four corners are the start points
        int[] order = { 0, 3, 12, 15, 1, 2, 4, 5, 6, 7, 8, 9, 10, 11, 13, 14 };
        var grid = new WayPointScript[16];
        for (int n = 0; n < 16; n++)
            grid[order[n]] = Point(wps, $"W{v}_{n}", new Vector3(Grid[order[n] % 4], 0, Grid[order[n] / 4]), 0);
        var spur = Point(wps, $"W{v}_16", Spur, 0);
        for (int k = 0; k < 16; k++)
        {
            int r = k / 4, c = k % 4;
            var adj = new List<GameObject>();
            if (c < 3) adj.Add(grid[k + 1].gameObject);
            if (r < 3) adj.Add(grid[k + 4].gameObject);
            if (k == 1) adj.Add(spur.gameObject);
            if (c > 0) adj.Add(grid[k - 1].gameObject);
            if (r > 0) adj.Add(grid[k - 4].gameObject);
            while (adj.Count < 3) adj.Add(null);
            grid[k].Adjacent = adj.ToArray();
        }
        spur.Adjacent = new[] { grid[1].gameObject, null, null };
        m.AllWayPoints.Add(wps);

        var ai = B.Go("AISpots" + v, city);
        ai.SetActive(false);
        var ring = new WayPointScript[4];
        for (int n = 0; n < 4; n++) ring[n] = Point(ai, $"A{v}_{n}", new Vector3(n % 3 == 0 ? -24 : 24, 1, n < 2 ? -24 : 24), 2);
        for (int n = 0; n < 4; n++) ring[n].Adjacent = new[] { ring[(n + 1) % 4].gameObject, ring[(n + 3) % 4].gameObject, null };
        m.AISpots.Add(ai);
        m.AiSpawns[v] = CityPos(v) + new Vector3(-24, 1, -24);

        // the district around the city and the player's spawn: child 0 houses, child 3 devices
        var range = B.Go("Range" + v, city, new Vector3(0, 0, -10));
        Box(range, new Vector3(170, 120, 180), true);
        range.AddComponent<CityRange>();
        foreach (var part in new[] { "Homes", "Roads", "Parks", "Devices" })
        {
            var g = B.Go(part + v, range);
            for (int d = 0; d < 3; d++) B.Go($"{part}{v}_{d}", g, new Vector3(-50 + 50 * d, 0, 60)).AddComponent<MeshRenderer>();
        }

        var light = B.Go("StopLight" + v, city, new Vector3(0, 0, -36));
        Box(light, new Vector3(3, 3, 3), true);
        light.AddComponent<StopLight>();
        B.Go("Lamp" + v, light, new Vector3(0, 4, 0)).AddComponent<Light>();
    }

    /// <summary>A waypoint: WayPointScript, Light and a SphereCollider the camera's ray and the cars' FrontTrigger meet.</summary>
    static WayPointScript Point(GameObject parent, string name, Vector3 pos, int layer)
    {
        var g = Net(B.Go(name, parent, pos));
        g.layer = layer;
        g.AddComponent<Light>();
        var s = g.AddComponent<SphereCollider>();
        s.center = new Vector3(0, 0.5f, 0);
        s.radius = 1;
        return g.AddComponent<WayPointScript>();
    }

    /// <summary>Client i of a city: 0-3 four spots, 4-11 three, 12-27 one; 7 to a row, north of each east-west road,
    /// the spots (children 0..spots-1) 1.5 from the road.</summary>
    static void Client(GameObject houses, int v, int i, GameObject marker)
    {
        int spots = i < 4 ? 4 : i < 12 ? 3 : 1;
        var g = Net(B.Go($"C{v}_{i}", houses, new Vector3(-42 + 14 * (i % 7), 0, Grid[i / 7] + 5)));
        for (int s = 0; s < spots; s++) B.Go("Spot" + s, g, new Vector3(2 * s - (spots - 1), 0, -3.5f));
        BaseClient c = spots == 1 ? g.AddComponent<OneClient>() : g.AddComponent<MultiClient>();
        c.spots = spots;
        g.AddComponent<MeshRenderer>();
        g.AddComponent<Rigidbody>();
        Box(g, new Vector3(5, 4, 5));
        c.Trigger = marker;
        c.itemRequested = new int[spots];
        for (int s = 0; s < spots; s++) c.itemRequested[s] = -1;
        c.quantity = new int[spots];
        c.maxquantity = new int[spots];
        c.Cash = new int[spots];
        c.itemNumber = new int[spots];
        c.ItemNAME = new string[spots];
        c.timer = new float[spots];
        c.patiencetimer = new float[spots];
        c.Ready = new bool[spots];
        c.Purchased = new bool[spots];
    }

    /// <summary>The station at the end of the spur: its pack ("GasPack") on the spur road where cars pass before they
    /// turn, the approach zone ("GasTrigger") and the canvas.</summary>
    static GasStation Station()
    {
        var root = Net(B.Root("GasStation", Spur));
        var station = root.AddComponent<GasStation>();
        station.currentGasPack = Trigger<GasPack>(root, "GasPack", new Vector3(0, 0, 6), 2);
        Net(station.currentGasPack.gameObject);
        Trigger<GasPack>(root, "GasTrigger", Vector3.zero, 8);
        var cg = B.Go("GasCanvas", root, new Vector3(0, 6, 0));
        var canvas = cg.AddComponent<GasCanvas>();
        canvas.canvas = cg.AddComponent<Canvas>();
        cg.AddComponent<FacePlayer>();
        canvas.Selected = true;
        canvas.Quant = B.Text(cg, "GasFuel");
        canvas.Timer = B.Text(cg, "GasTimer");
        canvas.Cars = B.Text(cg, "GasCars");
        B.Button(cg, "GasReady", canvas, "ReadyNow");
        B.Button(cg, "GasClose", canvas, "Close");
        return station;
    }

    /// <summary>A driver prefab: body (agent, renderer, box), triggers on layer 2, the bars holder (child 1 for
    /// traffic, 3 otherwise: icon, attack bar, transaction bar, CopText), a FacePlayer sign, effects and its
    /// "&lt;Name&gt;sound" under SFX; resource drivers carry three items, 40 of each.</summary>
    static T Driver<T>(string name, GameObject sfx, GameObject[] fx, GameItem[] items) where T : BaseDriver
    {
        var g = Net(B.Prefab(name));
        var d = g.AddComponent<T>();
        d.Name = name;
        g.AddComponent<NavMeshAgent>();
        g.AddComponent<MeshRenderer>();
        Box(g, new Vector3(2, 1.5f, 4));
        d.DeathEffect = fx[0];
        d.SaleEffect = fx[1];
        d.RobbedEffect = fx[2];
        bool traffic = d is TrafficDriver;
        if (traffic) Front(g);
        else
        {
            Trigger<Sensor>(g, "Sensor", Vector3.zero, 8);
            Trigger<AttackDetection>(g, "AttackDetection", Vector3.zero, 1.5f);
            Trigger<ClientDetection>(g, "ClientDetection", Vector3.zero, 1.5f);
        }
        var bars = B.Go("Bars", g, new Vector3(0, 3, 0));
        B.Image(bars, "Icon");
        B.Image(bars, "AttackBar");
        B.Image(bars, "TransBar");
        B.Text(bars, "CopText").gameObject.SetActive(false);
        if (!traffic) Front(g);
        B.Go("Sign", g, new Vector3(0, 4, 0)).AddComponent<FacePlayer>();
        if (d is BadCopDriver bad) bad.p = Siren(g, Color.black);
        if (d is GoodCopDriver good) good.p = Siren(g, Color.white);
        if (d is ResourceDriver r)
        {
            r.itemCarrying = items;
            r.itemQuantity = new[] { 40, 40, 40 };
            r.ClientList = new List<BaseClient>();
        }
        B.Sound(sfx, name + "sound");
        return d;
    }

    static ParticleSystem Siren(GameObject car, Color c)
    {
        var p = B.Go("Siren", car, new Vector3(0, 2, 0)).AddComponent<ParticleSystem>();
        p.startColor = c;
        return p;
    }

    static void Front(GameObject car)
    {
        var f = B.Go("Front", car, new Vector3(0, 0, 2.5f));
        Box(f, new Vector3(1.5f, 1.5f, 1.5f), true);
        f.AddComponent<FrontTrigger>();
    }

    /// <summary>The AI opponent "AI" (found as "AI(Clone)"): AIScript, PlayerManager with its texts, a FacePlayer
    /// child and an AiSensor trigger that reaches the nearby roads.</summary>
    static GameObject Ai()
    {
        var g = B.Prefab("AI");
        var ai = g.AddComponent<AIScript>();
        ai.Team = 2;
        g.AddComponent<MeshRenderer>();
        var pm = g.AddComponent<PlayerManager>();
        ai.PM = pm;
        pm.View = B.Go("AIView", g, new Vector3(0, 4, 0));
        pm.playername = B.Text(pm.View, "AIName");
        pm.cash = B.Text(pm.View, "AICash");
        pm.score = B.Text(pm.View, "AIScore");
        B.Go("AISign", g, new Vector3(0, 3, 0)).AddComponent<FacePlayer>();
        Trigger<AiSensor>(g, "AiSensor", Vector3.zero, 25).Owner = ai;
        return g;
    }
}
