/*
 * Destroys its object about three seconds after Start. The timer is synced, so a copy that
 * receives values follows the sender's countdown.
 */
using UnityEngine;
using Photon.Pun;
public class EffectController : MonoBehaviourPun, IPunObservable
{
    public float timer;

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.IsWriting)
        {
            stream.SendNext(timer);
        }
        else if (stream.IsReading)
        {
            // A received value replaces the local countdown.
            timer = (float)stream.ReceiveNext();
        }
    }
    void Start()
    {
        timer = 3;
        
    }

    void Update()
    {
        timer -= Time.deltaTime;
        if (timer < 0)
        {
            Destroy(this.gameObject);
        }
    }

   
}
