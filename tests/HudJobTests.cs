// The player and its HUD in scene 3 "TutorialGame" (J14, J15, J16, J22, J24, J25), played through host commands.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test loads TutorialGame and plays it by sending text commands to Host (key, point, mouse,
/// click, hover, press, wait), then checks the player's fields and the text that Host.Show returns.
/// The helpers build on each other: Start loads and waits, SelectTraffic retries clicks until a
/// traffic car is the selected driver, and Convert selects one and presses a kind key to turn it
/// into a team driver. P finds the PlayerScript again on each access, so every helper reads
/// whichever player the current scene holds.
/// </summary>
public class HudJobTests
{
    static PlayerScript P => Object.FindObjectOfType<PlayerScript>();
    static bool On(string name) => Host.Find(name) != null;
    /// <summary>
    /// A missing object, Image or sprite ends in a NullReferenceException rather than a failed
    /// assertion, because the lookups are chained with no null checks.
    /// </summary>
    static string Sprite(string name) => Host.Find(name).GetComponent<Image>().sprite.name;
    static void Run(params string[] lines) { foreach (var l in lines) Host.Run(l); }
    /// <summary>
    /// Reads _OutlineColor from the shared material's Properties; the tests expect yellow on a
    /// selected car or client and transparent black once it is deselected.
    /// </summary>
    static Color Outline(Component c) => (Color)c.GetComponent<MeshRenderer>().sharedMaterial.Properties["_OutlineColor"];

    static void Start(int seed = 1)
    {
        // Each test then acts on a scene that has already run for 1.5 seconds.
        Play.Scene("TutorialGame", seed);
        Host.Wait(1.5f);
    }

    // Points at the live traffic cars until a click selects one (another car may stand in front).
    static TrafficDriver SelectTraffic()
    {
        // Up to 20 rounds with a 0.5 s wait after each, so about 10 s of play, before the
        // exception gives up.
        for (int tries = 0; tries < 20; tries++)
        {
            // The car list is fetched again each round and only cars with alive set are tried.
            foreach (var car in Object.FindObjectsOfType<TrafficDriver>().Where(t => t.alive))
            {
                // Z clears a client selection left over from an earlier try, as J14 shows Z
                // deselecting, before the next car is pointed at.
                if (P.SelectedClient) Run("key Z");
                Run("point " + car.name, "mouse 0");
                // A click that hits another object or an own driver does not count; the loop moves
                // on to the next car.
                if (P.SelectedDriver && P.SelectedDriver.GetComponent<TrafficDriver>()) return P.SelectedDriver.GetComponent<TrafficDriver>();
            }
            Host.Wait(0.5f);
        }
        throw new Exception("no traffic car could be selected");
    }

    static BaseDriver Convert(string key)
    {
        SelectTraffic();
        Run("key " + key);
        // This assumes the key leaves the converted car selected; a key that changes nothing
        // returns the TrafficDriver's BaseDriver.
        return P.SelectedDriver.GetComponent<BaseDriver>();
    }

    [Fact]
    public void J14_ClickSelectsCarOrClientWithOutlineAndFollowCamZDeselects()
    {
        Start();
        var car = SelectTraffic();
        Assert.Equal(Color.yellow, Outline(car));
        var cam = Host.Find("DriverCam(Clone)");
        Assert.Same(car.gameObject, cam.GetComponent<FollowCarCam>().Target);
        // The follow camera sits 3 units above the car, compared to 2 decimal places.
        Assert.Equal(car.transform.position.y + 3, cam.transform.position.y, 2);
        string screen = Host.Show();
        Assert.Contains("DriverName: " + car.Name, screen);
        Assert.Contains("DriverType: TRAFFIC", screen);

        Run("point C0_20", "mouse 0");
        Assert.Equal("C0_20", P.SelectedClient.name);
        Assert.Equal(Color.yellow, Outline(P.SelectedClient.GetComponent<BaseClient>()));
        Assert.Contains("ClientHouseType: ", Host.Show());

        // After two Z presses, no driver or client is selected, the car's outline is transparent
        // and the driver camera is gone.
        Run("key Z", "key Z");
        Assert.Null(P.SelectedDriver);
        Assert.Null(P.SelectedClient);
        Assert.Equal(new Color(0, 0, 0, 0), Outline(car));
        Assert.False(On("DriverCam(Clone)"));
        Assert.DoesNotContain("DriverName:", Host.Show());

        // own drivers: F1-F7 while the drivers panel is open, or its buttons
        var first = Convert("R");
        var second = Convert("F");
        // Z clears the selection, C opens the drivers panel and F1 then picks the first own
        // driver.
        Run("key Z", "key C", "key F1");
        Assert.Same(first.gameObject, P.SelectedDriver);
        Assert.True(On("DriverCam(Clone)"));
        Run("click DriverF2");
        Assert.Same(second.gameObject, P.SelectedDriver);
        Assert.Equal(Color.yellow, Outline(second));
        Assert.Equal(new Color(0, 0, 0, 0), Outline(first));
    }

