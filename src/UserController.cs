/*
 * When a scene object named Manager exists, stores Manager.Instance as Owner and this object in
 * the static Instance, then counts timer down to zero every frame.
 */
using Photon.Pun;
using UnityEngine;

public class UserController : MonoBehaviourPun
{

    public Manager Owner;
    public GameObject player;
    public float timer = 5;
    public static GameObject Instance;
    public bool P1;
    public bool P2;
    void Start()
    {
        if (GameObject.Find("Manager"))
        {
            this.Owner = Manager.Instance;
            Instance = gameObject;
            
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Both branches count timer down and clamp it at 0, so ownership of the PhotonView does
        // not change the countdown.
        if (photonView.IsMine)
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            if (timer < 0)
            {
                timer = 0;
            }
        }
        else
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            if (timer < 0)
            {
                timer = 0;
            }
          return;
        }

        
    }
}
