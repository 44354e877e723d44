/*
 * Runs the in-game heads-up display for one local player. hudStart hides every panel and picks a
 * combat-log component by Photon's offline flag. hudUpdate, which must run after it, then
 * refreshes cash, score, turf bars, driver and client buttons, territory icons, notifications and
 * the selected driver's stats on each call. The public handlers, called from UI buttons, toggle
 * panels, set the player's order flags so that at most one is on, spend cash on driver upgrades,
 * or swap a selected traffic driver for a new resource, attack or defense driver, locally or
 * through Photon. One float timer is shared by the failed-purchase banner and the notification
 * queue, and T.STEPS gates tutorial arrows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Realtime;
using Photon.Chat;


public class HUDManager : MonoBehaviourPunCallbacks
{
    //not networked,all variables
    public PlayerScript player; //Script
    public Text Cash; 
    public Text Score; 
    public Text Name; 
    public Text Type; 
    public Text Status;
    public Text Gas; 
    public Text Deliveries; 
    public Text dCash; 
    public Text item1; 
    public Text item2; 
    public Text item3; 
    public Text spd; 
    public Text t;
    public Text cap;
    public Text resuppy;
    public Text fuel;
    public Text HelpButtonText;
    public Text DriverCount;
    public Text TerritoryCount;
    public Text ToolTipText;
    public Text NotificationText;
    public Text NotificationCount;
    public Text Cantdothat;
    public Text GOtimer;
    public Text wNAME; 
    public Text wScore; 
    public Text Wcash; 
    public Text wTer; 
    public Text lNAME; 
    public Text lScore; 
    public Text lcash; 
    public Text lTer; 
    public Image Blue;
    public Image Red;
    public Image Item1;
    public Image Item2;
    public Image Item3;
    public GameObject Nextbutton;
    public GameObject ActionsPanel;
    public GameObject CopsPanel;
    public GameObject StorePanel;
    public GameObject OptionsPanel;
    public GameObject TrafficPanel;
    public GameObject ClientCanvas;
    public GameObject SafeHousePanel;
    public GameObject TerritoryIcons;
    public GameObject TutPanel;
    public GameObject DriverPanel;
    public GameObject ClientPanel;
    public GameObject InfoPanel;
    public GameObject ToolTipPanel;
    public GameObject TerritoryPanel;
    public GameObject NotificationsPanel;
    public GameObject CantDoThat;
    public GameObject WinLossPanel;
    public GameObject surePanel;
    public GameObject exitButton;
    public GameObject Audio;
    public GameObject Video;
    public List<Button> Driversbuttons;
    public Button[] Resbuttons;
    public Button[] Clibuttons;
    public Button[] fourClientsbuttons;
    public InputField Chat;
    public TutorialUI T;
    public ClientCanvas C;
    public SafeHouseCanvas S;
    /// <summary>
    /// Shared countdown in seconds read by both Cantdothatthere and NotPanel. hudStart sets it to
    /// 2, UpgradeCost sets it to 3 on a failed purchase, and NotPanel sets it to 1.5 after dropping
    /// a message, so each display can stretch or shorten the other's time.
    /// </summary>
    private float timer;
    public chatManager multiplayerComLog; // sends a command to multiplayer
    public CombatManager SingleplayerComLog; //sends a command to Singleplayer
    public bool CantBeDone; //logic to show cancan't be completed message
    /// <summary>
    /// Set by NotPanel whenever it shows a message and cleared when it removes one; while it is
    /// true the shared timer counts down once per NotPanel call.
    /// </summary>
    public bool notified;
    public Sprite[] Icons;

    //Purpose: Load button highlight tool tips
    //Input: button being hovered over as integer
    //Output: String that explains button
    public string UpdateToolText(int v)
    {
        // Any value with no case, and cases 28 to 30, return this empty string, so the caller can
        // get a blank tooltip.
        string s = "";
        switch (v)
        {
            //Top Panel
            case 0: //Ally - left
                s = "Click To See All Your Drivers displayed as BUTTONS (C)";
                break;
            case 1: //Target - right
                s = "Click To See All the Clients displayed as BUTTONS (I)";
                break;
            case 2: //Laundering MAP
                s = "Click to see Map Territory Displayed over the mini Map (O)";
                break;
            case 3: //Option Menu
                s = "Click to See the OPTIONS panel ()";
                break;
            case 4: //Cash
                s = "Your Cash! You need to get 100000 to WIN!!";
                break;
            case 5: //Score
                s = "Your Score! Total number of clients served. 56 clients can be available at the same time!";
                break;
            case 6: //MiniMap
                s = "The Mini Map";
                break;
            case 7: //Help Button
                s = "The Help Button";
                break;
            //Cop Panel
            case 8: //Create Ally
                s = "Spawns a RESOURCE driver (R)";
                break;
            case 9: //Create Target
                s = "Spawns an ATTACK driver (F)";
                break;
            case 10: //Create Heat
                s = "Spawns a DEFENSE driver (V)";
                break;
            //Driver Panels
            case 11: //Name
                s = "Drivers Name";
                break;
            case 12: //Type
                s = "Drivers Type";
                break;
            case 13: //Status
                s = "What the Driver is doing";
                break;
            case 14: //Cash
                s = "Cash carried by the Driver";
                break;
            case 15: //Deliveries
                s = "Driver deliveries made";
                break;
            case 16: //Speed
                s = "Drivers Speed";
                break;
            case 17: //Toughness
                s = "Drivers Toughness";
                break;
            case 18: //Capacity
                s = "Drivers carrying limit";
                break;
            case 19: //resupply timer
                s = "Drivers resupply timer";
                break;
            case 20: //fuel limit Limit
                s = "Drivers Fuel limit";
                break;
            case 21: //fuel
                s = "Drivers current Gas";
                break;
            case 22: //item1
                s = "Driver item / Amount carrying";
                break;
            case 23: //item2
                s = "Driver item / Amount carrying";
                break;
            case 24: //item3
                s = "Driver item / Amount carrying";
                break;
            case 25: //Chat
                s = "Type to Chat with online players /n hit enter twice";
                break;
            case 26: //button to main menu
                s = "Go back to Main Menu";
                break;
            case 27: //fastapp
                s = "Close Tab";
                break;
            case 28: //target
                s = "";
                break;
            case 29: //capturePT
                s = "";
                break;
            case 30: //capReport
                s = "";
                break;
            case 31: //capLog
                s = "Show Combat Log";
                break;
            case 32: //fastWatch
                s = "Close Tab";
                break;
            case 33: //towncar
                s = "Close Tab";
                break;
            case 34: //town watch
                s = "Close Tab";
                break;
            case 35: //pointRadar
                s = "Close Tab";
                break;
            case 36: //rivalRadar
                s = "Close Tab";
                break;
            case 37: //classicWatch
                s = "Close Tab";
                break;
            case 38: //vigilanteWatch
                s = "Close Tab";
                break;
            case 39: //Gas
                // Upgrade tips show the price of the next rank, rank times 1000, the same sum
                // UpgradeCost charges; a driver at rank 2 reads (2000). The UpgradeRank index
                // matches what each upgrade method passes: 0 speed, 1 toughness, 2 capacity, 3
                // resupply, 4 gas. These cases read player.SelectedDriver, so a driver must be
                // selected when they are hovered.
                BaseDriver A = player.SelectedDriver.GetComponent<BaseDriver>();
                s = "Increase Gas limit (" + (A.UpgradeRank[4] * 1000) + ")";
                break;
            case 40: //Resuppy
                BaseDriver B = player.SelectedDriver.GetComponent<BaseDriver>();
                s = "Decrease Resupply time(" + (B.UpgradeRank[3] * 1000) + ")";
                break;
            case 41: //Capacity
                BaseDriver C = player.SelectedDriver.GetComponent<BaseDriver>();
                s = "Increase Carry limit (" + (C.UpgradeRank[2] * 1000) + ")";
                break;
            case 42: //Toughness
                BaseDriver D = player.SelectedDriver.GetComponent<BaseDriver>();
                s = "Increase time to get robbed(" + (D.UpgradeRank[1] * 1000) + ")";
                break;
            case 43: //Speed
                BaseDriver E = player.SelectedDriver.GetComponent<BaseDriver>();
                s = "Increase Speed(" + (E.UpgradeRank[0] * 1000) + ")";
                break;


            case 44: //close Driver Panel
                s = "Close Tab";
                break;
            case 45: //Collect Button
                s = "Collect Cash from Driver (T)";
                break;
            case 46: //Upgrade Button
                s = "Driver Upgrades (X)";
                break;
            case 47: //area Button
                s = "Orders Driver to be Autonomus (G)";
                break;
            case 48: //main Button
                s = "Use Drivers Main action. (B) Click on target after Pressing the button";
                break;
            case 49: //move Button
                s = "Order Driver to move elsewhere";
                break;
    
            //Client Panels
            case 50: //TeamONEBase
                s = "Player 1's territory";
                break;
            case 51: //TeamTWOBase
                s = "Player 2's territory";
                break;
        }
        // Only the string is returned; showing it and toggling ToolTipPanel are left to the
        // caller.
        return s;
    }
    //Purpose: This button opens the combat log to chat. Online exclusice
    public void MessageLogButton()
    {
        // Offline the button does nothing.
        if (PhotonNetwork.IsConnected)
        {
            // chatManager is looked up on this object or one of its parents, not on the player
            // object as hudStart does for multiplayerComLog.
            GetComponentInParent<chatManager>().onChat();
        }
    }
    //Purpose: Can show the player that certain commands can not be completed. Learned from ISaved project
    private void Cantdothatthere()
    {
        // Called from hudUpdate on each call; while the banner is hidden nothing happens and the
        // shared timer is left alone.
        if (CantDoThat.activeInHierarchy)
        {
            // Text and colour are written every call while the banner shows, so code that opens
            // it, like UpgradeCost, only needs to activate CantDoThat and set the timer.
            Cantdothat.text = "CANNOT CONFIRM PURCHASE!";
            Cantdothat.color = Color.red;
            // The banner counts down only while it is visible. When it hides, the shared timer
            // goes back to hudStart's 2 seconds, so the next notification gets its full time.
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                CantDoThat.SetActive(false);
                timer = 2f;
            }

        }
    }
    //Starts the hud, which initilized some variables and records
    public void hudStart()
    {
        // The timer is set first so the first notification or banner gets 2 seconds.
        timer = 2f;
        // Every panel starts hidden. hudUpdate turns TerritoryPanel back on each call and shows
        // the action, info and traffic panels from the selection state.
        TerritoryPanel.SetActive(false);
        TerritoryIcons.SetActive(false);
        WinLossPanel.SetActive(false);
        CantDoThat.SetActive(false);
        ToolTipPanel.SetActive(false);
        SafeHousePanel.SetActive(false);
        InfoPanel.SetActive(false);
        TutPanel.SetActive(false);
        CopsPanel.SetActive(false);
        ClientCanvas.SetActive(false);
        StorePanel.SetActive(false);
        ActionsPanel.SetActive(false);
        surePanel.SetActive(false);
        NotificationsPanel.SetActive(false);
        Audio.SetActive(false);
        Video.SetActive(false);
        OptionsPanel.SetActive(false);
        TrafficPanel.SetActive(false);
        DriverPanel.SetActive(false);
        ClientPanel.SetActive(false);
        // Exactly one of the two combat-log references is fetched from the player's object, chosen
        // by Photon offline mode; the other keeps whatever value it already had.
        if (!PhotonNetwork.OfflineMode)
        {
            Debug.Log("Online combat log");
            multiplayerComLog = player.gameObject.GetComponent<chatManager>();
        }
        if (PhotonNetwork.OfflineMode)
        {
            Debug.Log("Offline combat log");
            SingleplayerComLog = player.gameObject.GetComponent<CombatManager>();
        }
    }
    //Show the latest combat notification and remove it after a short time
    private void NotPanel()
    {
        // Only the newest combat-log entry is shown. Older entries wait until the newer ones are
        // removed.
        Notifications N = Manager.Instance.notifications;
        int NumOfContents = N.combatLog.Count; //create an int and asign it to the amount of contents in combat log
        // ActiveMessage is written before the empty check, so with an empty log it becomes -1.
        N.ActiveMessage = NumOfContents - 1;
        if (NumOfContents > 0)
        {
            NotificationsPanel.SetActive(true);
            NotificationText.text = N.combatLog[N.ActiveMessage].Notification(N.combatLog[N.ActiveMessage].Oppressor, N.combatLog[N.ActiveMessage].Oppressed, N.combatLog[N.ActiveMessage].Action);
            // The counter is position over total, and since ActiveMessage is always the last index
            // it reads as full, e.g. 3/3 for three entries.
            NotificationCount.text = (1 + N.ActiveMessage).ToString() + "/" + NumOfContents.ToString();
            notified = true;
        }
        else
        {
            NotificationsPanel.SetActive(false);
        }
        // notified is set again on every call that finds an entry, so the countdown keeps running
        // while entries remain.
        if (notified)
        {
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                // After the first message, the next ones wait 1.5 seconds. The first uses whatever
                // the timer was last set to, 2 seconds from hudStart or after the failed-purchase
                // banner hides, or 3 seconds while that banner shows.
                timer = 1.5f;
                // The shown entry is popped, so the next call displays the one before it: three
                // entries read 3/3, then 2/2, then 1/1.
                N.combatLog.RemoveAt(N.ActiveMessage);
                notified = false;
            }

        }

    }
    //Load all the driver type buttons
    private void LoadDriversButtons()
    {
        // j counts live drivers and also picks the next button slot, so slots fill from the first
        // with no gaps.
        int j = 0;
        // All slots are hidden first so a slot left over from a driver that is gone does not stay
        // visible.
        for (int i = 0; i < Driversbuttons.Count; i++)
        {
            Driversbuttons[i].gameObject.SetActive(false);
        }

        foreach (BaseDriver D in player.Drivers)
        {

            if (player.Drivers.Contains(D))
            {
                // Only a live driver turns its slot on, so a destroyed entry lights up no slot
                // and the next live driver takes the same slot.
                if (D)
                {
                    Driversbuttons[j].gameObject.SetActive(true);
                    // The sprite follows the driver's component, checked as resource, then attack,
                    // then defense; a driver with none of these keeps the sprite that slot already
                    // had. Driversbuttons needs at least as many entries as there are live
                    // drivers.
                    if (D.gameObject.GetComponent<ResourceDriver>())
                    {
                        Driversbuttons[j].image.sprite = this.GetComponent<ButtonImage>().Sprites[7];
                    }
                    else if (D.gameObject.GetComponent<AttackDriver>())
                    {
                        Driversbuttons[j].image.sprite = this.GetComponent<ButtonImage>().Sprites[8];
                    }
                    else if (D.gameObject.GetComponent<DefenseDriver>())
                    {
                        Driversbuttons[j].image.sprite = this.GetComponent<ButtonImage>().Sprites[9];
                    }
                    j++;
                }
            }
        }
        // This shows the number of live drivers counted here, not player.DriverCount.
        DriverCount.text = j.ToString();
    }
    //Load the client buttons showing current heisters held by client
    private void LoadClientButtons()
    {
        // Nothing runs until the manager reports that clients have started.
        if (Manager.Instance.clientsStarted)
        {
            // Children of the active city's house object map to three button arrays by child
            // index: 0 to 3 go to fourClientsbuttons, 4 to 11 to Clibuttons, and 12 onward to
            // Resbuttons, each offset to start at 0. Child 13, for example, drives Resbuttons[1].
            int houseCount = Manager.Instance.AllHouses[Manager.Instance.activeCity].transform.childCount; 
            ColorBlock colorBlock;
            for (int c = 0; c < houseCount; c++)
            {
                if (c < 4)
                {
                    BaseClient client = Manager.Instance.AllHouses[Manager.Instance.activeCity].transform.GetChild(c).GetComponent<BaseClient>();
                    // Spots are scanned in order. The first with a request (a value above -1)
                    // makes the button white with that item's sprite and stops the scan. Each
                    // empty spot before it sets the empty sprite and the house colour, so a client
                    // with no requests keeps that look. With itemRequested {-1, 2} the first pass
                    // sets the empty look, the second sets sprite 2 and white.
                    for (int j = 0; j < client.GetComponent<MultiClient>().spots; j++)
                    {
                        // The requested value is used directly as an index into
                        // ButtonImage.Sprites.
                        if (client.itemRequested[j] > -1)
                        {
                            colorBlock = fourClientsbuttons[c].colors;
                            colorBlock.normalColor = Color.white;
                            fourClientsbuttons[c].colors = colorBlock;
                            fourClientsbuttons[c].image.sprite = this.GetComponent<ButtonImage>().Sprites[client.itemRequested[j]];
                            break;
                        }
                        else
                        {
                            fourClientsbuttons[c].image.sprite = this.GetComponent<ButtonImage>().Sprites[10];
                            ColorBlock cb = fourClientsbuttons[c].colors;
                            // The button's normal colour is copied from the house mesh's shared
                            // material, so an idle button takes the house's colour.
                            cb.normalColor = Manager.Instance.AllHouses[Manager.Instance.activeCity].transform.GetChild(c).GetComponent<MeshRenderer>().sharedMaterial.color;
                            fourClientsbuttons[c].colors = cb;
                        }
                    }


                }
                else if (c < 12 && c >= 4)
                {
                    // Same scan as above, for the eight clients shown by Clibuttons.
                    BaseClient client = Manager.Instance.AllHouses[Manager.Instance.activeCity].transform.GetChild(c).GetComponent<BaseClient>();
                    for (int j = 0; j < client.GetComponent<MultiClient>().spots; j++)
                    {
                        if (client.itemRequested[j] > -1)
                        {
                            colorBlock = Clibuttons[c - 4].colors;
                            colorBlock.normalColor = Color.white;
                            Clibuttons[c - 4].colors = colorBlock;
                            Clibuttons[c - 4].image.sprite = this.GetComponent<ButtonImage>().Sprites[client.itemRequested[j]];
                            break;
                        }
                        else
                        {
                            Clibuttons[c - 4].image.sprite = this.GetComponent<ButtonImage>().Sprites[10];
                            ColorBlock cb = Clibuttons[c - 4].colors;
                            cb.normalColor = Manager.Instance.AllHouses[Manager.Instance.activeCity].transform.GetChild(c).GetComponent<MeshRenderer>().sharedMaterial.color;
                            Clibuttons[c - 4].colors = cb;
                        }
                    }
                }
                else
                {
                    // Clients from index 12 on are read from spot 0 only, and no MultiClient is
                    // needed for them.
                    BaseClient client = Manager.Instance.AllHouses[Manager.Instance.activeCity].transform.GetChild(c).GetComponent<BaseClient>();
                    if (client.itemRequested[0] > -1)
                    {
                        colorBlock = Resbuttons[c - 12].colors;
                        colorBlock.normalColor = Color.white;
                        Resbuttons[c - 12].colors = colorBlock;
                        Resbuttons[c - 12].image.sprite = this.GetComponent<ButtonImage>().Sprites[client.itemRequested[0]];
                    }
                    else
                    {
                        Resbuttons[c - 12].image.sprite = this.GetComponent<ButtonImage>().Sprites[10];
                        ColorBlock cb = Resbuttons[c - 12].colors;
                        cb.normalColor = Manager.Instance.AllHouses[Manager.Instance.activeCity].transform.GetChild(c).GetComponent<MeshRenderer>().sharedMaterial.color;
                        Resbuttons[c - 12].colors = cb;
                    }
                    
                }
            }
        }
    }
    //Update how many safehouses the player owns
    private void TerritoryCountFunc()
    {
        // Counts clients whose defaultColor equals the team colour exactly, blue for team 1 and
        // red for team 2; any other team number leaves the count at 0.
        int i = 0;
        for (int c = 0; c < player.Owner.AllClients.Length; c++)
        {
            if (player.Team == 1)
            {
                if (player.Owner.AllClients[c].defaultColor == Color.blue)
                {
                    i++;
                }
            }
            if (player.Team == 2)
            {  
                if (player.Owner.AllClients[c].defaultColor == Color.red)
                {
                    i++;
                }
            }
            
        }
        TerritoryCount.text = i.ToString();
    }
    //Update the safehouse icons on the screen
    private void TerIconFunc()
    {
        // Icons refresh only while the overlay is shown.
        if (TerritoryIcons.activeInHierarchy)
        {
            // Icon child i stands for client i, so TerritoryIcons needs at least as many children
            // as AllClients has entries. ColorNUM 1 and 2 pick entries 1 and 2 of that child's
            // TerritoryImage.I, and any other value picks entry 0.
            for (int i = 0; i < Manager.Instance.AllClients.Length; i++)
            {
                BaseClient client = Manager.Instance.AllClients[i];
                if (client.ColorNUM == 1)
                {
                    TerritoryIcons.transform.GetChild(i).GetComponent<Image>().sprite = TerritoryIcons.transform.GetChild(i).GetComponent<TerritoryImage>().I[1];
                }
                else if (client.ColorNUM == 2)
                {
                    TerritoryIcons.transform.GetChild(i).GetComponent<Image>().sprite = TerritoryIcons.transform.GetChild(i).GetComponent<TerritoryImage>().I[2];
                }
                else
                {
                    TerritoryIcons.transform.GetChild(i).GetComponent<Image>().sprite = TerritoryIcons.transform.GetChild(i).GetComponent<TerritoryImage>().I[0];
                }
            }
        }
    }
    //The driver buttons
    public void DriverButton(int i)
    {
       // i indexes player.Drivers; selection is skipped when that entry has been destroyed.
       if (player.Drivers[i])
           player.SelectMe(player.Drivers[i]);
    }
    //Client buttons
    public void ClientButton(int i)
    {
        // SelectedClient is checked after SelectMe, so the canvas opens only if that call left a
        // client selected.
        player.SelectMe(player.Owner.AllClients[i]); 
        if (player.SelectedClient)
        {
       //Select the client, to show their information
                if (player.SelectedClient.GetComponent<OneClient>())
                {
                    OneClient client = player.SelectedClient.GetComponent<OneClient>();
                    C.Owner = client;
                    C.id = 0;
                    C.playerInteracting = player;
                    C.NextButton.SetActive(false);
                    // The safe house panel is closed because hudUpdate hides ClientCanvas whenever
                    // SafeHousePanel is active.
                    SafeHousePanel.SetActive(false);
                    ClientCanvas.SetActive(true);
                }
                if (player.SelectedClient.GetComponent<MultiClient>())
                {
                    MultiClient client = player.SelectedClient.GetComponent<MultiClient>();
                    C.Owner = client;
                    C.id = 0;
                    C.playerInteracting = player;
                    C.NextButton.SetActive(true);
                    SafeHousePanel.SetActive(false);
                    ClientCanvas.SetActive(true);
                }
        }
    }
    //Turned OFF order driver to steal from target.
    public void RaidButton()
    {
        if(player)
        player.Owner.PlaySounds(4);
        // Acts only for a BadCopDriver. Clearing the other order flags leaves at most one order
        // active, and this flag toggles, so a second press cancels it.
        if (player.SelectedDriver.GetComponent<BadCopDriver>())
        {
            // At tutorial step 17 the matching help arrow is hidden; the step is not advanced
            // here.
            if (T.STEPS ==  17)
            {
                T.Help.Arrows[14].SetActive(false);
            }
            player.moveButton = false;
            player.mainButton = false;
            player.inspectionRequest = false;
            player.raidRequested = !player.raidRequested;
        }
    }
    //Turned OFF - sets the driver to get stolen from.
    public void InspectButton()
    {
        if (player)
            player.Owner.PlaySounds(4);
        if (player.SelectedDriver.GetComponent<BadCopDriver>())
        {
            // At step 15 arrow 12 is hidden. The flag handling mirrors RaidButton, toggling
            // inspectionRequest instead.
            if (T.STEPS ==  15)
            {
                T.Help.Arrows[12].SetActive(false);
            }
            player.moveButton = false;
            player.mainButton = false;
            player.raidRequested = false;
            player.inspectionRequest = !player.inspectionRequest;
        }
    }
    //super cheaty, not implemented but shows that you can spawn a driver for tutorial purposes
    public void BackUpButton()
    {
        // At step 19 the arrow is hidden and the tutorial advances before the spawn; the spawn
        // itself runs at every step.
        if (T.STEPS ==  19)
        {
            T.Help.Arrows[17].SetActive(false);
            T.NextButton();
        }
        Manager.Instance.SpawnGoodCop();            
    }
    //the main update function
    public void hudUpdate()
    {
        // Set on every call so the safe house canvas follows the player's current safe house.
        S.owner = player.safeHouse;//update the second tutocanvase to reference this player;
        TerritoryPanel.SetActive(true);
        // ActivateTrafficPanel may show the panel; the limit check just below hides it again when
        // the driver limit is reached, so the order matters.
        ActivateTrafficPanel();
        Cash.text = player.ManagerCash.ToString();
        // These turf values are used as fill amounts, which Unity clamps to the range 0 to 1.
        Blue.fillAmount = Manager.Instance.BlueTurf;
        Red.fillAmount = Manager.Instance.RedTurf;
        ScoreUpdate();
        if (player.DriverCount == player.DriverLimit)
        {
            TrafficPanel.SetActive(false);
        }
        // With no selected client the client canvas closes, and an open safe house panel also
        // keeps it closed.
        if (player.SelectedClient == null)
        {
            ClientCanvas.SetActive(false);
        }
        if (SafeHousePanel.activeInHierarchy)
        {
            ClientCanvas.SetActive(false);
        }
        // The button and count refreshes run first. NotPanel and Cantdothatthere come last and
        // both lower the shared timer, so while a notification and the banner show together the
        // timer drops twice per call.
        LoadDriversButtons();
        LoadClientButtons();
        TerritoryCountFunc();
        TerIconFunc();
        NotPanel();
        Cantdothatthere();
        // End-of-game panel: Owner.gotimer is shown rounded. Once it falls below 0 the exit button
        // appears and the value is pinned at 0, so the display stops at 0.
        if (WinLossPanel.activeInHierarchy)
        {
            GOtimer.text = Mathf.Round(player.Owner.gotimer).ToString();
            if (player.Owner.gotimer < 0)
            {
                exitButton.SetActive(true);
                player.Owner.gotimer = 0;
            }
            // Only one text set is filled, winner or loser, chosen by comparing the player's team
            // with Owner.Winner. Team 1 reports blue turf and any other team reports red.
            if (player.Team == player.Owner.Winner)
            {
                wNAME.text = "Baker: " + player.Name;
                wScore.text = "Total Sales: " + player.ManagerScore.ToString();
                Wcash.text = "Cash: " + player.ManagerCash.ToString();
                if (player.Team == 1)
                {
                    wTer.text = "Aquired Turf: " + Mathf.Round(player.Owner.BlueTurf).ToString();
                }
                else
                {
                    wTer.text = "Aquired Turf: " + Mathf.Round(player.Owner.RedTurf).ToString();
                }
            }
            else
            {
                lNAME.text = "Baker: " + player.Name;
                lScore.text = "Total Sales: " + player.ManagerScore.ToString();
                lcash.text = "Cash: " + player.ManagerCash.ToString();
                if (player.Team == 1)
                {
                    lTer.text = "Aquired Turf: " + Mathf.Round(player.Owner.BlueTurf).ToString();
                }
                else
                {
                    lTer.text = "Aquired Turf: " + Mathf.Round(player.Owner.RedTurf).ToString();
                }
            }
        }
        // With a driver selected, the action and info panels open and the fields are enabled on
        // every call, because the else branch below disables them when nothing is selected.
        if (player.SelectedDriver != null)
        {
            ActionsPanel.SetActive(true);
            InfoPanel.SetActive(true);
            if (player.SelectedDriver.GetComponent<BaseDriver>())
            {
                BaseDriver B = player.SelectedDriver.GetComponent<BaseDriver>();
                Name.enabled = true;
                Name.text = B.Name;
                Type.enabled = true;
                Type.text = B.type.ToString();
                Status.enabled = true;
                Status.text = B.GetStatus();
                Gas.enabled = true;
                Gas.text = "Gas " + Mathf.Round(B.CurrentGas);
                // A traffic driver shows only name, type, status and gas; the other fields keep
                // the enabled state they last had.
                if (!B.gameObject.GetComponent<TrafficDriver>())
                {
                    Deliveries.enabled = true;
                    dCash.enabled = true;
                    spd.enabled = true;
                    t.enabled = true;
                    resuppy.enabled = true;
                    cap.enabled = true;
                    fuel.enabled = true;
                    Deliveries.text = "Sales " + B.Deliveries;
                    dCash.text = "Cash " + B.Cash;
                    // Each item slot uses the carried item's type as an index into
                    // ButtonImage.Sprites, or sprite 11 when the slot is empty. The quantity text
                    // is written either way, but the empty branch does not enable it.
                    if(B.itemCarrying[0]!=null)
                    {
                        item1.enabled = true;
                        Item1.sprite = this.GetComponent<ButtonImage>().Sprites[(int)B.itemCarrying[0].type];
                        item1.text = B.itemQuantity[0].ToString();
                    }
                    else
                    {
                        Item1.sprite = this.GetComponent<ButtonImage>().Sprites[11];
                        item1.text = B.itemQuantity[0].ToString();
                    }
                    if (B.itemCarrying[1] != null)
                    {
                        item2.enabled = true;
                        Item2.sprite = this.GetComponent<ButtonImage>().Sprites[(int)B.itemCarrying[1].type];
                        item2.text = B.itemQuantity[1].ToString();
                    }
                    else
                    {
                        Item2.sprite = this.GetComponent<ButtonImage>().Sprites[11];
                        item2.text = B.itemQuantity[1].ToString();
                    }
                    if (B.itemCarrying[2] != null)
                    {
                        item3.enabled = true;
                        Item3.sprite = this.GetComponent<ButtonImage>().Sprites[(int)B.itemCarrying[2].type];
                        item3.text = B.itemQuantity[2].ToString();
                    }
                    else
                    {
                        Item3.sprite = this.GetComponent<ButtonImage>().Sprites[11];
                        item3.text = B.itemQuantity[2].ToString();
                    }
                    // Speed is read from the nav agent's current speed, not from B.spd, and
                    // rounded to a whole number.
                    spd.text = "SPD/ " + Mathf.Round(B.agent.speed);
                    t.text = "STR/ " + B.Toughness.ToString();
                    resuppy.text = "SUP/ " + B.reupTime.ToString();
                    cap.text = "LMT/ " + B.Limit.ToString();
                    fuel.text = "GAS/ " + B.TotalGas.ToString();
                }


            }
        }
        else
        {
            ActionsPanel.SetActive(false);
            InfoPanel.SetActive(false);
            Name.enabled = false;
            Type.enabled = false;
            Status.enabled = false;
            Gas.enabled = false;
            Deliveries.enabled = false;
            dCash.enabled = false;
            Item1.sprite = this.GetComponent<ButtonImage>().Sprites[11];
            Item2.sprite = this.GetComponent<ButtonImage>().Sprites[11];
            Item3.sprite = this.GetComponent<ButtonImage>().Sprites[11];
            item1.enabled = false;
            item2.enabled = false;
            item3.enabled = false;
            spd.enabled = false;
            t.enabled = false;
            resuppy.enabled = false;
            cap.enabled = false;
            fuel.enabled = false;
        }
    }
    //MOVING buttons
    public void MoveButton()
    {
        if (player)
            player.Owner.PlaySounds(3);
        // Turning off Auto, Supply and Chasing stops the driver's own behaviours so the manual
        // order takes over. The other request flags are cleared and moveButton toggles, so one
        // press arms a move and a second press cancels it.
        if (player.SelectedDriver)
        {
            BaseDriver B = player.SelectedDriver.GetComponent<BaseDriver>();
            B.Auto = false;
            B.Supply = false;
            B.Chasing = false;
            player.mainButton = false;
            player.raidRequested = false;
            player.inspectionRequest = false;
            player.moveButton = !player.moveButton;
        }
    }
    public void MainButton()
    {
        if (player)
            player.Owner.PlaySounds(3);
        // Same steps as MoveButton, toggling mainButton instead.
        if (player.SelectedDriver)
        {
            BaseDriver B = player.SelectedDriver.GetComponent<BaseDriver>();
            B.Auto = false;
            B.Supply = false;
            B.Chasing = false;
            player.moveButton = false;
            player.raidRequested = false;
            player.inspectionRequest = false;
            player.mainButton = !player.mainButton;
        }
    }
    //send the driver to be resupplied, goes back to their safehouse
       public void ResupplyButton()
    {
        if (player)
            player.Owner.PlaySounds(3);
        // At tutorial step 20 arrow 15 is hidden and the tutorial advances, whether or not a
        // driver is selected.
        if (T.STEPS == 20)
        {
            T.Help.Arrows[15].SetActive(false);
            T.NextButton();
        }
        if (player.SelectedDriver)
        {
            // Selects the safe house whose team matches the player's. If several match, the last
            // one in AllClients stays selected.
            for (int i = 0; i < player.Owner.AllClients.Length; i++)
            {
                if (player.Owner.AllClients[i].GetComponent<SafeHouse>())
                if (player.Owner.AllClients[i].GetComponent<SafeHouse>().Team == player.Team)
                {
                    player.SelectMe(player.Owner.AllClients[i]);
                }
            }
            // Both team branches run the same steps; a team number other than 1 or 2 sends no
            // driver.
            if (player.Team == 1)
            {
                BaseDriver B = player.SelectedDriver.GetComponent<BaseDriver>();
                B.Auto = false;
                B.Chasing = false;
                B.Supply = true;
                // The old path is cleared before the new destination is set, so the driver heads
                // straight to SafeSpot with Supply on and Auto and Chasing off.
                B.agent.ResetPath();
                B.HighLighted(Color.green);//line renderer needs to be reset;
                B.agent.destination = B.SafeSpot;
                // The driver is registered on the player's safe house.
                player.safeHouse.Driver = B;
            }
            if (player.Team == 2)
            {
                BaseDriver B = player.SelectedDriver.GetComponent<BaseDriver>();
                B.Auto = false;
                B.Chasing = false;
                B.Supply = true;
                B.agent.ResetPath();
                B.HighLighted(Color.green);//line renderer needs to be reset;
                B.agent.destination = B.SafeSpot;
                player.safeHouse.Driver = B;
            }
        }
    }
    //Turned OFF-Orders driver to pick up cash from other outposts
    public void CollectButton()
    {
        AudioSource audio = GameObject.Find("Collected").GetComponent<AudioSource>();
        if (player.SelectedDriver)
        {
            if (player.SelectedDriver.GetComponent<BaseDriver>())
            {
                audio.PlayOneShot(audio.clip);
                // All cash the driver carries moves to ManagerCash and the driver's cash drops to
                // 0: 120 carried with 500 held gives 620 and 0.
                player.ManagerCash += player.SelectedDriver.GetComponent<BaseDriver>().Cash;
                player.SelectedDriver.GetComponent<BaseDriver>().Cash = 0;
            }
            // At steps 5, 9 and 13 arrow 16 is hidden and arrow 14 shown. The arrows come from a
            // HelpArrows child here, not from T.Help, and the step is not advanced.
            if (T.STEPS == 5 || T.STEPS == 9 || T.STEPS == 13)
            {
                GetComponentInChildren<HelpArrows>().Arrows[14].SetActive(true);
                GetComponentInChildren<HelpArrows>().Arrows[16].SetActive(false);
            }
        }
    }
    //Update player score by their drivers deliveries.
    private void ScoreUpdate()
    {
        // Both team totals are summed from the player's own driver list, split by each driver's
        // TEAM. Only the total for the player's team is stored and shown.
        int blue = 0;
        int red = 0;
        for (int k = 0; k < player.Drivers.Count; k++)
        {
            // Destroyed drivers are skipped, so their deliveries drop out of the shown and stored score.
            if (player.Drivers[k])
            {
                if (player.Drivers[k].TEAM == 1)
                {
                    blue += player.Drivers[k].Deliveries;
                }
                if (player.Drivers[k].TEAM == 2)
                {
                    red += player.Drivers[k].Deliveries;
                }
            }
        }
        // A team number other than 1 or 2 leaves ManagerScore and the score text unchanged.
        if (player.Team == 1)
        {
            player.ManagerScore = blue;
            Score.text = blue.ToString();
        }
        if (player.Team == 2)
        {
            player.ManagerScore = red;
            Score.text = red.ToString();
        }
    }
    //show the combat log
    public void LogButton()
    {
        if (player)
            player.Owner.PlaySounds(3);
        // onCombat is called on a CombatManager on this HUD's own object, not on the
        // SingleplayerComLog that hudStart fetched.
        GetComponent<CombatManager>().onCombat();
    }
    //Show the cops panel
    public void ActivateCopPanel()
    {
        if (player)
            player.Owner.PlaySounds(3);
        // The other menu panels close before the toggle. ActionsPanel closes here too, but
        // hudUpdate opens it again on its next call while a driver is selected.
        TrafficPanel.SetActive(false);
        StorePanel.SetActive(false);
        OptionsPanel.SetActive(false);
        ActionsPanel.SetActive(false);
        if (CopsPanel.activeInHierarchy)
        {
            CopsPanel.SetActive(false);
        }
        else
        {
            CopsPanel.SetActive(true);
        }
    }
    //Go back to the main menu
    public void YesButton()
    {
        // GameMenus must be on the same object as this HUD.
        GetComponent<GameMenus>().LoadFirstMenu();
    }
    //Yes go to the main menu button, turn back off
    public void NoButton()
    {
        // Only closes the confirm panel; no other state changes.
        surePanel.SetActive(false);
    }
    //Audio settings panel
    public void ActivateAudioPanel()
    {
        // Opening one settings sub-panel closes the other, so at most one of Audio and Video
        // shows.
        Video.SetActive(false);
        if (Audio.activeInHierarchy)
        {
            Audio.SetActive(false);
        }
        else
        {
            Audio.SetActive(true);
        }
    }
    //screen settings panel
    public void ActivateVideoPanel()
    {
        // Mirror of ActivateAudioPanel with the roles of the two panels swapped.
        Audio.SetActive(false);
        if (Video.activeInHierarchy)
        {
            Video.SetActive(false);
        }
        else
        {
            Video.SetActive(true);
        }
    }
    //go back to the main menu panel
    public void ActivateSurePanel()
    {
        // Toggles the confirm panel that YesButton and NoButton answer.
        if (surePanel.activeInHierarchy)
        {
            surePanel.SetActive(false);
        }
        else
        {
            surePanel.SetActive(true);
        }
    }
    //safehouse panel showing the options for getting a driver resupplied
    public void ActivateSafeHousePanel()
    {
        // The client canvas closes first; hudUpdate also keeps it closed while this panel is open.
        ClientCanvas.SetActive(false);
        if (SafeHousePanel.activeInHierarchy)
        {
            SafeHousePanel.SetActive(false);
        }
        else
        {
            SafeHousePanel.SetActive(true);
        }
    }
    //options panel
    public void ActivateOptionsPanel()
    {
        if (player)
            player.Owner.PlaySounds(3);
        // Closes the store, action, cops and traffic panels before toggling, so options opens by
        // itself.
        StorePanel.SetActive(false);
        ActionsPanel.SetActive(false);
        CopsPanel.SetActive(false);
        TrafficPanel.SetActive(false);
        if (OptionsPanel.activeInHierarchy)
        {
            OptionsPanel.SetActive(false);
        }
        else
        {
            OptionsPanel.SetActive(true);
        }
    }
    //the metro casino store - not used
    public void ActivateStorePanel()
    {
        if (player)
            player.Owner.PlaySounds(3);
        // Same pattern as the options panel: the other menus close, then the store toggles.
        TrafficPanel.SetActive(false);
        ActionsPanel.SetActive(false);
        OptionsPanel.SetActive(false);
        CopsPanel.SetActive(false);
        if (StorePanel.activeInHierarchy)
        {
            StorePanel.SetActive(false);
        }
        else
        {
            StorePanel.SetActive(true);
        }
    }
    //create a driver panel, when selected driver is trafficdriver
    public void ActivateTrafficPanel()
    {
        
        // Shows the panel only for a selected TrafficDriver while the player is below the driver
        // limit, and hides it at the limit. With no player, no selection, or another driver type
        // below the limit, the panel stays as it was.
        if (player)
        {
            if(player.SelectedDriver)
            {
                if (player.DriverCount != player.DriverLimit)
                {
                    if (player.SelectedDriver.GetComponent<TrafficDriver>())
                    {
                        TrafficPanel.SetActive(true);
                    }
                }
                else if (player.DriverCount == player.DriverLimit)
                {
                    TrafficPanel.SetActive(false);
                }
            }
        }
    }
    //show the list of drivers
    public void ActivateDriversPanel()
    {
        if (player)
            player.Owner.PlaySounds(4);
        // Plain toggle; the slots themselves are refreshed by LoadDriversButtons on every
        // hudUpdate call.
        if (DriverPanel.activeInHierarchy)
        {
            DriverPanel.SetActive(false);
        }
        else
        {
            DriverPanel.SetActive(true);
        }
    }
    //show the list of clients
    public void ActivateClientPanel()
    {
        if (player)
            player.Owner.PlaySounds(4);
        // Plain toggle; the client buttons are refreshed by LoadClientButtons on every hudUpdate
        // call.
        if (ClientPanel.activeInHierarchy)
        {
            ClientPanel.SetActive(false);
        }
        else
        {
            ClientPanel.SetActive(true);
        }
    }
    //action panel - not used
    public void ActivateActionPanel()
    {
        if (player)
            player.Owner.PlaySounds(3);
        // Unlike the other menu toggles, this one leaves TrafficPanel as it is.
        StorePanel.SetActive(false);
        OptionsPanel.SetActive(false);
        CopsPanel.SetActive(false);
        if (ActionsPanel.activeInHierarchy)
        {
            ActionsPanel.SetActive(false);
        }
        else
        {
            ActionsPanel.SetActive(true);
        }
    }
    //show the map territory panel, based on territory count
    public void TerritoryButton()
    {
        if (player)
            player.Owner.PlaySounds(3);
        // Overlay visibility toggles; TerIconFunc only refreshes the icons while it is shown.
        if (TerritoryIcons.activeInHierarchy)
        {
            TerritoryIcons.SetActive(false);
        }
        else
        {
            TerritoryIcons.SetActive(true);
        }
        // Cities 1, 3, 5 and 7 turn the overlay 45 degrees about Z, and any other city resets it.
        // The rotation is set on every press, whether the overlay opens or closes.
        if (player.Owner.activeCity == 1 || player.Owner.activeCity == 3 || player.Owner.activeCity == 5 || player.Owner.activeCity == 7)
        {
            TerritoryIcons.transform.localRotation = Quaternion.Euler(0, 0, 45);
        }
        else
        {
            TerritoryIcons.transform.localRotation = Quaternion.identity;
        }
    }
    //replace with a res driver
    //Life and death change type - Creates a brand new driver based on the type selected, and destroys the original
    public void ChangetoResource()
    {
        // The tooltip is hidden first. The swap runs only while the driver count differs from the
        // limit.
        ToolTipPanel.SetActive(false);
        if (player.DriverCount != player.DriverLimit)
        {
            LifeAndDeathTtR();
        }
    }
    //replace with a attack driver
    public void ChangetoAttacker()
    {
        // Same gate as ChangetoResource, leading to the attack swap.
        ToolTipPanel.SetActive(false);
        if (player.DriverCount != player.DriverLimit)
        {
            LifeAndDeathTtA();
        }
    }
    //replace with a defense driver
    public void ChangetoDefender()
    {
        // Same gate as ChangetoResource, leading to the defense swap.
        ToolTipPanel.SetActive(false);
        if (player.DriverCount != player.DriverLimit)
        {
            LifeAndDeathTtD();
        }
    }
    /*Below Code used to create a new driver, overwriting the old in the scene.Will work without deathline. My concern is that 
    being hit by the destroy function could casue an issue, so the drivers alive is set to false. Since online might need that to 
    send the event for score. The create button will be added to the inherited list in the player script, as normal. Plus it will have 
    it's start function run.I subscribed to this when I wasn't sure how to accomplish the task. It did the job. */
    private void LifeAndDeathTtR()
    {
        // Only a selected TrafficDriver is replaced; with any other selection nothing happens.
        if (player.SelectedDriver)
        {
            if (player.SelectedDriver.GetComponent<TrafficDriver>())
            {
                TrafficDriver TD = player.SelectedDriver.GetComponent<TrafficDriver>();
                // The new driver spawns at the traffic driver's position and takes over its
                // waypoints.
                Vector3 spot = player.SelectedDriver.transform.position;
                if (PhotonNetwork.IsConnected)
                {
                    // PhotonNetwork.Instantiate takes a prefab name, so the prefab at rindex must
                    // be one PUN can load by that name, by default from a Resources folder.
                    ResourceDriver New = PhotonNetwork.Instantiate(player.Owner.resourceDrivers[player.rindex].gameObject.name, spot, Quaternion.identity).GetComponent<ResourceDriver>();
                    New.Owner = player.Owner;
                    New.player = player;
                    New.TEAM = player.Team;
                    New.wayPoints = TD.wayPoints;
                    // rindex goes up after each swap, so each swap uses the next prefab in
                    // resourceDrivers, and the list needs an entry for every swap made.
                    player.rindex++;
                    player.Drivers.Add(New);
                    New.House = player.safeHouse;
                    New.inactiveTimer = 3;
                    // ResourceStart and NewPlayerDriver are sent to every client and buffered, so
                    // clients that join later also run them.
                    New.photonView.RPC("ResourceStart", RpcTarget.AllBuffered, null);
                    Manager.Instance.photonView.RPC("NewPlayerDriver", RpcTarget.AllBuffered, null);
                    // Only the master client is asked to run Die on the old traffic driver, and
                    // selection then moves to the new driver.
                    TD.photonView.RPC("Die", RpcTarget.MasterClient, null);
                    player.SelectMe(New);
                }
                else //was doing this normally
                {

                    // Offline, a plain Instantiate copy is made and set up the same way, with
                    // ResourceStart and NewPlayerDriver called directly.
                    ResourceDriver New = Instantiate(player.Owner.resourceDrivers[player.rindex].gameObject, spot, Quaternion.identity).GetComponent<ResourceDriver>();
                    New.Owner = player.Owner;
                    New.player = player;
                    New.TEAM = player.Team;
                    New.wayPoints = TD.wayPoints;
                    player.rindex++;
                    New.House = player.safeHouse;
                    player.Drivers.Add(New);
                    New.inactiveTimer = 3;
                    New.ResourceStart();
                    player.SelectMe(New);
                    Manager.Instance.NewPlayerDriver();
                    // Offline, the old driver is not destroyed here; it is only flagged as not
                    // alive.
                    TD.alive = false;
                }
            }
        }
    }
    /// <summary>
    /// Same swap as the resource case, using defenseDrivers, dindex and DefenseStart; in the online
    /// branch Die is sent before NewPlayerDriver.
    /// </summary>
    private void LifeAndDeathTtD()
    {
        if (player.SelectedDriver)
        {
            if (player.SelectedDriver.GetComponent<TrafficDriver>())
            {
                TrafficDriver TD = player.SelectedDriver.GetComponent<TrafficDriver>();
                Vector3 spot = player.SelectedDriver.transform.position;
                if (PhotonNetwork.IsConnected)
                {
                    DefenseDriver New = PhotonNetwork.Instantiate(player.Owner.defenseDrivers[player.dindex].gameObject.name, spot, Quaternion.identity).GetComponent<DefenseDriver>();
                    New.Owner = player.Owner;
                    New.player = player;
                    New.TEAM = player.Team;
                    New.wayPoints = TD.wayPoints;
                    player.dindex++;
                    New.House = player.safeHouse;
                    player.Drivers.Add(New);
                    New.inactiveTimer = 3;
                    New.photonView.RPC("DefenseStart", RpcTarget.AllBuffered, null);
                    TD.photonView.RPC("Die", RpcTarget.MasterClient, null);
                    Manager.Instance.photonView.RPC("NewPlayerDriver", RpcTarget.AllBuffered, null);
                    player.SelectMe(New);
                }
                else //was doing this normally
                {

                    DefenseDriver New = Instantiate(player.Owner.defenseDrivers[player.dindex].gameObject, spot, Quaternion.identity).GetComponent<DefenseDriver>();
                    New.Owner = player.Owner;
                    New.player = player;
                    New.TEAM = player.Team;
                    New.wayPoints = TD.wayPoints;
                    player.dindex++;
                    New.House = player.safeHouse;
                    player.Drivers.Add(New);
                    New.inactiveTimer = 3;
                    New.DefenseStart();
                    player.SelectMe(New);
                    Manager.Instance.NewPlayerDriver();
                    TD.alive = false;
                }
                }
            }
        }
    /// <summary>
    /// Same swap as the resource case, using attackDrivers, aindex and AttackStart, with the same
    /// online call order as the resource swap.
    /// </summary>
    private void LifeAndDeathTtA()
    {
        if (player.SelectedDriver)
        {
            if (player.SelectedDriver.GetComponent<TrafficDriver>())
            {
                TrafficDriver TD = player.SelectedDriver.GetComponent<TrafficDriver>();
                Vector3 spot = player.SelectedDriver.transform.position;
                if (PhotonNetwork.IsConnected)
                {
                    AttackDriver New = PhotonNetwork.Instantiate(player.Owner.attackDrivers[player.aindex].gameObject.name, spot, Quaternion.identity).GetComponent<AttackDriver>();
                    New.Owner = player.Owner;
                    New.player = player;
                    New.TEAM = player.Team;
                    New.wayPoints = TD.wayPoints;
                    player.aindex++;
                    New.House = player.safeHouse;
                    player.Drivers.Add(New);
                    New.inactiveTimer = 3;
                    New.photonView.RPC("AttackStart", RpcTarget.AllBuffered, null);
                    Manager.Instance.photonView.RPC("NewPlayerDriver", RpcTarget.AllBuffered, null);
                    TD.photonView.RPC("Die", RpcTarget.MasterClient, null);
                    player.SelectMe(New);
                }
                else //was doing this normally
                {

                    AttackDriver New = Instantiate(player.Owner.attackDrivers[player.aindex].gameObject, spot, Quaternion.identity).GetComponent<AttackDriver>();
                    New.Owner = player.Owner;
                    New.player = player;
                    New.TEAM = player.Team;
                    New.wayPoints = TD.wayPoints;
                    player.aindex++;
                    New.House = player.safeHouse;
                    player.Drivers.Add(New);
                    New.inactiveTimer = 3;
                    New.AttackStart();
                    player.SelectMe(New);
                    Manager.Instance.NewPlayerDriver();
                    TD.alive = false;
                }
            }
        }
    }
    //Upgrade costs, if satisfied, the driver can be upgraded.
    private bool UpgradeCost(BaseDriver B, int v)
    {
        // The price is the current rank times 1000. It is checked against and taken from
        // ManagerCash before the rank rises, so each step costs 1000 more: rank 1 costs 1000, then
        // rank 2 costs 2000, and rank 0 costs nothing. The return value tells the caller whether
        // to apply the stat change.
        if (player.ManagerCash >= B.UpgradeRank[v] * 1000)
        {
            player.ManagerCash -= B.UpgradeRank[v] * 1000;
            B.UpgradeRank[v]++;
            return true;
        }
        else
        {
            // On failure the banner opens and the shared timer is set to 3, which also lengthens
            // any notification countdown already running.
            CantDoThat.SetActive(true);
            timer = 3;
            return false;
        }
    }
    //driver upgrade by one rank
    public void SpeedUpgrade()
    {
        if (player)
            player.Owner.PlaySounds(4);
        if (player.SelectedDriver)
        {
            BaseDriver B = player.SelectedDriver.GetComponent<BaseDriver>();
            if (UpgradeCost(B, 0))
            {
                // Each rank adds 0.75 to spd; the HUD speed text reads agent.speed, not spd.
                B.spd = B.spd + .75f;
            }

        }
    }
    //driver upgrade by one rank
    public void ToughnessUpgrade()
    {
        if (player)
            player.Owner.PlaySounds(4);
        if (player.SelectedDriver)
        {
            BaseDriver B = player.SelectedDriver.GetComponent<BaseDriver>();
            if (UpgradeCost(B, 1))
            {
                // Each rank adds 1 to Toughness, which the HUD shows as STR.
                B.Toughness++;
            }
        }
    }
    //driver upgrade by one rank
    public void CapacityUpgrade()
    {
        if (player)
            player.Owner.PlaySounds(4);
        if (player.SelectedDriver)
        {
            BaseDriver B = player.SelectedDriver.GetComponent<BaseDriver>();
            if (UpgradeCost(B, 2))
            {
                // Each rank adds 25 to the carrying limit shown as LMT.
                B.Limit = B.Limit + 25;
            }
        }
    }
    //driver upgrade by one rank
    public void ReUpUpgrade()
    {
        if (player)
            player.Owner.PlaySounds(4);
        if (player.SelectedDriver)
        {
            BaseDriver B = player.SelectedDriver.GetComponent<BaseDriver>();
            if (UpgradeCost(B, 3))
            {
                // Each rank takes 1 from reupTime, shown as SUP.
                B.reupTime = B.reupTime - 1;
            }
        }
    }
    //driver upgrade by one rank
    public void FuelUpgrade()
    {
      if (player)
            player.Owner.PlaySounds(4);
        if (player.SelectedDriver)
        {
            BaseDriver B = player.SelectedDriver.GetComponent<BaseDriver>();
            if (UpgradeCost(B, 4))
            {
                // Adds 50 to the tank and refills it, so a driver at 40 of 100 ends at 150 of 150.
                B.TotalGas = B.TotalGas + 50;
                B.CurrentGas = B.TotalGas;
            }
        }
    }
    //Help button panel to show tutorial panel, and have that begin the tutorial
    public void ActivateTutPanel()
    {
        // The button label tracks the panel, Hide while open and Help while closed.
        if (TutPanel.activeInHierarchy)
        {
            TutPanel.SetActive(false);
            HelpButtonText.text = "Help";
        }
        else
        {
            TutPanel.SetActive(true);
            HelpButtonText.text = "Hide";
            // The tutorial starts only while its step is still 0. It is looked up under the player
            // object, not through T.
            if (player.GetComponentInChildren<TutorialUI>() && player.GetComponentInChildren<TutorialUI>().STEPS == 0)
            {
                player.GetComponentInChildren<TutorialUI>().myStart();
            }
        }
    }
    /*AREA button - turned off
     sends the driver to continuously be autonomus mode.The driver will move about the city between spawns of hiests
     They will still go back and regear, and avoid  cops*/
    public void AreaButton()
    {
        if (player)
            player.Owner.PlaySounds(4);
        if (player.SelectedDriver)
        {
            // Auto toggles while Supply and Chasing are cleared; unlike Move and Main, the
            // player's order flags are left as they were.
            BaseDriver B = player.SelectedDriver.GetComponent<BaseDriver>();
            B.Supply = false;
            B.Chasing = false;
            B.Auto = !B.Auto;
            // At steps 5, 9 and 13 arrow 14 is hidden and the tutorial advances, the reverse of
            // what CollectButton does to that arrow at the same steps.
            if (T.STEPS == 5 || T.STEPS == 9 || T.STEPS == 13)
            {
                GetComponentInChildren<HelpArrows>().Arrows[14].SetActive(false);
                T.NextButton();
            }
        }
    }



}
