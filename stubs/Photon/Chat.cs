// Stand-in for Photon Chat (Photon.Chat) and the ExitGames.Client.Photon enums it uses: ChatClient on an
// in-process channel table. As with the real client, the listener hears back only from Service().
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// The transport of a connection; everything here stays in the process.
    /// </summary>
    public enum ConnectionProtocol
    {
        Udp,
        Tcp
    }

    /// <summary>
    /// The level of a DebugReturn message.
    /// </summary>
    public enum DebugLevel
    {
        OFF = 0,
        ERROR = 1,
        WARNING = 2,
        INFO = 3,
        ALL = 5
    }
}

namespace Photon.Chat
{
    public enum ChatState
    {
        Uninitialized,
        ConnectingToFrontEnd,
        ConnectedToFrontEnd,
        Disconnecting,
        Disconnected
    }

    public enum CustomAuthenticationType : byte
    {
        None = byte.MaxValue
    }

    /// <summary>
    /// The online states a chat user can set.
    /// </summary>
    public static class ChatUserStatus
    {
        public const int Online = 2;
    }

    /// <summary>
    /// Who the chat user is; UserId is the sender name others see.
    /// </summary>
    public class AuthenticationValues
    {
        public string UserId { get; set; }

        public CustomAuthenticationType AuthType { get; set; } = CustomAuthenticationType.None;
    }

    /// <summary>
    /// What a ChatClient reports, from its Service().
    /// </summary>
    public interface IChatClientListener
    {
        void DebugReturn(DebugLevel level, string message);

        void OnChatStateChange(ChatState state);

        void OnConnected();

        void OnDisconnected();

        void OnGetMessages(string channelName, string[] senders, object[] messages);

        void OnPrivateMessage(string sender, object message, string channelName);

        void OnSubscribed(string[] channels, bool[] results);

        void OnUnsubscribed(string[] channels);

        void OnStatusUpdate(string user, int status, bool gotMessage, object message);

        void OnUserSubscribed(string channel, string user);

        void OnUserUnsubscribed(string channel, string user);
    }

    /// <summary>
    /// A chat connection. Operations act on the process-wide channel table at once; what the server sends
    /// back (state changes, subscriptions, messages) waits in a queue until the next Service().
    /// </summary>
    public class ChatClient
    {
        private static readonly Dictionary<string, List<ChatClient>> channels = new Dictionary<string, List<ChatClient>>();

        private readonly IChatClientListener listener;
        private readonly List<string> subscribed = new List<string>();
        private List<Action> pending = new List<Action>();

        /// <summary>
        /// The protocol is taken for the real client's sake; in-process there is no transport.
        /// </summary>
        public ChatClient(IChatClientListener listener, ConnectionProtocol protocol = ConnectionProtocol.Udp)
        {
            this.listener = listener ?? throw new ArgumentNullException(nameof(listener));
        }

        public string ChatRegion { get; set; } = "EU";

        public ChatState State { get; private set; } = ChatState.Uninitialized;

        public string UserId { get; private set; }

        private bool IsConnected
        {
            get { return State == ChatState.ConnectedToFrontEnd; }
        }

        public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
        {
            if (State == ChatState.ConnectingToFrontEnd || State == ChatState.ConnectedToFrontEnd)
            {
                Post(() => listener.DebugReturn(DebugLevel.WARNING, "Connect() called while connected or connecting."));
                return false;
            }
            if (string.IsNullOrEmpty(appId))
            {
                Post(() => listener.DebugReturn(DebugLevel.ERROR, "Connect() needs a chat app id."));
                return false;
            }
            UserId = authValues?.UserId ?? "";
            State = ChatState.ConnectingToFrontEnd;
            Post(() => listener.OnChatStateChange(ChatState.ConnectingToFrontEnd));
            Post(() =>
            {
                if (State != ChatState.ConnectingToFrontEnd)
                {
                    return;
                }
                State = ChatState.ConnectedToFrontEnd;
                listener.OnChatStateChange(State);
                listener.OnConnected();
            });
            return true;
        }

