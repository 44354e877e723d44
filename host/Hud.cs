// The player and its HUD for the matches: the HUD prefab (HUDManager, ClientCanvas, TutorialUI, ButtonImage,
// CombatManager, GameMenus on its root; every panel, text and button the scripts read) with the follow camera and
// the log line it needs, and the player (PlayerScript, PlayerManager, CharacterController, the FindNPC camera).
// Button and text names are what a player types (`click DriversButton`, `hover SpeedUpgrade`) and reads (`show`).
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

public static class Hud
{
    /// <summary>
    /// Set at the start of HudPrefab and read by Tip, so every tooltip in the HUD points at this
    /// HUDManager; the field keeps that value after HudPrefab returns.
    /// </summary>
    static HUDManager hm;

    /// <summary>
    /// Makes one named Sprite per name, in the order the names are given, so an array index picks
    /// the same icon as the name at that position.
    /// </summary>
    static Sprite[] Sprites(params string[] names) => System.Array.ConvertAll(names, n => new Sprite { name = n });

    /// <summary>
    /// Adds a ToolTips with that id and the current HUDManager. It returns the component it was
    /// given, so a call can be wrapped around a field assignment, as in `hm.Cash = Tip(B.Text(...),
    /// 4)`.
    /// </summary>
    static T Tip<T>(T c, int id) where T : Component
    {
        var t = c.gameObject.AddComponent<ToolTips>();
        t.id = id;
        t.Hud = hm;
        return c;
    }

    /// <summary>
    /// The default tip of -1 means no ToolTips is added; 0 is a real id, used by DriversButton.
    /// </summary>
    static Button Btn(GameObject parent, string name, Object target, string method, object arg = null, int tip = -1)
    {
        var b = B.Button(parent, name, target, method, arg);
        return tip < 0 ? b : Tip(b, tip);
    }

    /// <summary>
    /// B.Button gives each button one child Text called "Text" that shows the button's name. The
    /// button object itself has no Text, so the search finds that child; `true` also finds it on
    /// inactive objects. Renaming it gives `show` a distinct line, such as "HelpButtonText: Help".
    /// </summary>
    static Text Label(Button b, string name, string text)
    {
        var t = b.GetComponentInChildren<Text>(true);
        t.name = name;
        t.text = text;
        return t;
    }

    /// <summary>
    /// An active panel with a PanelHide whose panelImage is a new black Image at 80% opacity.
    /// </summary>
    static GameObject Faded(GameObject parent, string name)
    {
        var g = B.Panel(parent, name);
        var fade = g.AddComponent<PanelHide>();
        fade.panelImage = g.AddComponent<Image>();
        fade.panelImage.color = new Color(0, 0, 0, 0.8f);
        return g;
    }

