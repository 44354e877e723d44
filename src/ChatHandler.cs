/*
 * Runs an in-room text chat over the Photon Chat client. Clicking the Loading button connects with
 * the typed user name. Once connected, it shows the panel, subscribes to one room channel and
 * announces the join. Pressing Return sends the typed text. Incoming messages are appended and the
 * view scrolls down, and both the Back button and quitting the application disconnect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Chat;
using ExitGames.Client.Photon;

public class ChatHandler : MonoBehaviourPun, IChatClientListener
{
    public GameObject ChatPanel;
    public GameObject MessageBox;
    public PhotonView PV;
    public Text ChatText;
    [SerializeField]
    public ChatClient Client;

    public InputField Username_IPF;
    public Text Messages;
    public InputField Message_IPF;
    private string RoomChat;
    public GameObject RoomPanel;
    void Awake()
    {
        RoomPanel = GameObject.Find("RoomPanel");
    }
    void Start()
    {
        Application.runInBackground = true;
        HandleLogin();
        HandleChat();
        RoomChat = "Room Chat";
    }
    /// <summary>
    /// The chat client has to be serviced on every frame to send and receive, so nothing happens
    /// before Connect creates it.
    /// </summary>
    void Update()
    {
        if (Client == null)
        {
            return;
        }

        Client.Service();
        MessageHandler();
    }

    void MessageHandler()
    {
        if (ChatPanel.activeSelf == false)
        {
            return;
        }
        // Return is read as a held key, but clearing the field after sending stops the same text
        // being sent on every frame.
        if (Message_IPF.text != "" && Input.GetKey(KeyCode.Return))
        {
            Client.PublishMessage(RoomChat, Message_IPF.text);
            Message_IPF.text = "";
            StartCoroutine(ChatItUp());
        }
    }

    /// <summary>
    /// Refocuses the input field a tenth of a second later, so the user can keep typing after a
    /// send.
    /// </summary>
    IEnumerator ChatItUp()
    {
        yield return new WaitForSeconds(0.1f);
        Message_IPF.Select(); Message_IPF.ActivateInputField();
    }
    void HandleLogin()
    {
        var loading = transform.Find("CustomMatchmakingMenu/Loading");
        var customMatchmakingButton = loading.GetComponent<Button>();

        customMatchmakingButton.onClick.AddListener(Connect);

    }
    void HandleChat()
    {
        var Leave = transform.Find("RoomPanel/Back");
        var leaveButton = Leave.GetComponent<Button>();

        leaveButton.onClick.AddListener(() =>
      {
          // Client is null if Connect returned early, as when no chat id is set.
          if (Client != null)
          {
              Client.Disconnect();
          }
      });
    }

    void Connect()
    {
        // Without a chat app id no client is created, so Update and both disconnect paths see a
        // null Client and do nothing.
        if (string.IsNullOrEmpty(PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat))
        {
            print("NO CHAT ID");
            return;
        }
        RoomChat = "Room Chat";

        var protocol = ConnectionProtocol.Udp;
        Client = new ChatClient(this, protocol);
        Client.ChatRegion = "US";

        var AuthValues = new AuthenticationValues();
        AuthValues.UserId = Username_IPF.text;
        AuthValues.AuthType = CustomAuthenticationType.None;
        Client.Connect(PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat, "1", AuthValues);
    }

    public void DebugReturn(DebugLevel level, string message)
    {
    }

    public void OnChatStateChange(ChatState state)
    {
    }

    public void OnConnected()
    {
        ChatPanel.SetActive(true);
        Messages.text = "";
        // Joining the room channel leads to OnSubscribed, which posts the join message.
        Client.Subscribe(new string[] { RoomChat });
        Client.SetOnlineStatus(ChatUserStatus.Online);
    }

    public void OnDisconnected()
    {
        ChatPanel.SetActive(false);
    }
    public void OnGetMessages(string channelName, string[] senders, object[] messages)
    {
        for (int x = 0; x < senders.Length; x++)
        {
            Messages.text += "\n" + senders[x] + ": " + messages[x];
        }
        StartCoroutine(ScrollDown());
    }
    /// <summary>
    /// A short wait before setting normalizedPosition to (0, 0) scrolls the view to the bottom,
    /// where the newest line is.
    /// </summary>
    IEnumerator ScrollDown()
    {
        yield return new WaitForSeconds(0.1f);
        MessageBox.GetComponent<ScrollRect>().normalizedPosition = new Vector2(0, 0);
    }

    public void OnPrivateMessage(string sender, object message, string channelName)
    {
    }

    public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
    {
    }

    public void OnSubscribed(string[] channels, bool[] results)
    {
        Messages.text += "Online";
        Client.PublishMessage(RoomChat, "Joined");
    }

    public void OnUnsubscribed(string[] channels)
    {
    }

    public void OnUserSubscribed(string channel, string user)
    {
    }

    public void OnUserUnsubscribed(string channel, string user)
    {
    }
    void OnApplicationQuit()
    {
        if (Client != null)
        {
            Client.Disconnect();
        }
    }

}
