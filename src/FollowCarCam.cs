/*
 * Keeps a camera trained on the car the player has selected, and destroys the camera once there is
 * no selection or the selection is a different car. Each frame it faces the target and, while more
 * than 5 units away, closes 1% of the horizontal gap, keeping its own height.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.AI;

public class FollowCarCam : MonoBehaviour
{
    public PlayerScript player;

    public GameObject Target;
    public float Difference;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        if (player.SelectedDriver)
        {
            // With no Target set, the camera neither moves nor destroys itself.
            if (Target)
            {
                if(player.SelectedDriver == Target.gameObject)
                {
                    Difference = Vector3.Distance(transform.position, Target.transform.position);
                    transform.LookAt(Target.transform.position, Vector3.up);
                    if (Difference > 5)
                    {
                        Vector3 targetSpot = new Vector3(Target.transform.position.x, transform.position.y, Target.transform.position.z);
                        transform.position = Vector3.Lerp(transform.position, targetSpot, 0.01f);
                    }
                }
                else
                {
                    Destroy(gameObject);
                }


            }
        }
        else
        {
            Destroy(gameObject);
        }
    }


}
