using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One combat event: who acted, who was affected, and an action code from 0 to 4.
/// </summary>
public struct CombatMessage
{
    public string Oppressor;
    public string Oppressed;
    public int Action;

    /// <summary>
    /// Builds the text from the arguments, not from the fields. Codes outside 0–4 return an empty
    /// string. Example: ("A","B",1) gives "A is attacking B!!!". Code 3 uses only the second name.
    /// </summary>
    public string Notification(string opp , string oppo, int action)
    {
        var not = "";
        switch (action)
        {
            case 0:
                not = opp + " has targeted " + oppo + "!!!";
                break;
            case 1:
                not = opp + " is attacking " + oppo + "!!!";
                break;
            case 2:
                not = opp + " is defending " + oppo + "!!!";
                break;
            case 3:
                not = oppo + " has had thier cookies stolen!!!";
                break;
            case 4:
                not = opp + " has Raided " + oppo + "'s Safe House!!!";
                break;
            default:
                break;
        }

        return not;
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
        // 20 is only the starting capacity; the lists grow past it.
        Messages = new List<string>(20);
        combatLog = new List<CombatMessage>(20);
        permaLog = new List<CombatMessage>(20);
        messagetimer = 0;
    }

    /// <summary>
    /// Runs on every client that receives the RPC and adds the same entry to both logs.
    /// </summary>
    [PunRPC]
    public void PermaLogAdd(string opp, string oppo, int act)
    {
        var log = new CombatMessage();

        log.Oppressor = opp;
        log.Oppressed = oppo;
        log.Action = act;
        combatLog.Add(log);
        permaLog.Add(log);
    }
}
