/*
 * Models a fuel pack that refuels drivers entering it, and syncs its Lifetime, Fuel and CarsFueled
 * over Photon. The same component also serves as a zone marker, its role chosen by the object's
 * name: "GasPack" refuels, while "GasTrigger" sets a driver's Gas flag for as long as it stays
 * inside. PackStart, called by GasStation when a pack spawns, refills it and makes it the static
 * Instance.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class GasPack : MonoBehaviourPun, IPunObservable
{
    public static GasPack Instance;
    public float Lifetime;
    public float Fuel;
    public int CarsFueled;
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Values are read in the order they are written, so both branches must change together.
        if (stream.IsWriting)
        {
            stream.SendNext(Lifetime);
            stream.SendNext(Fuel);
            stream.SendNext(CarsFueled);
        }
        else if (stream.IsReading)
        {
            this.Lifetime = (float)stream.ReceiveNext();
            this.Fuel = (float)stream.ReceiveNext();
            this.CarsFueled = (int)stream.ReceiveNext();
        }
    }
    public void PackStart(int fuel, float lifetime)
    {
        Instance = this;
        Fuel = fuel;
        Lifetime = lifetime;
    }
    void FuelFunction(BaseDriver B)
    {
        if(B.CurrentGas < B.TotalGas)
        {
            // A car is filled to TotalGas as far as the pack's fuel goes; e.g. 40 of 100 needs 60,
            // taking the pack from 300 to 240. An empty pack fills nothing.
            float neededGas = B.TotalGas - B.CurrentGas;
            if (Fuel > 0)
            {
                if (neededGas > Fuel) { neededGas = Fuel; }
                Fuel -= neededGas;
                B.CurrentGas += neededGas;
                // CarsFueled counts each refuel, including partial ones that empty the pack.
                CarsFueled++;
            }

            // inRoute is cleared for any car that was not full, even when the pack had no fuel
            // left.
            if (B.inRoute)
            {
                B.inRoute = false;
            }

        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if(name == "GasPack")
        if (other.GetComponent<BaseDriver>())
        {
            BaseDriver B = other.GetComponent<BaseDriver>();            
            FuelFunction(B);
            
           
        }
        if (name == "GasTrigger")
            if (other.GetComponent<BaseDriver>())
        {
            other.GetComponent<BaseDriver>().Gas = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (name == "GasTrigger")
            if (other.GetComponent<BaseDriver>())
        {
            other.GetComponent<BaseDriver>().Gas = false;
        }
    }

}
