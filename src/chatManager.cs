/*
 * Chat bubble and chat log for one player. OnEnter, polled from Update, sends the typed line to
 * all clients through the buffered SendMess RPC. SendMess adds the line to the shared
 * notifications list, shows it in the bubble and starts HideChat, which hides the bubble three
 * seconds later. The active flag drives the bubble and is synced by OnPhotonSerializeView.
 * ChatStart must run before Update, because it sets player, PV and Chat_Ipf.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
public class chatManager : MonoBehaviourPun, IPunObservable
{
    public PhotonView PV;
    public GameObject ChatBub;
    public Text ChatText;
    public ScrollRect ChatBox;
    public GameObject ChatPanel;
    [SerializeField] private Transform ChatContainer;
    [SerializeField] private GameObject ChatPrefab;

    public PlayerScript player;
    public InputField Chat_Ipf;
    public string Message;
    bool chatLogOpen;
    bool Disable;
    bool Sendingmessage;
    public bool active;


    public ScrollRect CombatBox;
    public GameObject CombatPanel;
    public List<string> CombatMessges;
    bool combatLogOpen;
    [SerializeField] private Transform CombatContainer;
    public void ChatStart()
    {
        player = GetComponentInParent<PlayerScript>();
        PV = player.photonView;
        Chat_Ipf = player.hud.Chat;
        ChatBub.SetActive(false);
        ChatPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs locally from OnEnter before the line is sent. One exact chat line sets the owner's game
    /// timer to 2.
    /// </summary>
    [PunRPC]
    private void CheatCodes() {
        if (Chat_Ipf.text == "NewMatchTimer2") {
            player.Owner.SetGameTimer(2f);
            }
    }
    public void OnEnter()
    {
        if (Input.GetKey(KeyCode.Return))
        {
            Debug.Log("ENTER THIS BIHH");
            // Sends only from the owner, with the field focused, outside the cooldown, and with at
            // least two characters of text.
            if (PV.IsMine && !Disable && Chat_Ipf.isFocused && Chat_Ipf.text != "" && Chat_Ipf.text.Length >1)
            {
                CheatCodes();
                string speak = player.Name + ": " + Chat_Ipf.text;
                    // AllBuffered means players who join later also replay every sent message.
                    PV.RPC("SendMess", RpcTarget.AllBuffered, speak);
                
                // Disable stays set until HideChat, started by SendMess, clears it three seconds
                // later.
                active = true;
                Chat_Ipf.text = "";
                Disable = true;


            }
            // SendMess sets Sendingmessage on every client, so a client that has received a
            // message rebroadcasts it through ReceiveMess on its next Enter press.
            if (Sendingmessage)
            {

                PV.RPC("ReceiveMess", RpcTarget.AllBuffered, Message);
                Sendingmessage = false;

            }
        }
    }
    public void onChat()
    {
        if (ChatPanel.gameObject.activeInHierarchy)
        {

            ChatPanel.gameObject.SetActive(false);
            return;
        }
        ClearMessages();
        ListMessages();
        chatLogOpen = true;
        // Opening the chat log clears the combat flag, and onCombat does the reverse.
        combatLogOpen = false;

        ChatPanel.gameObject.SetActive(chatLogOpen);

    }
    public void onCombat()
    {
        // Clears the chat rows, rebuilds the combat rows from the local CombatMessges list, and
        // hides the chat panel.
        ClearMessages();
        ListCombatMessages();

        StartCoroutine(HideChat());
        combatLogOpen = true;
        chatLogOpen = false;

        ChatPanel.gameObject.SetActive(chatLogOpen);
        CombatPanel.gameObject.SetActive(combatLogOpen);

    }
    void Update()
    {
        ChatBub.SetActive(active);
        // Checked every frame: the player's CharacterController is off while the input field has
        // focus and on otherwise.
        if (Chat_Ipf.isFocused)
        {
            player.GetComponent<CharacterController>().enabled = false;
        }
        else
        {
            player.GetComponent<CharacterController>().enabled = true;
        }
        OnEnter();


    }
    private void ListMessages()
    {
        ClearMessages();
        foreach (var message in Manager.Instance.notifications.Messages)
        {

            // Each message gets a ChatPrefab row whose second child holds the text.
            Transform messageObject = Instantiate(ChatPrefab, ChatContainer).transform.GetChild(1);
            messageObject.GetComponent<Text>().text = message;


        }
    }
	
	private void ListCombatMessages()
	{
		for (int i = CombatContainer.childCount - 1; i >= 0; i--) {
			Destroy(CombatContainer.GetChild(i).gameObject);
		}
		foreach (var message in CombatMessges)
		{
			Transform messageObject = Instantiate(ChatPrefab, CombatContainer).transform.GetChild(1);
				
			messageObject.GetComponent<Text>().text = message; 
			

		}
	}
	private void ClearMessages()
	{
		int count = ChatContainer.childCount;
		for (int i = count - 1; i >= 0; i--) {
			Destroy(ChatContainer.GetChild(i).gameObject);
		}
	}



	[PunRPC]
    void SendMess(string Mess)
    {
      
            Sendingmessage = true;

            // The message goes into ChatText first, then into Message, then onto the shared
            // notifications list.
            ChatText.text = Mess;
            Message = ChatText.text;
            player.Owner.notifications.Messages.Add(Message);
            // An open log is rebuilt so the new line shows up.
            if (chatLogOpen)
            {
                ListMessages();

            }
            Debug.Log(ChatText.text);
        StartCoroutine(HideChat());
       
    }
    [PunRPC]
    void ReceiveMess(string mess) {
        Message = mess;
        ChatText.text = mess;
    }

    IEnumerator HideChat()
    {
        // After three seconds the bubble hides and sending is allowed again. Each message starts
        // its own coroutine.
        yield return new WaitForSeconds(3f);
        active = false;

        Disable = false;


    }
    IEnumerator GameChat() {
        yield return new WaitForSeconds(3f);
        


    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.IsWriting)
        {
            stream.SendNext(active);
        }

        // Only active is synced, and the received value overrides the local one.
        if (stream.IsReading)
        {
            active = (bool)stream.ReceiveNext();
        }
    }
}
