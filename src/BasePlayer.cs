/*
 * Holds a player's state: the drivers they own, their selection and HUD references, team, cash,
 * score, driver limit and request flags. It declares data only and has no behaviour.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class BasePlayer : MonoBehaviourPun
{
    public static GameObject LocalPlayerInstance;
    public Manager Owner;
    public HUDManager hud; 
    public PlayerManager PM;
    public FindNPC cam;
    public FindNPC con;
    public PhotonView PV;


    /// <summary>
    /// BaseDriver.ReduceCount removes a driver from this list when the driver belongs to this
    /// player.
    /// </summary>
    public List<BaseDriver> Drivers;
    public GameObject WayPoints;
    public SafeHouse safeHouse;
    public GameObject SelectedDriver;
    public GameObject SelectedClient;
    public ClientCanvas ActiveCanvas;

    // NAME
    public string Name;

    // Index -- for whatever driver
    public int rindex;
    public int aindex;
    public int dindex; 
    
    public int DriverLimit = 7;
    public int DriverCount;

    public int Team;
    public int ManagerCash;
    public int ManagerScore;

    public bool moveButton;
    public bool mainButton;
    public bool raidRequested;
    public bool callForBackup;
    public bool inspectionRequest;
    public bool cameraSet;
    public bool online;

    
    public GameObject mycam;
    public GameObject hudobj;
    public Vector3 SmoothSpot;
    public Quaternion SmoothRot;
}
