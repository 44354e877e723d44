/*
 * Runs a traffic vehicle for a fixed time: the owning copy, or one without a photonView, runs the
 * shared driver and fuel updates, remote copies glide toward the pose received over Photon, and
 * once alive is false Die runs every frame.
 */
using UnityEngine;
using Photon.Pun;
using UnityEngine.UI;
public class TrafficDriver : BaseDriver, IPunObservable
{
    public Vector3 SmoothSpot;
    public Quaternion SmoothRot;
    public float Lifetime;
    [PunRPC]
    public void TrafficStart()
    {
        BaseDriverStart();
        type = BaseDriver.DriverType.TRAFFIC;
        // Lifetime counts down in seconds of frame time, so 45 gives about 45 seconds of running
        // before alive turns false.
        Lifetime = 45;
    }

    private void TrafficLifetime()
    {
        Lifetime -= Time.deltaTime;

        // Below 15 gas the cop label turns red and shows the rounded amount; for example, 12.6
        // shows as 13.
        if (CurrentGas < 15f)
        {
            CopText.gameObject.SetActive(true);
            CopText.color = Color.red;
            CopText.text = Mathf.Round(CurrentGas).ToString();
        }

        if (Lifetime < 0f)
        {
            alive = false;
            Lifetime = 0f;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (alive)
        {
            // The countdown runs on remote copies too, but there alive is also overwritten by each
            // received update.
            TrafficLifetime();
            if (CurrentGas < 15f)
            {
                CopText.gameObject.SetActive(true);
                CopText.color = Color.red;
                CopText.text = Mathf.Round(CurrentGas).ToString();
            }

            if (photonView)
            {
                if (!photonView.IsMine)
                {
                    // The lerp factor is deltaTime times 10; at 60 fps that is about 0.167, so
                    // about a sixth of the remaining gap closes each frame.
                    transform.position = Vector3.Lerp(transform.position, SmoothSpot, Time.deltaTime * 10f);
                    transform.rotation = Quaternion.Lerp(transform.rotation, SmoothRot, Time.deltaTime * 10f);
                }
                else
                {
                    BaseDriverUpdate();
                    GasUpdate(1, 2.223f);
                }
            }
            else
            {
                BaseDriverUpdate();
                GasUpdate(1, 2.223f);
                Look.FaceMe = Owner.Players[0];
                player = Owner.Players[0];
                if (player)
                {
                    if (player.hud)
                    {
                        if (player.hud.GetComponent<TutorialUI>().ArrowOn)
                        {
                            iconimage.gameObject.SetActive(true);
                        }
                        else
                        {
                            iconimage.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
        else
        {
            Die();
        }
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (!PhotonNetwork.OfflineMode)
        {
            // Values are read in the same order they are written (alive, then position, then
            // rotation), so changing only one side breaks the stream.
            if (stream.IsWriting)
            {
                stream.SendNext(alive);
                stream.SendNext(transform.position);
                stream.SendNext(transform.rotation);
            }
            else if (stream.IsReading)
            {
                alive = (bool)stream.ReceiveNext();
                SmoothSpot = (Vector3)stream.ReceiveNext();
                SmoothRot = (Quaternion)stream.ReceiveNext();
            }
        }
    }
}
