using UnityEngine;

/// <summary>
/// Holds tutorial events that other scripts can subscribe to.
/// </summary>
public class TutCallbacks : MonoBehaviour
{
    public delegate void SendAttackers();

    public delegate void ReadyClient();
    public static event ReadyClient onComplete;
    public static event ReadyClient onSent;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
     
    }
}
