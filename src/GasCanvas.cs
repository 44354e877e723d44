/*
 * Drives the gas station's world-space panel: each frame it turns the panel toward the interacting
 * player, routes UI events through that player's camera, and while Selected shows the current
 * pack's fuel, seconds left and cars fueled. ReadyNow asks the GasStation singleton for a new
 * pack, through an RPC to the master when networked and directly otherwise.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class GasCanvas : MonoBehaviourPun
{
    public FacePlayer Look;
    public Text Quant;
    public Text Timer;
    public Text Cars;

    public bool Selected;
    public PlayerScript playerInteracting;
    public Canvas canvas;
    public void Close()
    {
        Selected = false;
    }

    void Start()
    {
        Look = GetComponentInChildren<FacePlayer>();
    }
    public void ReadyNow()
    {

        if (GasStation.Instance.photonView)
        {
            GasStation.Instance.photonView.RPC("SetReady", RpcTarget.MasterClient);
        }
        else
        {

            GasStation.Instance.SetReady();

        }
    }
    // Update is called once per frame
    void Update()
    {
       
        if (playerInteracting)
        {
            Look.FaceMe = playerInteracting;
            // A world-space canvas needs an event camera to receive clicks, so the interacting
            // player's camera is used.
            canvas.worldCamera = playerInteracting.mycam.GetComponent<Camera>();
        }
        else
        {
            canvas.worldCamera = null;
        }
        if (Selected)
        {
            canvas.enabled = true;
            if (GasStation.Instance.currentGasPack)
            {
                GasPack pack = GasStation.Instance.currentGasPack;
                Quant.text = pack.Fuel.ToString();
                // The timer is rounded to whole seconds for display; e.g. 12.6 shows as 13.
                Timer.text = Mathf.Round(GasStation.Instance.timer).ToString();
                Cars.text = pack.CarsFueled.ToString();
            }
            else
            {
                Quant.text = "";
                Timer.text = "";
                Cars.text = "";
            }


        }
        
        else
        {
            canvas.enabled = false;
        }


    }
}
