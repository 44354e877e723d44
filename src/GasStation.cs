/*
 * Times the spawning of gas packs and syncs readiness, the countdown and the last fuel amount over
 * Photon. GasStart must run first to set the singleton and a 30-second first countdown, and
 * GasUpdate is then driven each frame. When the countdown runs out, or a ready request is
 * accepted, SpawnPack restarts the countdown at 60 and refills currentGasPack with a random
 * amount.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
public class GasStation : MonoBehaviourPun, IPunObservable
{
    public static GasStation Instance;
    public float timer;
    public float readyTimer;
    public int GasAmount;
    public GasPack currentGasPack;
    public bool Started;
    public bool readyNow;
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.IsWriting)
        {
            stream.SendNext(readyNow);
            stream.SendNext(timer);
            stream.SendNext(GasAmount);
        }
        else if (stream.IsReading)
        {
            this.readyNow = (bool)stream.ReceiveNext();
            this.timer = (float)stream.ReceiveNext();
            this.GasAmount = (int)stream.ReceiveNext();
        }
    }
    public void GasStart()
    {
        Instance = this;
        timer = 30;
        Started = true;
    }
    [PunRPC]
    void SpawnPack()
    {
        timer = 60;
        // Random.Range with int bounds excludes the maximum, so GasAmount is 100 to 499.
        GasAmount = Random.Range(100 ,500);
        currentGasPack.PackStart(GasAmount, timer);
    }
    [PunRPC]
    public void SetReady()
    {
        // A ready request is ignored while the 60-second cooldown from the last accepted one is
        // still running.
        if (readyTimer <= 0)
        {
            readyNow = true;
        }
    }
    public void GasUpdate()
    {
     
        // During the cooldown readyNow is held false each frame, so any ready flag set in that
        // time is discarded.
        if (readyTimer > 0)
        {
            readyTimer -= Time.deltaTime;
            readyNow = false;
            
        }
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
        // Setting timer back to 60 happens inside SpawnPack on the master, so only the master asks
        // for it; a non-master client keeps timer below 0 until the synced timer overwrites it.
        if (timer < 0 || readyNow)
        { 
            if(readyNow)
            {
                // An accepted request starts the cooldown and is consumed, so it triggers a single
                // spawn.
                readyTimer = 60;
                readyNow = false;
            }

            if (photonView)
            {
                if (PhotonNetwork.IsMasterClient)
                {
                    photonView.RPC("SpawnPack", RpcTarget.MasterClient);
                }
            }
            else
            {
                SpawnPack();
            }
        }
    }
}
