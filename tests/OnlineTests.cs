// Scene 2 "Game", the online match (J29-J31), reached as a player reaches it: Online from the menu, a nickname, Host,
// a room name and Create; then the sync rule the match rests on: every observed state read back into a second copy.
using System;
using System.Reflection;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class OnlineTests
{
    static Manager M => Manager.Instance;
    static PlayerScript P => Host.Find("Player0").GetComponent<PlayerScript>();
    static void Run(params string[] lines) { foreach (var l in lines) Host.Run(l); }

    /// <summary>
    /// Each wait gives the connection, the room and the scene load time to finish; callers read the
    /// Game scene and Player0 right after this returns.
    /// </summary>
    static void Match()
    {
        Play.Scene("Menu");
        Run("press GameMenus.LoadOnline", "wait 1", "type NickNameField Bob", "press NetworkManager.OnHost", "wait 1",
            "type RoomNameField r1", "press NetworkManager.OC_Create", "wait 2");
    }

    [Fact]
    public void J29_MasterSpawnsThePlayerWithHudAndChatGameManagerLogsArrivalsAndGetOutLeaves()
    {
        Match();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        var p = P;
        Assert.True(p.photonView.IsMine);
        // The master's own player gets team 1, the typed nickname and spawn point 0.
        Assert.Equal((1, "Bob", M.spawnpoints[0]), (p.Team, p.Name, p.transform.position));
        Assert.Same(p.hud, p.GetComponentInChildren<HUDManager>());
        Assert.Same(p.GetComponent<chatManager>(), p.hud.multiplayerComLog);
        Assert.Contains("PlayerName: Bob", Host.Show());
        // Exactly one Creating Player line after the load, so the player was spawned once.
        Assert.Single(Debug.Lines.FindAll(l => l == "Creating Player"));

        // A GameSetupController given the PlayerObject prefab instantiates a second player on the
        // next frame. It too is owned here and stands at spawn point 0, while numofPlayers[0]
        // still reads 1.
        var setup = new GameObject("Setup").AddComponent<GameSetupController>();
        setup.player = Resources.Load<GameObject>("PlayerObject");
        Host.Frames(1);
        var second = Host.Find("PlayerObject").GetComponent<PlayerScript>();
        Assert.True(second.photonView.IsMine);
        Assert.Equal(M.spawnpoints[0], second.transform.position);
        Assert.Equal(1, M.numofPlayers[0]);

        // A second client named Ann joins r1, so the room holds two. The master's
        // OnPlayerEnteredRoom line is then logged twice, and the level-loading line appears.
        PhotonNetwork.OtherPlayerJoinOrCreateRoom("Ann", "r1");
        Host.Frames(1);
        Assert.Equal(2, PhotonNetwork.CurrentRoom.PlayerCount);
        Assert.Equal(2, Debug.Lines.FindAll(l => l == "OnPlayerEnteredRoom IsMasterClient True").Count);
        Assert.Contains("PhotonNetwork: loading Level..... ", Debug.Lines);
        // GETOUT leaves the room and loads Menu within two frames.
        Run("press GameManager.GETOUT");
        Host.Frames(2);
        Assert.False(PhotonNetwork.InRoom);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J29_TrafficTheCopsAndAConvertedDriverAreSpawnedThroughPhoton()
    {
        Match();
        var cars = Object.FindObjectsOfType<TrafficDriver>();
        // One traffic car per TrafficCount, each spawned through Photon, owned by this client and
        // alive.
        Assert.Equal(M.TrafficCount, cars.Length);
        Assert.All(cars, c => Assert.True(c.photonView.IsMine && c.alive));
        cars[0].name = "Car0";
        Run("point Car0", "mouse 0", "key R");
        var d = P.SelectedDriver.GetComponent<ResourceDriver>();
        Assert.True(d.photonView.IsMine && d.alive);
        Assert.Equal((1, 1, d), (d.TEAM, M.TotalDrivers, P.Drivers[0]));
        // A destroyed Unity object compares false, so this shows the converted car was removed.
        Assert.False(cars[0]);
        Assert.Contains("DriverType: RESOURCE", Host.Show());

        // At the traffic limit a bad cop spawns; BackUpButton then adds a good cop, and both come
        // out owned here.
        M.TrafficCount = M.TrafficLimit;
        Run("press HUDManager.BackUpButton", "wait 0.6");
        Assert.True(Object.FindObjectOfType<BadCopDriver>().photonView.IsMine);
        Assert.True(Object.FindObjectOfType<GoodCopDriver>().photonView.IsMine);
    }

    [Fact]
    public void J30_ChatSendsNameAndTextShowsTheBubbleThreeSecondsListsTheHistoryAndSetsTheMatchTimer()
    {
        Match();
        Run("type ChatInput hello all", "key Return", "wait 0.1");
        Assert.Contains("ChatText: Bob: hello all", Host.Show());
        // The sent line reaches the Manager's notifications as name and text, and the chat input
        // is emptied.
        Assert.Equal(new[] { "Bob: hello all" }, M.notifications.Messages);
        Assert.Equal("", P.hud.Chat.text);
        Run("type ChatInput again", "key Return");
        // Right after the second send, Messages still holds only the first line.
        Assert.Single(M.notifications.Messages);
        Host.Wait(3);
        Assert.DoesNotContain("ChatText:", Host.Show());

        Run("click MessageLogButton");
        Assert.Contains("LogText: Bob: hello all", Host.Show());
        M.AllClients[12].lastSupplier[0] = 1; // a delivery's mark, so the time-out has a winner
        // The chat line NewMatchTimer2 sets the match clock to 2 seconds; the range allows for
        // time since the send.
        Run("type ChatInput NewMatchTimer2", "key Return");
        Assert.InRange(M.timer, 1.9f, 2f);
        Assert.Contains("LogText: Bob: NewMatchTimer2", Host.Show());
        // Three seconds later the clock has run out: Timer0 reads -1 and the result names Bob,
        // whose team holds the supplier mark set above.
        Host.Wait(3);
        string s = Host.Show();
        Assert.Contains("Timer0: -1", s);
        Assert.Contains("WinnerName: Baker: Bob", s);
        Run("click MessageLogButton");
        Assert.DoesNotContain("LogText:", Host.Show());
    }

    [Fact]
    public void J31_UserControllerTimerRunsDownToZero()
    {
        Match();
        var u = P.GetComponent<UserController>();
        Assert.Same(M, u.Owner);
        float t = u.timer;
        Host.Wait(1);
        // One second takes one off the timer, to three decimal places; five seconds in all leave
        // it at exactly 0.
        Assert.Equal(t - 1, u.timer, 3);
        Host.Wait(4);
        Assert.Equal(0, u.timer);
    }

    // Distinct values in every int, float, bool and string (field or array element) of the game's scripts on g: the
    // k-th value by k, bools by bit `bit` of k, so two fields swapped in a read differ in some round.
    static void Fill(GameObject g, int bit)
    {
        // k counts every Value call, including calls for types it leaves alone, so values follow
        // field order. With fields int, float and bool at bit 0, they get 1001, 2.25 and true,
        // since 3 has bit 0 set.
        int k = 0;
        object Value(Type t)
        {
            k++;
            return t == typeof(int) ? 1000 + k : t == typeof(float) ? k + 0.25f : t == typeof(bool) ? (k >> bit & 1) == 1
                : t == typeof(string) ? "s" + k : null;
        }
        // The walk climbs base types only while they stay in the game's assembly, so fields of
        // Unity's own base classes are left as they are.
        foreach (var c in g.GetComponents<MonoBehaviour>())
            for (var t = c.GetType(); t.Assembly == typeof(Manager).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.Name is not ("ClientID" or "spots" or "SupplierCount")) // indexes and counts the writes loop by
                    {
                        // An array is filled in place, element by element, by its element type. A
                        // null array, or a field of any other type, gets nothing, because Value
                        // returns null for it.
                        if (f.GetValue(c) is Array a)
                            for (int i = 0; i < a.Length; i++) { if (Value(a.GetType().GetElementType()) is object v) a.SetValue(v, i); }
                        else if (Value(f.FieldType) is object v) f.SetValue(c, v);
                    }
    }

    static object[] Write(Component c)
    {
        // A writing stream with no data; c's serialize method appends its state, and ToArray
        // returns it in written order.
        var w = new PhotonStream(true, null);
        ((IPunObservable)c).OnPhotonSerializeView(w, default);
        return w.ToArray();
    }

    /// <summary>Writes an inert copy of src with distinct values, reads that into a second copy and compares what the
    /// second then writes (PlayerManager: what it read, as it writes its owner's cash and score).</summary>
    static void RoundTrip(Component src)
    {
        Assert.NotNull(src.GetComponent<PhotonView>());
        // Copies made under an inactive parent stay inactive, so Awake, Start and Update never run
        // on them, and only the stream calls change their fields.
        var inert = new GameObject("Inert");
        inert.SetActive(false);
        Component a = Object.Instantiate(src, inert.transform), b = Object.Instantiate(src, inert.transform);
        // Seven rounds take bools from bits 0 to 6 of k, so two bools with different k up to 127
        // differ in some round; k values 5 and 6 already differ at bit 0.
        for (int bit = 0; bit < 7; bit++)
        {
            Fill(a.gameObject, bit);
            // Set here because Fill skips it, giving the client 3 spots each round.
            if (a is BaseClient client) client.SupplierCount = 3;
            // A new pose each round, so a stale position or rotation in b shows up.
            a.transform.position = new Vector3(bit, 2, 3);
            a.transform.rotation = Quaternion.Euler(0, 30 * bit, 0);
            object[] sent = Write(a);
            Assert.NotEmpty(sent);
            ((IPunObservable)b).OnPhotonSerializeView(new PhotonStream(false, sent), default);
            if (b is PlayerManager pm)
            {
                Assert.Equal(sent, new object[] { pm.Cash, pm.Score });
                continue;
            }
            // a remote driver or player eases its pose toward what it read (clients take it at once)
            if (b is BaseDriver or BasePlayer && b.GetType().GetField("SmoothSpot") is FieldInfo spot)
            {
                // b's Update never runs, so the smoothed targets it read are put on its transform
                // by hand before b writes.
                b.transform.position = (Vector3)spot.GetValue(b);
                b.transform.rotation = (Quaternion)b.GetType().GetField("SmoothRot").GetValue(b);
            }
            // Any value the read drops, swaps or misplaces makes the two arrays differ.
            Assert.Equal(sent, Write(b));
        }
    }

    [Fact]
    public void J31_EveryObservedStateIsReadBackFieldForFieldIntoASecondCopy()
    {
        Match();
        var p = P;
        // One component of each kind listed: the player, its manager, chat, a driver of each pool,
        // clients 12 and 0, the Manager, the gas station with its pack, and a death effect.
        foreach (var c in new Component[] { p, p.PM, p.GetComponent<chatManager>(), M.resourceDrivers[0], M.attackDrivers[0],
            M.defenseDrivers[0], M.tDrivers[0], M.bcDrivers[0], M.gcDrivers[0], M.AllClients[12], M.AllClients[0], M,
            M.GasStation, M.GasStation.currentGasPack, M.tDrivers[0].DeathEffect.GetComponent<EffectController>() })
            RoundTrip(c);
    }

    [Fact]
    public void J27_AJoinedPlayersBillboardStartsOnlyTheCityBothChose()
    {
        Play.Scene("Menu");
        // Eve creates r1 first, so Bob joins as a second client and is not master.
        Run("press GameMenus.LoadOnline", "wait 1", "type NickNameField Bob", "press NetworkManager.OnHost", "wait 1", "other Eve r1",
            "wait 1", "type RoomNameField r1", "press NetworkManager.OnClickJoin", "wait 2", "add GameSetupController player=PlayerObject");
        Assert.False(PhotonNetwork.IsMasterClient);
        Object.FindObjectOfType<PlayerScript>().Team = 2; // as the master's CreatePlayer numbers the second player
        Host.Frames(1);
        M.Look[1].PlayerChoice();
        Assert.Equal(0, M.activeCity); // Eve (team 1) still holds city 0
        M.p1city = 1; // Eve's choice, as the master's state reaches this client
        // With p1city now 1, the same choice starts city 1.
        M.Look[1].PlayerChoice();
        Assert.Equal(1, M.activeCity);
    }

    /// <summary>
    /// Counts the ReceiveMess RPCs that reach the player object.
    /// </summary>
    class Echo : MonoBehaviour { public int n; [PunRPC] void ReceiveMess(string m) => n++; }

    [Fact]
    public void J30_HeldReturnEchoesTheMessageOnceAndTheCombatLogShowsEachEntryOnce()
    {
        Match();
        var echo = P.gameObject.AddComponent<Echo>();
        // Return is pressed three times after one typed line, and the RPC still arrives once.
        Run("type ChatInput hello all", "key Return", "key Return", "key Return");
        Assert.Equal(1, echo.n);
        var chat = P.GetComponent<chatManager>();
        chat.CombatMessges.Add("Raider is attacking Cookie!!!");
        // onCombat is called twice for one entry; the log must still list it once.
        chat.onCombat();
        chat.onCombat();
        Host.Frames(1);
        Assert.True(chat.CombatPanel.activeSelf);
        Assert.Single(Host.Show().Split('\n'), l => l.StartsWith("LogText: Raider"));
    }
}