    [Fact]
    public void J15_RFVConvertTrafficIntoTeamDriversUpToSeven()
    {
        Start();
        // Names depend on kind and order: R gives Cookie, Muffin and Donut, F gives Crusher and
        // Raider, and V gives Guard and Shield.
        string[] keys = { "R", "F", "V", "R", "F", "V", "R" };
        string[] names = { "Cookie", "Crusher", "Guard", "Muffin", "Raider", "Shield", "Donut" };
        for (int i = 0; i < 7; i++)
        {
            var d = Convert(keys[i]);
            Assert.Equal(names[i], d.Name);
            Assert.Equal(1, d.TEAM);
            Assert.Contains("DriverCount: " + (i + 1), Host.Show());
        }
        Assert.Equal(7, Manager.Instance.TotalDrivers);

        // at the limit the conversion panel closes and R does nothing
        SelectTraffic();
        Assert.DoesNotContain("Text: ResourceButton", Host.Show());
        Run("key R");
        Assert.Equal(7, P.DriverCount);
        Assert.NotNull(P.SelectedDriver.GetComponent<TrafficDriver>());
        Assert.Equal(new[] { 0, 0, 0 }, new[] { P.rindex, P.aindex, P.dindex });
    }

    [Fact]
    public void J16_OrdersMoveMainAutomateResupplyCollect()
    {
        Start();
        var res = Convert("R");
        // V makes a DefenseDriver; if it makes anything else, the cast throws.
        var guard = (DefenseDriver)Convert("V");

        // Move: the hovered waypoint lights, a click routes the driver there
        Run("key C", "key F1", "click MoveButton");
        Assert.True(P.moveButton);
        Run("point W0_5");
        var wp = Host.Find("W0_5");
        // Hovering lights the waypoint yellow; the click turns it red, routes the driver to its
        // position and clears moveButton.
        Assert.Equal(Color.yellow, wp.GetComponent<Light>().color);
        Run("mouse 0");
        Assert.Equal(Color.red, wp.GetComponent<Light>().color);
        Assert.True(res.inRoute);
        Assert.Equal(wp.transform.position, res.moveSpot);
        Assert.False(P.moveButton);

        // Main: the defender escorts the own resource driver, logged and shown in the popup
        Run("click DriverF2", "key B", "point " + res.name, "mouse 0");
        Assert.Same(res, guard.Friendly);
        Assert.True(guard.Chasing);
        Assert.Contains($"NotificationText: {guard.Name} is defending {res.Name}!!!", Host.Show());
        Assert.Contains("NotificationCount: 1/1", Host.Show());

        // Automate (G), Resupply (to the own safe house), Collect (T)
        Run("click DriverF1", "key G");
        Assert.True(res.Auto);
        Assert.Contains("DriverStatus: Auto", Host.Show());
        // Resupply turns Auto off, assigns the driver to the player's safe house, sends it to
        // SafeSpot and selects the house as the client.
        Run("click ResupplyButton");
        Assert.False(res.Auto);
        Assert.True(res.Supply);
        Assert.Same(res, P.safeHouse.Driver);
        Assert.Equal(res.SafeSpot, res.agent.destination);
        Assert.Same(P.safeHouse.gameObject, P.SelectedClient);
        // T moves all of the driver's cash to the manager: 700 on the driver becomes 0, and
        // ManagerCash reads 700.
        res.Cash = 700;
        Run("key T");
        Assert.Equal(0, res.Cash);
        Assert.Equal(700, P.ManagerCash);
        Assert.Contains("Cash: 700", Host.Show());
    }

    [Fact]
    public void J22_UpgradeChargesRankTimesThousandElseBanner()
    {
        Start();
        var d = Convert("R");
        float spd = d.spd;
        // Worked example: with 1500 the first speed upgrade costs rank 1 × 1000 and leaves 500,
        // spd rises by 0.75, and the tooltip's next price is 2000.
        P.ManagerCash = 1500;
        Run("key X", "hover SpeedUpgrade");
        Assert.Contains("ToolTipText: Increase Speed(1000)", Host.Show());
        Run("click SpeedUpgrade", "hover SpeedUpgrade");
        Assert.Equal(500, P.ManagerCash);
        Assert.Equal(spd + 0.75f, d.spd);
        Assert.Contains("ToolTipText: Increase Speed(2000)", Host.Show());
        Assert.DoesNotContain("CANNOT CONFIRM PURCHASE!", Host.Show());

        // The 500 left is below 2000, so cash and rank 2 stay and the purchase banner shows.
        Run("click SpeedUpgrade");
        Assert.Equal(500, P.ManagerCash);
        Assert.Equal(2, d.UpgradeRank[0]);
        Assert.Contains("CantDoThatText: CANNOT CONFIRM PURCHASE!", Host.Show());
        // The banner is gone 3.2 seconds later.
        Host.Wait(3.2f);
        Assert.False(On("CantDoThat"));
    }

