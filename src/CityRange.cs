/*
 * Grows and shrinks a city's houses as the local player enters and leaves this trigger. Start
 * flattens the first child to zero height. While the player is inside, Update activates that child
 * and the fourth child, then eases the houses toward full height. While the player is outside, it
 * eases them back to zero and deactivates both once they are flat. Enterd, set by the trigger
 * callbacks, is the only input.
 */
using UnityEngine;

public class CityRange : MonoBehaviour
{
    public GameObject Houses;
    public GameObject Devices;
    public PlayerScript Player;
    public Vector3 Grown = Vector3.one;
    /// <summary>
    /// Only the y axis collapses, so flattened houses keep their footprint.
    /// </summary>
    public Vector3 ZeroScale = new Vector3(1,0,1);
    public bool Enterd;
    void Start()
    {
        
        Houses = transform.GetChild(0).gameObject;
        Devices = transform.GetChild(3).gameObject;
        Houses.transform.localScale = ZeroScale;
        

    }

    // Update is called once per frame
    void Update()
    {
        if(Houses.transform.localScale.y == 0 && Enterd)
        {
            Houses.SetActive(true);
            Devices.SetActive(true);
        }

        if(Houses.activeInHierarchy && Devices.activeInHierarchy)
        {
            if(Houses.transform.localScale.y != 1 && Enterd)
            {
                // Covers 3.5% of the remaining gap each frame: height 0 becomes 0.035, then about
                // 0.069. The snap above 0.998 ends the otherwise endless approach.
                Houses.transform.localScale = Vector3.Lerp(Houses.transform.localScale, Grown , .035f);
                if(Houses.transform.localScale.y > .998)
                {
                    Houses.transform.localScale = Grown;
                }
            }
            if(Houses.transform.localScale.y > 0 && !Enterd)
            {
                Houses.transform.localScale = Vector3.Lerp(Houses.transform.localScale, ZeroScale , .035f);
                // The snap below 0.002 sets height exactly to zero, which lets the reactivation
                // check in the first block match on re-entry.
                if(Houses.transform.localScale.y < .002)
                {
                    Houses.transform.localScale = ZeroScale;
                    Houses.SetActive(false);
                    Devices.SetActive(false);
                }
            }
        }
        



    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<PlayerScript>())
        {   
            // Online, only the local player's own PlayerScript counts; a PlayerScript without a
            // PhotonView always counts, for offline play.
            if(other.GetComponent<PlayerScript>().photonView)
            {
                if(other.GetComponent<PlayerScript>().photonView.IsMine)
                {
                     Enterd = true;
                }
            }
            else
            {
                Enterd = true;
            }
           
            
            
        }
        




    }

    private void OnTriggerExit(Collider other)
    {
        
        
        if (other.GetComponent<PlayerScript>())
        {
            if(other.GetComponent<PlayerScript>().photonView)
            {
                if(other.GetComponent<PlayerScript>().photonView.IsMine)
                {
                    Enterd = false;
                }
            }
            else
            {
                Enterd = false;
            }
         
            
        }
    }
}