    /// <summary>Registers "LogLine", "DriverCam" and "HUD" (returned), the HUD a player instantiates under itself.</summary>
    public static GameObject HudPrefab()
    {
        // LogLine and DriverCam are registered here because Player loads both by name and this
        // method uses the LogLine template. HudPrefab must therefore run before Player in the same
        // scene build.
        var line = B.Prefab("LogLine");
        B.Image(line, "LogIcon");
        B.Text(line, "LogText");
        var driverCam = B.Prefab("DriverCam");
        driverCam.AddComponent<Camera>();
        driverCam.AddComponent<FollowCarCam>();

        // The HUD template sits under the inactive Prefabs root, so none of these scripts wake
        // until a player instantiates the HUD.
        var h = B.Prefab("HUD");
        h.AddComponent<Canvas>();
        hm = h.AddComponent<HUDManager>();
        var cc = h.AddComponent<ClientCanvas>();
        var tut = h.AddComponent<TutorialUI>();
        var bi = h.AddComponent<ButtonImage>();
        var cm = h.AddComponent<CombatManager>();
        var gm = h.AddComponent<GameMenus>();
        // Twelve icons; each one's place in this list is the index it has in ButtonImage.Sprites.
        bi.Sprites = Sprites("ChocolateChipIcon", "OatmealIcon", "SugarIcon", "PeanutButterIcon", "SandwichIcon", "CandyIcon",
            "BananaIcon", "ResourceIcon", "AttackIcon", "DefenseIcon", "NoOrderIcon", "EmptySlotIcon");
        // HUDManager reaches the tutorial, the client canvas and the combat log through these
        // references on the same root.
        hm.T = tut;
        hm.C = cc;
        hm.SingleplayerComLog = cm;
        var sounds = B.Go("HudSounds", h);
        // The order is music, open, back, open2, the same order the menu scene gives its
        // GameMenus.Sounds.
        gm.Sounds = new[] { B.Sound(sounds, "HudMusic"), B.Sound(sounds, "HudOpen"), B.Sound(sounds, "HudBack"), B.Sound(sounds, "HudOpen2") };

        // Top bar: panel toggles, cash, score, counts, help and the log buttons.
        var top = B.Panel(h, "TopPanel");
        // The last number on each Btn and Tip call is the ToolTips id for that control.
        Btn(top, "DriversButton", hm, "ActivateDriversPanel", null, 0);
        Btn(top, "ClientsButton", hm, "ActivateClientPanel", null, 1);
        Btn(top, "TerritoryButton", hm, "TerritoryButton", null, 2);
        Btn(top, "OptionsButton", hm, "ActivateOptionsPanel", null, 3);
        hm.Cash = Tip(B.Text(top, "Cash"), 4);
        hm.Score = Tip(B.Text(top, "Score"), 5);
        Tip(B.Image(top, "MiniMap"), 6);
        // Label makes this button's caption readable in `show` as "HelpButtonText".
        hm.HelpButtonText = Label(Btn(top, "HelpButton", hm, "ActivateTutPanel", null, 7), "HelpButtonText", "Help");
        hm.DriverCount = B.Text(top, "DriverCount");
        Btn(top, "CombatLogButton", hm, "LogButton", null, 31);
        Btn(top, "MessageLogButton", hm, "MessageLogButton");
        hm.Chat = Tip(B.Input(top, "ChatInput"), 25);

        var turf = B.Panel(h, "TerritoryPanel");
        hm.TerritoryPanel = turf;
        hm.TerritoryCount = B.Text(turf, "TerritoryCount");
        hm.Blue = Tip(B.Image(turf, "BlueTurf"), 50);
        hm.Red = Tip(B.Image(turf, "RedTurf"), 51);

        var icons = B.Panel(h, "TerritoryIcons");
        hm.TerritoryIcons = icons;
        var turfSprites = Sprites("TurfNone", "TurfBlue", "TurfRed");
        // Makes Territory0 to Territory27. All 28 icons share one three-sprite array instance:
        // none, blue and red.
        for (int i = 0; i < 28; i++) B.Image(icons, "Territory" + i).gameObject.AddComponent<TerritoryImage>().I = turfSprites;

        // The selected traffic car: conversion buttons (R/F/V).
        var traffic = B.Panel(h, "TrafficPanel");
        hm.TrafficPanel = traffic;
        // A player types the button names, which differ from the HUDManager method each one calls.
        Btn(traffic, "ResourceButton", hm, "ChangetoResource", null, 8);
        Btn(traffic, "AttackButton", hm, "ChangetoAttacker", null, 9);
        Btn(traffic, "DefenseButton", hm, "ChangetoDefender", null, 10);

        // The selected driver: orders and its stats.
        var actions = B.Panel(h, "ActionsPanel");
        hm.ActionsPanel = actions;
        Btn(actions, "MoveButton", hm, "MoveButton", null, 49);
        Btn(actions, "MainButton", hm, "MainButton", null, 48);
        // AutomateButton calls AreaButton.
        Btn(actions, "AutomateButton", hm, "AreaButton", null, 47);
        Btn(actions, "ResupplyButton", hm, "ResupplyButton");
        Btn(actions, "CollectButton", hm, "CollectButton", null, 45);
        Btn(actions, "UpgradeButton", hm, "ActivateStorePanel", null, 46);

        var info = Faded(h, "InfoPanel");
        hm.InfoPanel = info;
        hm.Name = Tip(B.Text(info, "DriverName"), 11);
        hm.Type = Tip(B.Text(info, "DriverType"), 12);
        hm.Status = Tip(B.Text(info, "DriverStatus"), 13);
        hm.dCash = Tip(B.Text(info, "DriverCash"), 14);
        hm.Deliveries = Tip(B.Text(info, "DriverSales"), 15);
        hm.spd = Tip(B.Text(info, "DriverSpeed"), 16);
        hm.t = Tip(B.Text(info, "DriverToughness"), 17);
        hm.cap = Tip(B.Text(info, "DriverLimit"), 18);
        hm.resuppy = Tip(B.Text(info, "DriverResupply"), 19);
        hm.fuel = Tip(B.Text(info, "DriverFuel"), 20);
        hm.Gas = Tip(B.Text(info, "DriverGas"), 21);
        hm.Item1 = Tip(B.Image(info, "Item1"), 22);
        hm.Item2 = Tip(B.Image(info, "Item2"), 23);
        hm.Item3 = Tip(B.Image(info, "Item3"), 24);
        // Each count Text is a child of its item Image, so a count moves and hides with its icon.
        hm.item1 = B.Text(hm.Item1.gameObject, "Item1Count");
        hm.item2 = B.Text(hm.Item2.gameObject, "Item2Count");
        hm.item3 = B.Text(hm.Item3.gameObject, "Item3Count");

        var store = B.Panel(h, "StorePanel");
        hm.StorePanel = store;
        Btn(store, "FuelUpgrade", hm, "FuelUpgrade", null, 39);
        Btn(store, "ResupplyUpgrade", hm, "ReUpUpgrade", null, 40);
        Btn(store, "CapacityUpgrade", hm, "CapacityUpgrade", null, 41);
        Btn(store, "ToughnessUpgrade", hm, "ToughnessUpgrade", null, 42);
        Btn(store, "SpeedUpgrade", hm, "SpeedUpgrade", null, 43);
        // CloseStore calls the same method as UpgradeButton.
        Btn(store, "CloseStore", hm, "ActivateStorePanel", null, 32);
        hm.CantDoThat = B.Panel(h, "CantDoThat");
        hm.Cantdothat = B.Text(hm.CantDoThat, "CantDoThatText");

        var cops = B.Panel(h, "CopsPanel");
        hm.CopsPanel = cops;
        Btn(cops, "InspectButton", hm, "InspectButton");
        // PursueButton calls MainButton, the same method as the ActionsPanel's MainButton.
        Btn(cops, "PursueButton", hm, "MainButton");
        Btn(cops, "RaidButton", hm, "RaidButton");
        Btn(cops, "BackUpButton", hm, "BackUpButton");
        Btn(cops, "CloseCops", hm, "ActivateCopPanel", null, 33);

        var options = B.Panel(h, "OptionsPanel");
        // HUDManager and GameMenus hold the same panel object here, and for the audio, video and
        // sure panels below.
        hm.OptionsPanel = gm.options = options;
        Btn(options, "AudioButton", hm, "ActivateAudioPanel");
        Btn(options, "VideoButton", hm, "ActivateVideoPanel");
        Btn(options, "MainMenuButton", hm, "ActivateSurePanel", null, 26);
        // Calls the same method as OptionsButton. Tip 27 is shared with CloseClient.
        Btn(options, "CloseOptions", hm, "ActivateOptionsPanel", null, 27);
        hm.Audio = gm.Audio = B.Panel(h, "AudioPanel");
        B.Text(hm.Audio, "AudioTitle", "AUDIO SETTINGS");
        hm.Video = gm.Video = B.Panel(h, "VideoPanel");
        B.Text(hm.Video, "VideoTitle", "VIDEO SETTINGS");
        hm.surePanel = gm.sure = B.Panel(h, "SurePanel");
        B.Text(hm.surePanel, "SureText", "Go back to the main menu?");
        Btn(hm.surePanel, "YesButton", hm, "YesButton");
        Btn(hm.surePanel, "NoButton", hm, "NoButton");

        // Lists of drivers (F1-F7) and clients (by Manager.AllClients index).
        hm.DriverPanel = B.Panel(h, "DriverPanel");
        hm.Driversbuttons = new System.Collections.Generic.List<Button>();
        // The index is saved as the listener argument, so DriverF1 calls DriverButton(0) and
        // DriverF7 calls DriverButton(6).
        for (int i = 0; i < 7; i++) hm.Driversbuttons.Add(Btn(hm.DriverPanel, "DriverF" + (i + 1), hm, "DriverButton", i));
        hm.ClientPanel = B.Panel(h, "ClientPanel");
        hm.fourClientsbuttons = new Button[4];
        hm.Clibuttons = new Button[8];
        hm.Resbuttons = new Button[16];
        // Every button calls ClientButton with its overall index. Buttons 0–3 fill
        // fourClientsbuttons, 4–11 fill Clibuttons at i-4 (ClientButton10 becomes Clibuttons[6]),
        // and 12–27 fill Resbuttons at i-12 (ClientButton27 becomes Resbuttons[15]).
        for (int i = 0; i < 28; i++)
        {
            var b = Btn(hm.ClientPanel, "ClientButton" + i, hm, "ClientButton", i);
            if (i < 4) hm.fourClientsbuttons[i] = b;
            else if (i < 12) hm.Clibuttons[i - 4] = b;
            else hm.Resbuttons[i - 12] = b;
        }

        // The selected client's order (ClientCanvas) and the own safe house (SafeHouseCanvas).
        var client = B.Panel(h, "ClientInfo");
        hm.ClientCanvas = client;
        cc.hud = hm;
        cc.T = tut;
        cc.Item = B.Image(client, "ClientItem");
        cc.ID = B.Text(client, "ClientSpot");
        cc.Housetype = B.Text(client, "ClientHouseType");
        cc.Quantity = B.Text(client, "ClientQuantity");
        cc.Patience = B.Text(client, "ClientPatience");
        cc.Priority = B.Text(client, "ClientTerritory");
        Btn(client, "AcceptOrder", cc, "DelivertoMe");
        // The next-spot and safe-house buttons are kept as GameObjects, not as Buttons.
        cc.NextButton = Btn(client, "NextSpot", cc, "Next").gameObject;
        cc.SafehouseButton = Btn(client, "SafeHouseButton", cc, "SafeHouse").gameObject;
        Btn(client, "CloseClient", cc, "Close", null, 27);

        var safe = B.Panel(h, "SafeHousePanel");
        hm.SafeHousePanel = safe;
        // SafeHouseCanvas sits on the panel itself, and HUDManager reaches it through S.
        var sc = hm.S = safe.AddComponent<SafeHouseCanvas>();
        sc.Hud = hm;
        sc.Owner = B.Text(safe, "SafeHouseOwner");
        sc.DriverName = B.Text(safe, "SafeHouseDriver");
        sc.chocolate = B.Text(safe, "StockChocolateChip");
        sc.oats = B.Text(safe, "StockOatmeal");
        sc.sugar = B.Text(safe, "StockSugar");
        sc.peanut = B.Text(safe, "StockPeanutButter");
        sc.sandwich = B.Text(safe, "StockSandwich");
        sc.candy = B.Text(safe, "StockCandy");
        sc.banana = B.Text(safe, "StockBanana");
        Btn(safe, "SafeHouseCollect", sc, "CollectButton");
        Btn(safe, "SafeHouseClose", sc, "CloseButton", null, 34);

        // Tutorial panel, its arrows (HelpArrows gathers its children in order) and the popups.
        var tp = Faded(h, "TutPanel");
        hm.TutPanel = tp;
        tut.hud = hm;
        tut.TypedText = B.Text(tp, "TypedText");
        tut.ColoredText = B.Text(tp, "ColoredText");
        // The Next button is stored twice: its GameObject on HUDManager, and its renamed caption
        // on TutorialUI.
        var next = Btn(tp, "TutorialNext", tut, "NextButton");
        hm.Nextbutton = next.gameObject;
        tut.nextbuttonText = Label(next, "TutorialNextText", "NEXT");
        tut.BButton = Btn(tp, "TutorialBack", tut, "BackButton");
        var arrows = B.Go("HelpArrows", h);
        // One HelpArrows instance serves both ClientCanvas and TutorialUI. Its Arrow children are
        // added after the component, which works because the component only wakes once the HUD is
        // instantiated.
        cc.Help = tut.Help = arrows.AddComponent<HelpArrows>();
        // Each entry's position is its arrow's index. Empty entries leave the arrow as "^" once
        // Trim removes the trailing space, and entry 1 becomes "^ ACCEPT ORDER".
        string[] points = { "", "ACCEPT ORDER", "CLOSE", "RESOURCE (R)", "ATTACK (F)", "DEFENSE (V)", "", "", "", "", "", "",
            "INSPECT", "MAIN (B)", "AUTOMATE (G) / RAID", "RESUPPLY", "COLLECT (T)", "BACK UP", "SAFE HOUSE",
            "safe house COLLECT", "safe house CLOSE" };
        // Makes Arrow0 to Arrow20, one for each of the 21 entries.
        for (int i = 0; i < points.Length; i++) B.Text(arrows, "Arrow" + i, ("^ " + points[i]).Trim());

        hm.ToolTipPanel = B.Panel(h, "ToolTipPanel");
        hm.ToolTipText = B.Text(hm.ToolTipPanel, "ToolTipText");
        hm.NotificationsPanel = B.Panel(h, "NotificationsPanel");
        hm.NotificationText = B.Text(hm.NotificationsPanel, "NotificationText");
        hm.NotificationCount = B.Text(hm.NotificationsPanel, "NotificationCount");

        // The combat log panel starts hidden, unlike the other HUD panels.
        var log = B.Panel(h, "CombatLogPanel", false);
        cm.CombatPanel = log;
        cm.CombatBox = log.AddComponent<ScrollRect>();
        cm.CombatBox.content = B.Go("CombatLogContent", log).transform;
        // The container and row template are private serialized fields, so they are set by
        // reflection. The field names must match CombatManager exactly, or the lookup returns null
        // and the build fails here.
        B.Private(cm, "CombatContainer", cm.CombatBox.content);
        B.Private(cm, "ChatPrefab", line);

        var end = B.Panel(h, "WinLossPanel");
        hm.WinLossPanel = end;
        hm.GOtimer = B.Text(end, "GoTimer");
        hm.wNAME = B.Text(end, "WinnerName");
        hm.wScore = B.Text(end, "WinnerSales");
        hm.Wcash = B.Text(end, "WinnerCash");
        hm.wTer = B.Text(end, "WinnerTurf");
        hm.lNAME = B.Text(end, "LoserName");
        hm.lScore = B.Text(end, "LoserSales");
        hm.lcash = B.Text(end, "LoserCash");
        hm.lTer = B.Text(end, "LoserTurf");
        // The end-of-match exit calls YesButton, as the sure panel's Yes does, and stays hidden
        // until a script shows it.
        hm.exitButton = Btn(end, "ExitButton", hm, "YesButton").gameObject;
        hm.exitButton.SetActive(false);
        return h;
    }