    /// <summary>
    /// Cash one below, exactly at and one above the 1000 price of a rank-1 upgrade.
    /// </summary>
    [Theory]
    [InlineData(999, false)]
    [InlineData(1000, true)]
    [InlineData(1001, true)]
    public void J22_UpgradeCostAtBelowAndAbovePrice(int cash, bool bought)
    {
        Start();
        var d = Convert("R");
        int t = d.Toughness, limit = d.Limit, reup = d.reupTime;
        float gas = d.TotalGas;
        string[] ups = { "ToughnessUpgrade", "CapacityUpgrade", "ReUpUpgrade", "FuelUpgrade" };
        foreach (var up in ups)
        {
            // Cash is reset before each of the four upgrades, so each one sees the same balance;
            // with 1001 each purchase leaves 1.
            P.ManagerCash = cash;
            Host.Press("HUDManager." + up);
            Assert.Equal(bought ? cash - 1000 : cash, P.ManagerCash);
        }
        int n = bought ? 1 : 0;
        // The first rank, speed, stays 1, and the four pressed upgrades reach rank 2 only when
        // bought: Toughness +1, Limit +25, reupTime −1, TotalGas +50.
        Assert.Equal(new[] { 1, 1 + n, 1 + n, 1 + n, 1 + n }, d.UpgradeRank);
        Assert.Equal((t + n, limit + 25 * n, reup - n, gas + 50 * n), (d.Toughness, d.Limit, d.reupTime, d.TotalGas));
        // The fuel upgrade also refills CurrentGas to the new TotalGas.
        if (bought) Assert.Equal(d.TotalGas, d.CurrentGas);
        Run("key X");
        // After X, CantDoThat is found only when the purchases failed.
        Assert.Equal(!bought, On("CantDoThat"));
    }

    [Fact]
    public void J24_HudPanelsIconsTooltipsFadeLogsAndYes()
    {
        Start();
        var h = P.hud;
        // C, I, O and P open the driver, client, territory and options panels; a second press of
        // each closes them again, as a second VideoButton click closes Video.
        Run("key C", "key I", "key O", "key P");
        Assert.True(h.DriverPanel.activeSelf && h.ClientPanel.activeSelf && h.TerritoryIcons.activeSelf && h.OptionsPanel.activeSelf);
        Run("click AudioButton");
        Assert.Contains("AudioTitle: AUDIO SETTINGS", Host.Show());
        Run("click VideoButton");
        Assert.True(h.Video.activeSelf);
        Assert.False(h.Audio.activeSelf);
        Run("click VideoButton", "key C", "key I", "key O", "key P");
        Assert.False(h.DriverPanel.activeSelf || h.ClientPanel.activeSelf || h.TerritoryIcons.activeSelf || h.OptionsPanel.activeSelf || h.Video.activeSelf);
        Run("press HUDManager.ActivateCopPanel");
        Assert.True(On("InspectButton"));
        // Opening the safe-house panel hides the cop panel's InspectButton; a second press closes
        // the safe-house panel, and the HelpButton click leaves TutPanel hidden.
        Run("click CloseCops", "press HUDManager.ActivateSafeHousePanel");
        Assert.False(On("InspectButton"));
        Assert.True(On("SafeHouseCollect"));
        Run("press HUDManager.ActivateSafeHousePanel", "click HelpButton");
        Assert.False(On("SafeHouseCollect") || On("TutPanel"));
        Assert.Contains("HelpButtonText: Help", Host.Show());

        // icons: client buttons show "no order" in the house colour; driver buttons their kind
        Run("key I");
        Assert.Equal("NoOrderIcon", Sprite("ClientButton5"));
        Convert("F");
        Run("key Z", "key C");
        Assert.Equal("AttackIcon", Sprite("DriverF1"));
        Assert.False(On("InfoPanel"));

        // territory: a blue client counts for team 1 and turns its map icon blue
        Manager.Instance.AllClients[3].defaultColor = Color.blue;
        Run("key O", "wait 0.1");
        Assert.Contains("TerritoryCount: 1", Host.Show());
        Assert.Equal("TurfBlue", Sprite("Territory3"));
        Assert.Equal("TurfNone", Sprite("Territory4"));
        Assert.Equal(1 / 28f, Host.Find("BlueTurf").GetComponent<Image>().fillAmount, 4);

        // tooltip by id, and the fading panel
        Run("hover DriversButton");
        Assert.Contains("ToolTipText: Click To See All Your Drivers displayed as BUTTONS (C)", Host.Show());
        Run("unhover");
        Assert.False(On("ToolTipPanel"));
        // Hovering the tutorial panel fades its alpha below 0.15 within 20 frames; after unhover,
        // 40 frames bring it back above 0.75.
        Run("click HelpButton", "hover TutPanel");
        Host.Frames(20);
        var panel = Host.Find("TutPanel").GetComponent<Image>();
        Assert.True(panel.color.a < 0.15f);
        Run("unhover");
        Host.Frames(40);
        Assert.True(panel.color.a > 0.75f);

        // the combat log lists every entry; the message log is online only
        Manager.Instance.notifications.PermaLogAdd("Raider", "Cookie", 1);
        Run("click CombatLogButton");
        Assert.Contains("LogText: Raider is attacking Cookie!!!", Host.Show());
        // The message log shows no LogText entries in this offline game.
        Run("click CombatLogButton", "click MessageLogButton");
        Assert.DoesNotContain("LogText:", Host.Show());

        // Yes on the sure panel goes back to the menu
        Run("key P", "click MainMenuButton", "click NoButton");
        Assert.False(On("SurePanel"));
        Run("click MainMenuButton", "click YesButton", "wait 0.5");
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Null(Object.FindObjectOfType<PlayerScript>());
    }

