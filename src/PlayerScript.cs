/*
 * Runs one commander in a match: it builds the HUD and cameras, reads the mouse and hotkeys each
 * frame, and turns them into orders for drivers and clients. Start takes one of three paths: an
 * online copy this client owns, an online copy owned by someone else, or offline play. After that,
 * Update sends the owned or offline copy through CursorChange and Inputs, while remote copies only
 * ease toward the position and rotation received in OnPhotonSerializeView. Inputs runs
 * DriversCheck, indexCheck, RayFunc and HotKeys in that order, then copies cash to the manager and
 * refreshes both cameras and the HUD. The mode flags mainButton, moveButton, raidRequested and
 * inspectionRequest choose the cursor and what a click means, and each is cleared once its order
 * is issued.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using UnityEngine.EventSystems;
/// <summary>
/// Implements IPunObservable so Photon calls OnPhotonSerializeView to stream this player's name,
/// transform, cash, score and team.
/// </summary>
public class PlayerScript : BasePlayer, IPunObservable
{
    /// <summary>
    /// Wraps the three cycling indexes back to zero once they pass their top value, so rindex stays
    /// 0 to 2 and aindex and dindex stay 0 to 1; for example, rindex 3 becomes 0. Only values above
    /// the limit are reset.
    /// </summary>
    private void indexCheck()
    {
        if (rindex > 2)
            rindex = 0;
        if (aindex > 1)
            aindex = 0;
        if (dindex > 1)
            dindex = 0;
    }
    public float timer = 20f;
    /// <summary>
    /// Sets up the player once: the name, links to the manager and PM, the driver list, then either
    /// the networked or the offline HUD and camera setup, and finally starts both camera
    /// controllers.
    /// </summary>
    public void Start()
    {
        // Online players take their Photon nickname; offline play uses a fixed name.
        if (PhotonNetwork.IsConnected)
        {
            Name = PhotonNetwork.NickName;
        }
        else
        {
            Name = "Savage";
        }

        Owner = Manager.Instance;
        PM.Owner = this; //sets pm owner
        // DriverLimit only sets the initial capacity, so the list can still grow past it.
        Drivers = new List<BaseDriver>(DriverLimit);
        // A networked copy owned by another client only stores PV here; it gets no HUD and no hud
        // on cam or con, which matters because Update never calls Inputs for it.
        if (photonView)
        {
            PV = photonView;

            if (photonView.IsMine)
            {
                //liveFeed1
                Owner.LiveCam0.enabled = false;
                //spawn hud
                Instantiate(hudobj, transform);
                // Picks up the HUDManager on the prefab just spawned as a child of this object;
                // later code on this path uses hud without further null checks.
                hud = GetComponentInChildren<HUDManager>();
                hud.player = this;
                //waypoint hud assignment
                for (int i = 0; i < Owner.AllWayPoints[0].transform.childCount; i++)
                {
                    // Every child of the first waypoint group is given this HUD, so each child
                    // needs a WayPointScript or GetComponent returns null and the assignment
                    // throws.
                    Owner.AllWayPoints[0].transform.GetChild(i).GetComponent<WayPointScript>().hud = hud;
                }
                cameraSet = true;
                LocalPlayerInstance = this.gameObject;
                online = true;
                //camera ID numbers
                cam.hud = hud;
                con.hud = hud;
                // Both camera controllers take this player's team as their ID; Inputs keeps them
                // in sync with Team every frame.
                cam.ID = con.ID = Team;
                if (hud)
                {
                    hud.hudStart();
                }


                // Needs a chatManager on the same GameObject; chat is started only for the owned
                // networked player.
                GetComponent<chatManager>().ChatStart();
            }
        }
        else
        {
            // The offline path repeats the owned setup, and adds the tutorial panel and a fixed
            // team.
            Instantiate(hudobj, transform);
            hud = GetComponentInChildren<HUDManager>();
            hud.player = this;
            //waypoint hud assignment
            for (int i = 0; i < Owner.AllWayPoints[0].transform.childCount; i++)
            {
                Owner.AllWayPoints[0].transform.GetChild(i).GetComponent<WayPointScript>().hud = hud;
            }
            hud.hudStart();
            hud.ActivateTutPanel(); //tutorial purposes
            online = false;
            //camera ID numbers
            cam.ID = con.ID = Team = 1;
            cam.hud = hud;
            con.hud = hud;
            cameraSet = true;
            Debug.Log("NOT HERE");
        }

        // Runs for every copy, including remote networked ones whose cam and con never received a
        // hud.
        cam.dStart();
        con.dStart();
        // In offline play photonView is null, so both controllers get a null PV.
        cam.PV = con.PV = photonView;
    }
    /// <summary>
    /// Per-frame work for the owned or offline player; the order matters because DriversCheck
    /// renumbers drivers before the ray and hotkey handlers act on them.
    /// </summary>
    private void Inputs()
    {
        // The player camera is active only when Start has set cameraSet.
        mycam.SetActive(cameraSet);
        DriversCheck();
        indexCheck();
        RayFunc(); //method of the same name
        HotKeys(); //method of the same name
        // Team 0 means no side yet, so cash, camera IDs and the HUD are not refreshed and the HUD
        // update is skipped.
        if (Team != 0)
        {
            if (Team == 1)
            {
                // Team 1 mirrors its cash into p1Cash and team 2 into p2Cash; any other nonzero
                // team writes neither.
                Owner.p1Cash = ManagerCash;
            }
            if (Team == 2)
            {
                Owner.p2Cash = ManagerCash;
            }
            cam.ID = Team;
            con.ID = Team;

            cam.EyesUpdate();
            con.EyesUpdate();
            hud.hudUpdate();
        }
    }
    /// <summary>
    /// Checks the flags in a fixed priority: move, then attack/support, then raid, then inspection,
    /// else normal. If two are set, the earlier one wins. cursorTexture needs at least five
    /// entries, indexed 0 to 4.
    /// </summary>
    private void CursorChange() //this function makes sure the player knows the current state of the selected unit controls
    {
        if (moveButton)
        {
            Cursor.SetCursor(cursorTexture[1], hotSpot, CursorMode.Auto);//move
        }
        else if (mainButton)
        {
            Cursor.SetCursor(cursorTexture[2], hotSpot, CursorMode.Auto);//attack support
        }
        else if (raidRequested)
        {
            Cursor.SetCursor(cursorTexture[4], hotSpot, CursorMode.Auto);//raid
        }
        else if (inspectionRequest)
        {
            Cursor.SetCursor(cursorTexture[3], hotSpot, CursorMode.Auto);//inspection
        }
        else
        {
            Cursor.SetCursor(cursorTexture[0], hotSpot, CursorMode.Auto);//normal
        }
    }
    /// <summary>
    /// Offset of the click point inside the cursor texture; zero puts it at the texture's top-left
    /// corner.
    /// </summary>
    public Vector2 hotSpot = Vector2.zero;
    /// <summary>
    /// Maps single key presses to HUD actions. GetKeyDown fires once on the frame the key goes
    /// down, so holding a key does not repeat the action.
    /// </summary>
    private void HotKeys()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            hud.ActivateDriversPanel();
        }
        if (Input.GetKeyDown(KeyCode.I))
        {
            hud.ActivateClientPanel();
        }
        if (Input.GetKeyDown(KeyCode.O))
        {
            hud.TerritoryButton();
        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            hud.ActivateOptionsPanel();
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            hud.ChangetoResource();
        }
        if (Input.GetKeyDown(KeyCode.F))
        {
            hud.ChangetoAttacker();
        }
        if (Input.GetKeyDown(KeyCode.V))
        {
            hud.ChangetoDefender();
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            hud.MainButton();
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            hud.AreaButton();
        }
        if (Input.GetKeyDown(KeyCode.T))
        {
            hud.CollectButton();
        }
        if (Input.GetKeyDown(KeyCode.X))
        {
            hud.ActivateStorePanel();
        }
        // Z clears both the selected driver and the selected client, calling Deselected on each
        // before dropping the reference.
        if(Input.GetKeyDown(KeyCode.Z))
        {
            if (SelectedDriver)
            {
                SelectedDriver.GetComponent<BaseDriver>().Deselected();
                SelectedDriver = null;
            }
            if (SelectedClient)
            {
                SelectedClient.GetComponent<BaseClient>().Deselected();
                SelectedClient = null;
            }
        }

        // F1 to F7 pick driver slots 0 to 6, but only while the driver panel is showing in the
        // hierarchy.
        if (Input.GetKeyDown(KeyCode.F1) && hud.DriverPanel.activeInHierarchy)
        {
            hud.DriverButton(0);
        }
        if (Input.GetKeyDown(KeyCode.F2) && hud.DriverPanel.activeInHierarchy)
        {
            hud.DriverButton(1);
        }
        if (Input.GetKeyDown(KeyCode.F3) && hud.DriverPanel.activeInHierarchy)
        {
            hud.DriverButton(2);
        }
        if (Input.GetKeyDown(KeyCode.F4) && hud.DriverPanel.activeInHierarchy)
        {
            hud.DriverButton(3);
        }
        if (Input.GetKeyDown(KeyCode.F5) && hud.DriverPanel.activeInHierarchy)
        {
            hud.DriverButton(4);
        }
        if (Input.GetKeyDown(KeyCode.F6) && hud.DriverPanel.activeInHierarchy)
        {
            hud.DriverButton(5);
        }
        if (Input.GetKeyDown(KeyCode.F7) && hud.DriverPanel.activeInHierarchy)
        {
            hud.DriverButton(6);
        }
    }
    /// <summary>
    /// Casts one ray from the player camera through the mouse, up to 200 units, and acts on the
    /// first collider hit. The branches are an else-if chain tested in order: traffic, defense,
    /// attack, resource, cop, client, waypoint. Hovering alone highlights possible targets every
    /// frame, and a left click not over UI issues the order.
    /// </summary>
    private void RayFunc()
    {

        RaycastHit hit;
        // Needs a Camera component on mycam; a miss within 200 units does nothing this frame.
        if (Physics.Raycast(mycam.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hit, 200))
        {
            //selection checks
            if (hit.collider.GetComponent<TrafficDriver>())
            {
                // The IsPointerOverGameObject check stops clicks on HUD buttons from also
                // selecting objects in the world behind them.
                if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
                {
                    var car = hit.collider.GetComponent<TrafficDriver>();
                    SelectMe(car);
                    Owner.PlaySounds(4);
                }
            }
            else if (hit.collider.GetComponent<DefenseDriver>())
            {
                // With attack/support mode on, a defense driver is only a target, and only a
                // selected cop can act on it; otherwise a click simply selects it.
                if (mainButton)
                {
                    if (SelectedDriver)
                    {
                        if (SelectedDriver.GetComponent<BadCopDriver>())
                        {
                            var target = hit.collider.GetComponent<DefenseDriver>();
                            var selected = SelectedDriver.GetComponent<BadCopDriver>();
                            // A cop compares the player's Team, while the defense and attack
                            // branches below compare the selected driver's own TEAM.
                            if (Team != target.TEAM)
                            {
                                target.HighLighted(Color.red);
                                if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
                                {
                                    // Networked games send the log entry to the master client by
                                    // RPC; offline it is written straight to the local
                                    // notifications. The last argument is 0 for hostile targets.
                                    if (photonView)
                                    {
                                        Manager.Instance.photonView.RPC("PermaLogAdd", RpcTarget.MasterClient, selected.Name, target.Name, 0);
                                    }
                                    else
                                    {
                                        Manager.Instance.notifications.PermaLogAdd(selected.Name, target.Name, 0);
                                    }
                                    
                                    // Sends the selected driver to chase: it is recolored cyan,
                                    // given the target, its current path is cleared, and its speed
                                    // is set to 7. Clearing mainButton ends attack mode, so the
                                    // next click selects again.
                                    selected.HighLighted(Color.cyan);
                                    selected.Chasing = true;
                                    selected.Target = target;
                                    selected.agent.ResetPath();
                                    selected.agent.speed = 7f;
                                    mainButton = false;
                                    Owner.PlaySounds(3);
                                }
                            }
                        }
                    }
                }
                else if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
                {
                    var driver = hit.collider.GetComponent<DefenseDriver>();
                    SelectMe(driver);
                }
            }
            else if (hit.collider.GetComponent<AttackDriver>())
            {
                if (mainButton)
                {
                    if (SelectedDriver)
                    {
                        if (SelectedDriver.GetComponent<DefenseDriver>())
                        {
                            var target = hit.collider.GetComponent<AttackDriver>();
                            var selected = SelectedDriver.GetComponent<DefenseDriver>();
                            if (selected.TEAM != target.TEAM)
                            {
                                target.HighLighted(Color.red);
                                if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
                                {
                                    if (photonView)
                                    {
                                        Manager.Instance.photonView.RPC("PermaLogAdd", RpcTarget.MasterClient, selected.Name, target.Name, 0);
                                    }
                                    else
                                    {
                                        Manager.Instance.notifications.PermaLogAdd(selected.Name, target.Name, 0);
                                    }

                                    selected.HighLighted(Color.cyan);
                                    selected.Chasing = true;
                                    selected.Target = target;
                                    selected.agent.ResetPath();
                                    selected.agent.speed = 7f;
                                    mainButton = false;
                                    Owner.PlaySounds(3); 
                                }
                            }
                        }
                        // A separate if, not an else: a selected object carrying both
                        // DefenseDriver and BadCopDriver would issue both orders on one click.
                        if (SelectedDriver.GetComponent<BadCopDriver>())
                        {
                            var target = hit.collider.GetComponent<AttackDriver>();
                            var selected = SelectedDriver.GetComponent<BadCopDriver>();
                            if (Team != target.TEAM)
                            {
                                target.HighLighted(Color.red);
                                if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
                                {
                                    if (photonView)
                                    {
                                        Manager.Instance.photonView.RPC("PermaLogAdd", RpcTarget.MasterClient, selected.Name, target.Name, 0);
                                    }
                                    else
                                    {
                                        Manager.Instance.notifications.PermaLogAdd(selected.Name, target.Name, 0);
                                    }
                                    selected.HighLighted(Color.cyan);
                                    selected.Chasing = true;
                                    selected.Target = target;
                                    selected.agent.ResetPath();
                                    selected.agent.speed = 7f;
                                    mainButton = false;
                                    Owner.PlaySounds(3);
                                }
                            }
                        }
                    }
                }
                else if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
                {
                    var driver = hit.collider.GetComponent<AttackDriver>();
                    SelectMe(driver);
                }
            }
            else if (hit.collider.GetComponent<ResourceDriver>())
            {
                if (mainButton)
                {
                    if (SelectedDriver)
                    {
                        if (SelectedDriver.GetComponent<DefenseDriver>())
                        {
                            var target = hit.collider.GetComponent<ResourceDriver>();
                            var selected = SelectedDriver.GetComponent<DefenseDriver>();
                            // This is the one friendly case: a defense driver may escort a
                            // same-team resource driver. The target is highlighted blue and stored
                            // in Friendly rather than Target.
                            if (selected.TEAM == target.TEAM)
                            {
                                target.HighLighted(Color.blue);
                                if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
                                {
                                    if (photonView)
                                    {
                                        // The friendly escort logs with 2 instead of 0.
                                        Manager.Instance.photonView.RPC("PermaLogAdd", RpcTarget.MasterClient, selected.Name, target.Name, 2);
                                    }
                                    else
                                    {
                                        Manager.Instance.notifications.PermaLogAdd(selected.Name, target.Name, 2);
                                    }

                                    selected.HighLighted(Color.cyan);
                                    selected.Chasing = true;
                                    selected.Friendly = target;
                                    selected.agent.ResetPath();
                                    selected.agent.speed = 7f;
                                    mainButton = false;
                                    Owner.PlaySounds(3);
                                }
                            }
                        }
                        if (SelectedDriver.GetComponent<AttackDriver>())
                        {
                            var target = hit.collider.GetComponent<ResourceDriver>();
                            var selected = SelectedDriver.GetComponent<AttackDriver>();
                            // An attack driver may only chase a resource driver from another team.
                            if (selected.TEAM != target.TEAM)
                            {
                                target.HighLighted(Color.red);
                                if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
                                {
                                    if (photonView)
                                    {
                                        Manager.Instance.photonView.RPC("PermaLogAdd", RpcTarget.MasterClient, selected.Name, target.Name, 0);
                                    }
                                    else
                                    {
                                        Manager.Instance.notifications.PermaLogAdd(selected.Name, target.Name, 0);
                                    }

                                    selected.HighLighted(Color.cyan);
                                    selected.Chasing = true;
                                    selected.Target = target;
                                    selected.agent.ResetPath();
                                    selected.agent.speed = 7f;
                                    mainButton = false;
                                    Owner.PlaySounds(3);
                                }
                            }
                        }
                    }
                }
                else if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
                {
                    var driver = hit.collider.GetComponent<ResourceDriver>();
                    SelectMe(driver);
                }
            }
            else if (hit.collider.GetComponent<BadCopDriver>())
            {
                if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
                {
                    var cop = hit.collider.GetComponent<BadCopDriver>();
                    // A click selects a cop only if it is not already selected, so clicking a
                    // selected cop again does nothing.
                    if (!cop.Selected)
                    {
                        SelectMe(cop);
                        cop.HighLighted(Color.yellow);
                        cop.player = this;
                        if (photonView)
                        {
                            // Networked play runs the interaction timer on every client by RPC;
                            // offline it is called directly.
                            cop.photonView.RPC("interactionTimerinfo", RpcTarget.All);
                        }
                        else
                        {
                            cop.interactionTimerinfo();
                        }
                        hud.ActivateCopPanel();
                        Owner.PlaySounds(5);
                        // Returns straight away so the rest of the frame's ray handling ends here.
                        return;
                    }
                }
            }
            else if (hit.collider.GetComponentInParent<BaseClient>()) //client base selection
            {
                // The client branch uses GetComponentInParent, so a hit on any child collider of a
                // client's hierarchy counts.
                if (SelectedDriver)
                {
                    if (SelectedDriver.GetComponent<BadCopDriver>())
                    {
                        // Unlike inspection, the raid needs no click: as soon as the ray hits a
                        // client while a cop is selected and raidRequested is set, Raid runs and
                        // the flag is cleared.
                        if (raidRequested)
                        {
                            SelectedDriver.GetComponent<BadCopDriver>().Raid();
                            raidRequested = false;
                            Owner.PlaySounds(3);
                        }
                        // An inspection sends the selected cop toward the client's first child
                        // transform and records it as the suspect.
                        if (inspectionRequest && Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
                        {
                            var cop = SelectedDriver.GetComponent<BadCopDriver>();
                            var client = hit.collider.GetComponentInParent<BaseClient>();
                            cop.SuspectedClient = client;
                            client.HighLighted(Color.blue);
                            cop.agent.ResetPath();
                            cop.agent.destination = client.transform.GetChild(0).position;
                            inspectionRequest = false;
                            Owner.PlaySounds(3);
                        }
                    }
                }
                // This click check runs even after an inspection was issued above, so the same
                // click also selects the client and points the client canvas at it.
                if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
                {
                    var client = hit.collider.GetComponentInParent<BaseClient>();
                    hud.GetComponent<ClientCanvas>().Owner = client;
                    hud.GetComponent<ClientCanvas>().id = 0;
                    hud.GetComponent<ClientCanvas>().playerInteracting = this;
                    SelectMe(client);
                    Owner.PlaySounds(4);
                }
            }
            else if (hit.collider.GetComponent<WayPointScript>())
            {
                var wayPoint = hit.collider.GetComponent<WayPointScript>();
                // In move mode, hovering lights the waypoint yellow for 5 seconds, and a click
                // with a driver selected marks it red for 15 and sends the driver there.
                if (moveButton)
                {
                    wayPoint.SetSelected(true, Color.yellow);
                    wayPoint.SetTimer(5f);
                    Debug.Log("waypoint");
                    if (SelectedDriver)
                    {
                        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
                        {
                            wayPoint.SetSelected(true, Color.red);
                            wayPoint.SetTimer(15f);
                            // Flags the driver as en route and not stopped, then clears its old
                            // path before setting the new spot, so stale navigation does not
                            // override the order.
                            SelectedDriver.GetComponent<BaseDriver>().inRoute = true;
                            SelectedDriver.GetComponent<BaseDriver>().IsStopped = false;
                            SelectedDriver.GetComponent<BaseDriver>().agent.ResetPath();
                            SelectedDriver.GetComponent<BaseDriver>().SetMoveSpot(wayPoint.transform.position);
                            moveButton = false;
                            Owner.PlaySounds(3);
                        }


                    }
                }
            }

        }
    }
    /// <summary>
    /// Splits behavior three ways: the owned networked copy and offline play read input, and a
    /// remote networked copy only smooths toward the streamed transform.
    /// </summary>
    private void Update()
    {
        if (photonView)
        {
            // On networked copies, points this player's FacePlayer child at the first object
            // tagged Player, unless that object is this one.
            if(GameObject.FindGameObjectWithTag("Player") && GameObject.FindGameObjectWithTag("Player") != gameObject)
            {
                GetComponentInChildren<FacePlayer>().FaceMe = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
            }
            if (photonView.IsMine)
            {
                // Once makes the win/loss panel open a single time after the manager reports a
                // winner.
                if (Owner.Winner != 0 && !Once)
                {
                    //win loss panel
                    Once = true;
                    hud.WinLossPanel.SetActive(true);
                }
                CursorChange();
                Inputs();
            }
            else //online sync
            {
                // Closes a share of the remaining gap each frame equal to deltaTime times 10. At
                // 60 fps that is about one sixth, so a copy 6 units behind moves about 1 unit this
                // frame.
                transform.position = Vector3.Lerp(transform.position, SmoothSpot, Time.deltaTime * 10);
                transform.rotation = Quaternion.Lerp(transform.rotation, SmoothRot, Time.deltaTime * 10);
            }
        }
        else
        {
            if (Owner.Winner != 0 && !Once)
            {
                Once = true;
                hud.WinLossPanel.SetActive(true);
            }
            CursorChange();
            Inputs();
        }

    }
    //Selection functions------------------------------------------------------
    private void DriversCheck()
    {
        // Renumbers every driver by its place in the list, so three drivers get ids 0, 1 and 2 and
        // DriverCount becomes 3; an empty list gives 0.
        var count = 0;
        foreach (var driver in Drivers)
        {
            if (Drivers.Contains(driver))
            {
                driver.id = count;
                count++;
            }
        }
        DriverCount = count;
    }
    /// <summary>
    /// Clears the current client and driver selection first, so picking an enemy-team driver leaves
    /// nothing selected. Every successful pick spawns a new follow camera 3 units above the driver.
    /// </summary>
    public void SelectMe(BaseDriver D)
    {
        // The client is told it is deselected, but SelectedClient itself is kept.
        if (SelectedClient)
        {
            SelectedClient.GetComponent<BaseClient>().Deselected();
        }
        if (SelectedDriver)
        {
            SelectedDriver.GetComponent<BaseDriver>().Deselected();
            SelectedDriver = null;
        }
        // True only when D itself is the TrafficDriver or BadCopDriver on its object; these two
        // are selectable whatever their team and play no selection sound.
        if (D == D.gameObject.GetComponent<TrafficDriver>() || D == D.gameObject.GetComponent<BadCopDriver>())
        {
            Vector3 myPos = new Vector3(D.transform.position.x, D.transform.position.y + 3, D.transform.position.z);
            var followCam = Instantiate(DriverCam, myPos, Quaternion.identity).GetComponent<FollowCarCam>();
            followCam.player = this;
            followCam.Target = D.gameObject;
            D.Selected = true;
            SelectedDriver = D.gameObject;
            D.OnlyOneSelected();
            return;
        }
        // Other drivers are selected only if they are on the player's team; Sounds needs at least
        // four entries for index 3.
        if (Team == D.TEAM)
        {
            Vector3 myPos = new Vector3(D.transform.position.x, D.transform.position.y + 3, D.transform.position.z);
            var followCam = Instantiate(DriverCam, myPos, Quaternion.identity).GetComponent<FollowCarCam>();
            followCam.player = this;
            followCam.Target = D.gameObject;
            D.Sounds[3].Play();
            D.Selected = true;
            SelectedDriver = D.gameObject;
            D.OnlyOneSelected();
        }
    }
    /// <summary>
    /// Selects a client, sets up the client canvas for it, and shows that canvas. The selected
    /// driver is not touched, so a driver and a client can stay selected together.
    /// </summary>
    public void SelectMe(BaseClient C)
    {
        if (SelectedClient)
        {
            SelectedClient.GetComponent<BaseClient>().Deselected();
        }
        C.Selected = true;
        SelectedClient = C.gameObject;
        C.OnlyOneSelected();
        hud.GetComponent<ClientCanvas>().Owner = C;
        hud.GetComponent<ClientCanvas>().id = 0;
        hud.GetComponent<ClientCanvas>().playerInteracting = this;
        hud.ClientCanvas.SetActive(true);
    }

    //-------------------------------------------------------------------------
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Nothing is streamed in offline mode. The reader must take the values in the same order
        // and types as the writer: string, Vector3, Quaternion, then three ints.
        if (!PhotonNetwork.OfflineMode)
        {
            if (stream.IsWriting)
            {
                stream.SendNext(Name);
                stream.SendNext(transform.position);
                stream.SendNext(transform.rotation);
                stream.SendNext(ManagerCash);
                stream.SendNext(ManagerScore);
                stream.SendNext(Team);
            }
            else if (stream.IsReading)
            {
                Name = (string)stream.ReceiveNext();
                // The received transform goes into SmoothSpot and SmoothRot rather than onto the
                // object, and Update then eases toward it.
                SmoothSpot = (Vector3)stream.ReceiveNext();
                SmoothRot = (Quaternion)stream.ReceiveNext();
                ManagerCash = (int)stream.ReceiveNext();
                ManagerScore = (int)stream.ReceiveNext();
                Team = (int)stream.ReceiveNext();
            }
        }
    }

    /// <summary>
    /// Indexed 0 normal, 1 move, 2 attack/support, 3 inspection, 4 raid by CursorChange.
    /// </summary>
    public Texture2D[] cursorTexture;
    public bool Once;

    /// <summary>
    /// Prefab spawned on each driver selection; it must carry a FollowCarCam.
    /// </summary>
    public GameObject DriverCam;
}
