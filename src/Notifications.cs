/*
 * Keeps a record of combat events. The PermaLogAdd RPC builds a CombatMessage from its arguments
 * and appends it to both combatLog and permaLog. CombatMessage.Notification turns an attacker, a
 * target and an action code into display text.
 */
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

public struct CombatMessage
{
    public string Oppressor;
    public string Oppressed;
    public int Action;

    /// <summary>
    /// Builds text from its arguments, not from the struct's fields. Codes 0 to 4 each pick a
    /// sentence, code 3 uses only the target, and any other code returns an empty string.
    /// </summary>
    public string Notification(string oppressor , string oppressed, int action)
    {
        var text = "";
        switch (action)
        {
            case 0:
                text = oppressor + " has targeted " + oppressed + "!!!";
                break;
            case 1:
                text = oppressor + " is attacking " + oppressed + "!!!";
                break;
            case 2:
                text = oppressor + " is defending " + oppressed + "!!!";
                break;
            case 3:
                text = oppressed + " has had thier cookies stolen!!!";
                break;
            case 4:
                text = oppressor + " has Raided " + oppressed + "'s Safe House!!!";
                break;
            default:
                break;
        }

        return text;
    }
}

public class Notifications : MonoBehaviour
{
    public List<CombatMessage> combatLog;
    public List<CombatMessage> permaLog;
    public List<string> Messages;
    

    public float messagetimer;

    public bool notified;

    public int ActiveMessage;
    // Start is called before the first frame update
    void Start()
    {
        // The 20 is only an initial capacity; the lists still grow as entries are added.
        Messages = new List<string>(20);
        combatLog = new List<CombatMessage>(20);
        permaLog = new List<CombatMessage>(20);
        messagetimer = 0;
    }

    [PunRPC]
    public void PermaLogAdd(string oppressor, string oppressed, int act)
    {
        var log = new CombatMessage();

        log.Oppressor = oppressor;
        log.Oppressed = oppressed;
        log.Action = act;
        combatLog.Add(log);
        permaLog.Add(log);
    }
}
