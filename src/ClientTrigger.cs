/*
 * Destroys this trigger once the owner's patience timer for its slot drops below zero.
 */
using UnityEngine;

public class ClientTrigger : MonoBehaviour
{
    public BaseClient Owner;
    public int ClientID;
    public float timer;

    // Update is called once per frame
    void Update()
    {
        timer = Owner.patiencetimer[ClientID];
        if (timer < 0)
        {
            Destroy(this.gameObject);
        }
    }
}