        /// <summary>
        /// Delivers to the listener what arrived before this call; what those callbacks cause arrives with
        /// the next Service().
        /// </summary>
        public void Service()
        {
            List<Action> due = pending;
            pending = new List<Action>();
            for (int i = 0; i < due.Count; i++)
            {
                try
                {
                    due[i]();
                }
                catch
                {
                    // Keep the rest for the next Service() and let the caller see the exception.
                    pending.InsertRange(0, due.GetRange(i + 1, due.Count - i - 1));
                    throw;
                }
            }
        }

        public bool Subscribe(string[] channels)
        {
            if (!IsConnected)
            {
                Post(() => listener.DebugReturn(DebugLevel.ERROR, "Subscribe() failed: not connected."));
                return false;
            }
            if (channels == null || channels.Length == 0)
            {
                return false;
            }
            string[] names = (string[])channels.Clone();
            var results = new bool[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                results[i] = !string.IsNullOrEmpty(names[i]);
                if (results[i])
                {
                    Join(names[i]);
                }
            }
            Post(() => listener.OnSubscribed(names, results));
            return true;
        }

        /// <summary>
        /// Sends message to every client subscribed to the channel, this one included.
        /// </summary>
        public bool PublishMessage(string channelName, object message)
        {
            if (!IsConnected)
            {
                Post(() => listener.DebugReturn(DebugLevel.ERROR, "PublishMessage() failed: not connected."));
                return false;
            }
            if (channelName == null || !subscribed.Contains(channelName)
                || !channels.TryGetValue(channelName, out List<ChatClient> members))
            {
                Post(() => listener.DebugReturn(DebugLevel.ERROR,
                    "PublishMessage() failed: not subscribed to '" + channelName + "'."));
                return false;
            }
            string sender = UserId;
            foreach (ChatClient client in members.ToArray())
            {
                ChatClient receiver = client;
                receiver.Post(() => receiver.listener.OnGetMessages(channelName, new[] { sender }, new[] { message }));
            }
            return true;
        }

        /// <summary>
        /// Sets this user's status; the server passes it to the user's friends, and no client here has any.
        /// </summary>
        public bool SetOnlineStatus(int status)
        {
            if (!IsConnected)
            {
                Post(() => listener.DebugReturn(DebugLevel.ERROR, "SetOnlineStatus() failed: not connected."));
                return false;
            }
            return true;
        }

        public void Disconnect()
        {
            if (State != ChatState.ConnectingToFrontEnd && State != ChatState.ConnectedToFrontEnd)
            {
                return;
            }
            foreach (string channelName in subscribed)
            {
                if (channels.TryGetValue(channelName, out List<ChatClient> members))
                {
                    members.Remove(this);
                    if (members.Count == 0)
                    {
                        channels.Remove(channelName);
                    }
                }
            }
            subscribed.Clear();
            State = ChatState.Disconnecting;
            Post(() => listener.OnChatStateChange(ChatState.Disconnecting));
            Post(() =>
            {
                State = ChatState.Disconnected;
                listener.OnChatStateChange(State);
                listener.OnDisconnected();
            });
        }

        /// <summary>
        /// Empties the channel table (PhotonNetwork.Reset).
        /// </summary>
        internal static void ResetServer()
        {
            channels.Clear();
        }

        private void Join(string channelName)
        {
            if (!channels.TryGetValue(channelName, out List<ChatClient> members))
            {
                members = new List<ChatClient>();
                channels.Add(channelName, members);
            }
            if (!members.Contains(this))
            {
                members.Add(this);
            }
            if (!subscribed.Contains(channelName))
            {
                subscribed.Add(channelName);
            }
        }

        private void Post(Action action)
        {
            pending.Add(action);
        }
    }
}
