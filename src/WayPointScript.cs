/*
 * Lights a waypoint while it is selected and turns the light off when its timer runs out.
 * SetSelected sets the colour and the flag, and SetTimer sets the duration. Update counts down
 * only while Owner is set: on the owning client when a PhotonView exists, and on every client
 * otherwise.
 */
using Photon.Pun;
using UnityEngine;

public class WayPointScript : MonoBehaviourPun
{
    public Manager Owner;
    public HUDManager hud;
    public BoxCollider[] Npcs;
    public GameObject[] Adjacent = new GameObject[3];

    private bool selected = false;
    private float timer = 0;
    public void WayPointStart()
    {
        this.gameObject.GetComponent<Light>().enabled = false;
    }
    public void LightsON(bool v)
    {
        this.gameObject.GetComponent<Light>().enabled = v;
    }
    public void TurnColliderOnOff(bool v)
    {
        this.gameObject.GetComponent<SphereCollider>().enabled = v;
    }
    private void Update()
    {
        if(Owner)
        {
            if(photonView)
            {
                if (photonView.IsMine)
                {
                    if (selected)
                    {
                        LightsON(true);
                        timer -= Time.deltaTime;
                        // With the timer already at 0, the light goes on and off again within the
                        // same frame.
                        if (timer < 0)
                        {
                            LightsON(false);
                            timer = 0;
                            selected = false;
                        }
                    }
                }
            }
            else
            {
                if (selected)
                {
                    LightsON(true);
                    timer -= Time.deltaTime;
                    if (timer < 0)
                    {
                        LightsON(false);
                        timer = 0;
                        selected = false;
                    }
                }
            }
           
        }
    }
    /// <summary>
    /// The colour is applied immediately, but the light itself turns on only in the next Update
    /// that runs the countdown.
    /// </summary>
    public void SetSelected(bool v, Color c)
    {
        this.gameObject.GetComponent<Light>().color = c;
        selected = v;
        
    }
    public void SetTimer(float v)
    {
        timer = v;
    }
}