    [Fact]
    public void J25_TutorialStepsArrowsAndAiAtStepSix()
    {
        Start();
        // STEPS counts tutorial progress; here right clicks and Next advance it, and BackButton
        // shows the previous typed line again.
        var t = P.hud.GetComponent<TutorialUI>();
        Assert.Contains("TutorialNextText: BEGIN", Host.Show());
        Run("click TutorialNext");
        Host.Wait(2);
        Assert.Contains("ColoredText: RIGHT CLICK", Host.Show());
        Run("mouse 1");
        Assert.Equal(1, t.STEPS);
        Run("mouse 1", "wait 1.5");
        Assert.Contains("TypedText: Move with WASD and Q/E to go up/down", Host.Show());
        Run("press TutorialUI.BackButton", "wait 2");
        Assert.Contains("TypedText: Toggle controlling your camera by RIGHT CLICKING", Host.Show());
        Run("click TutorialNext", "click TutorialNext");
        Assert.Equal(2, t.STEPS);

        // step 2: three resource drivers; the arrow points at RESOURCE while a car is selected
        SelectTraffic();
        // Arrow3 points at the RESOURCE button while a traffic car is selected; the R press plus
        // two Convert calls make three resource drivers and STEPS 3.
        Assert.Contains("Arrow3: ^ RESOURCE (R)", Host.Show());
        Run("key R");
        Convert("R");
        Convert("R");
        Run("wait 0.3");
        Assert.Equal(3, t.STEPS);
        Assert.False(On("Arrow3"));
        Assert.Contains("TypedText: Great!", Host.Show());

        // steps 3-5: select a client, accept and close, collect and automate
        Run("key Z", "point C0_5", "mouse 0");
        Assert.Equal(4, t.STEPS);
        Assert.True(On("Arrow1"));
        Run("click AcceptOrder");
        Assert.True(On("Arrow2") && !On("Arrow1"));
        Run("click CloseClient");
        Assert.Equal(5, t.STEPS);
        // The AI object is absent at step 5 and present once G, automating the driver, brings step
        // 6.
        Assert.Null(GameObject.Find("AI(Clone)"));
        Run("key C", "key F1", "key T");
        Assert.True(On("Arrow14"));
        Run("key G", "wait 0.2");
        Assert.Equal(6, t.STEPS);
        Assert.NotNull(GameObject.Find("AI(Clone)"));
        Assert.Contains("TypedText: See", Host.Show());
    }

    [Fact]
    public void J19_J24_ANotificationAfterTheUpgradeBannerHidStaysOnScreen()
    {
        // After the failed-purchase banner has shown and hidden, a later notification is still on
        // screen a second after it is logged.
        Start();
        Convert("R");
        P.ManagerCash = 0;
        Host.Press("HUDManager.SpeedUpgrade");
        Host.Wait(3.2f);
        Assert.False(On("CantDoThat"));
        Manager.Instance.notifications.PermaLogAdd("Raider", "Cookie", 1);
        Host.Wait(1);
        Assert.Contains("NotificationText: Raider is attacking Cookie!!!", Host.Show());
    }
}