    /// <summary>
    /// The player. Offline (scene 3): a scene object tagged "Player" under its own root, without chat or PhotonView;
    /// its Start spawns the HUD, sets Team 1 and opens the tutorial. Online: the prefab "PlayerObject" that
    /// Manager.CreatePlayer spawns through PhotonNetwork, with a PhotonView, chatManager (bubble, chat panel and
    /// containers), a FacePlayer sign and UserController.
    /// </summary>
    public static GameObject Player(GameObject hudPrefab, bool online)
    {
        // Online, the player is a template named "PlayerObject" under the inactive Prefabs root.
        // Offline, it is an inactive scene root placed at (0, 50, -70) that wakes at B.Finish.
        var p = online ? B.Prefab("PlayerObject") : B.Root("Player", new Vector3(0, 50, -70));
        p.tag = "Player";
        var ps = p.AddComponent<PlayerScript>();
        ps.PM = p.AddComponent<PlayerManager>();
        p.AddComponent<CharacterController>();
        // The body's FindNPC turns about X and the camera's turns about Y, so two FindNPC
        // components share the look.
        ps.con = p.AddComponent<FindNPC>();
        ps.con.axes = FindNPC.RotAxis.X;
        // The name, cash and score view starts hidden.
        var view = B.Panel(p, "PlayerView", false);
        ps.PM.View = view;
        ps.PM.playername = B.Text(view, "PlayerName");
        ps.PM.cash = B.Text(view, "PlayerCash");
        ps.PM.score = B.Text(view, "PlayerScore");

        ps.mycam = B.Go("PlayerCam", p);
        // The MainCamera tag lets Camera.main, and so Host.ActiveCamera and `point`, find this
        // camera.
        ps.mycam.tag = "MainCamera";
        ps.mycam.AddComponent<Camera>();
        ps.cam = ps.mycam.AddComponent<FindNPC>();
        ps.cam.axes = FindNPC.RotAxis.Y;
        // This is the HUD template itself; PlayerScript holds it in hudobj rather than a copy made
        // here.
        ps.hudobj = hudPrefab;
        // Works only if HudPrefab has already registered "DriverCam" during this build.
        ps.DriverCam = Resources.Load<GameObject>("DriverCam");
        // Five cursors are named NormalCursor, MoveCursor, MainCursor, InspectCursor and
        // RaidCursor, in that index order.
        ps.cursorTexture = System.Array.ConvertAll(new[] { "Normal", "Move", "Main", "Inspect", "Raid" }, n => new Texture2D { name = n + "Cursor" });
        if (online)
        {
            // The PhotonView observes PlayerScript, PlayerManager and chatManager; chat goes to every copy by RPC.
            p.AddComponent<PhotonView>();
            var chat = p.AddComponent<chatManager>();
            // The chat bubble floats 6 units above the player, and the sign at 580 floats 4 units
            // above.
            chat.ChatBub = B.Go("ChatBubble", p, new Vector3(0, 6, 0));
            chat.ChatText = B.Text(chat.ChatBub, "ChatText");
            chat.ChatPanel = B.Panel(p, "ChatPanel");
            chat.ChatBox = chat.ChatPanel.AddComponent<ScrollRect>();
            chat.ChatBox.content = B.Go("ChatContent", chat.ChatPanel).transform;
            B.Private(chat, "ChatContainer", chat.ChatBox.content);
            // The chat rows use the same LogLine template as the combat log, loaded by name.
            B.Private(chat, "ChatPrefab", Resources.Load<GameObject>("LogLine"));
            // The chat copy of the combat panel starts hidden.
            chat.CombatPanel = B.Panel(p, "ChatCombatPanel", false);
            chat.CombatBox = chat.CombatPanel.AddComponent<ScrollRect>();
            chat.CombatBox.content = B.Go("ChatCombatContent", chat.CombatPanel).transform;
            B.Private(chat, "CombatContainer", chat.CombatBox.content);
            // The message list starts empty rather than null.
            chat.CombatMessges = new System.Collections.Generic.List<string>();
            B.Go("PlayerSign", p, new Vector3(0, 4, 0)).AddComponent<FacePlayer>();
            p.AddComponent<UserController>();
        }
        return p;
    }
}
