/*
 * Client marker that destroys itself 31.5 seconds after it starts, or 1.5 seconds after its client
 * slot is marked purchased.
 */
using UnityEngine;

public class ChangeItem : MonoBehaviour
{
    public float timer; 
    public BaseClient Owner;
    public int clientID;

    void Start()
    {
        timer = 31.5f;
    }
    void Update()
    {
        if(Owner.Purchased[clientID])
        {
            timer = 1.5f;
        }
        timer -= Time.deltaTime;
        if(timer < 0)
        {
            Destroy(gameObject);
        }
    }
}
