// Stand-in for Photon PUN 2 (Photon.Pun): PhotonView with RPCs and serialization, PhotonStream,
// the MonoBehaviourPun and MonoBehaviourPunCallbacks bases and the small PUN types around them.
using System;
using System.Collections.Generic;
using System.Reflection;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    /// <summary>
    /// Marks a method that PhotonView.RPC may call by name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute
    {
    }

    /// <summary>
    /// Who runs an RPC. Buffered calls would also reach players who join later; none join this process.
    /// </summary>
    public enum RpcTarget
    {
        All,
        Others,
        MasterClient,
        AllBuffered
    }

    /// <summary>
    /// A component whose state a PhotonView writes (owner) or reads (everyone else) on each serialization tick.
    /// </summary>
    public interface IPunObservable
    {
        void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
    }

    /// <summary>
    /// Who sent an RPC or a serialization update, and through which view.
    /// </summary>
    public struct PhotonMessageInfo
    {
        public PhotonMessageInfo(Player sender, PhotonView view)
        {
            Sender = sender;
            photonView = view;
        }

        public Player Sender { get; }

        public PhotonView photonView { get; }
    }

    /// <summary>
    /// The values of one serialization update, in order. A writing stream collects what SendNext is given;
    /// new PhotonStream(false, writer.ToArray()) reads the same values back with ReceiveNext.
    /// </summary>
    public class PhotonStream
    {
        private readonly List<object> values;
        private int readIndex;

        public PhotonStream(bool write, object[] incomingData)
        {
            IsWriting = write;
            values = incomingData == null ? new List<object>() : new List<object>(incomingData);
        }

        public bool IsWriting { get; }

        public bool IsReading
        {
            get { return !IsWriting; }
        }


        public void SendNext(object obj)
        {
            if (!IsWriting)
            {
                throw new InvalidOperationException("SendNext() on a reading PhotonStream.");
            }
            values.Add(Copy(obj));
        }

        public object ReceiveNext()
        {
            if (IsWriting)
            {
                throw new InvalidOperationException("ReceiveNext() on a writing PhotonStream.");
            }
            if (readIndex >= values.Count)
            {
                throw new InvalidOperationException("ReceiveNext() read past the end of the PhotonStream ("
                    + values.Count + " values).");
            }
            return Copy(values[readIndex++]);
        }

        public object[] ToArray()
        {
            return values.ToArray();
        }

        // Arrays go over the wire as copies, so writer and reader never share one.
        private static object Copy(object value)
        {
            return value is Array array ? array.Clone() : value;
        }
    }

    /// <summary>
    /// Where a view came from: a PhotonNetwork.Instantiate (owner actor, or 0 for a room object).
    /// </summary>
    internal class ViewOrigin
    {
        public ViewOrigin(int ownerActorNr)
        {
            OwnerActorNr = ownerActorNr;
        }

        public int OwnerActorNr { get; }
    }

    /// <summary>
    /// The network identity of a GameObject. A view placed in a scene belongs to the room (it is mine when I am
    /// the master client or offline); a view made by PhotonNetwork.Instantiate belongs to the player who made it.
    /// </summary>
    public class PhotonView : MonoBehaviour
    {
        /// <summary>
        /// The instantiation in progress: views that wake during it belong to it.
        /// </summary>
        internal static ViewOrigin PendingOrigin;

        private static readonly Dictionary<Type, List<MethodInfo>> rpcMethods = new Dictionary<Type, List<MethodInfo>>();

        /// <summary>
        /// The components whose state is serialized; when empty, the IPunObservable components of this object.
        /// </summary>
        public List<Component> ObservedComponents = new List<Component>();

        // Not serialized, so a clone never inherits its template's identity.
        [NonSerialized] private Identity identity;

        public int ViewID
        {
            get { return CurrentIdentity.ViewId; }
            set { CurrentIdentity.ViewId = value; }
        }

        public bool IsMine
        {
            get
            {
                int owner = CurrentIdentity.OwnerActorNr;
                if (owner == 0)
                {
                    return PhotonNetwork.IsMasterClient || PhotonNetwork.OfflineMode;
                }
                return owner == PhotonNetwork.LocalPlayer.ActorNumber;
            }
        }


        private Identity CurrentIdentity
        {
            get { return identity ??= new Identity(PhotonNetwork.AllocateViewId(), PendingOrigin); }
        }

        /// <summary>
        /// Calls the [PunRPC] methods named methodName on every MonoBehaviour of this object, for the targets
        /// that are in this process: All and AllBuffered always, MasterClient when this client is the master.
        /// </summary>
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            if (target == RpcTarget.Others)
            {
                // Only for the other players; this process has none.
                return;
            }
            if (target == RpcTarget.MasterClient && !PhotonNetwork.IsMasterClient)
            {
                // The master client is another player.
                return;
            }
            ExecuteRpc(methodName, parameters ?? Array.Empty<object>());
        }

        /// <summary>
        /// Makes this view part of the given instantiation, with a fresh view id, unless it already is.
        /// </summary>
        internal void Adopt(ViewOrigin origin)
        {
            if (identity == null || identity.Origin != origin)
            {
                identity = new Identity(PhotonNetwork.AllocateViewId(), origin);
            }
        }

        /// <summary>
        /// One serialization tick: the observed components write their state into a stream, in order.
        /// The stream would go to the other players of the room.
        /// </summary>
        internal void SerializeView()
        {
            List<IPunObservable> observed = ObservedObservables();
            if (observed.Count == 0)
            {
                return;
            }
            var stream = new PhotonStream(true, null);
            var info = new PhotonMessageInfo(PhotonNetwork.LocalPlayer, this);
            foreach (IPunObservable observable in observed)
            {
                try
                {
                    observable.OnPhotonSerializeView(stream, info);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
        }

        private void Awake()
        {
            _ = CurrentIdentity;
        }

        private void OnEnable()
        {
            PhotonNetwork.RegisterView(this);
        }

        private void OnDisable()
        {
            PhotonNetwork.UnregisterView(this);
        }

        private List<IPunObservable> ObservedObservables()
        {
            var observed = new List<IPunObservable>();
            if (ObservedComponents != null && ObservedComponents.Count > 0)
            {
                foreach (Component component in ObservedComponents)
                {
                    if (component != null && component is IPunObservable observable)
                    {
                        observed.Add(observable);
                    }
                }
                return observed;
            }
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                if (behaviour is IPunObservable observable)
                {
                    observed.Add(observable);
                }
            }
            return observed;
        }

        private void ExecuteRpc(string methodName, object[] args)
        {
            bool found = false;
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                if (behaviour == null)
                {
                    continue;
                }
                foreach (MethodInfo method in RpcMethodsOf(behaviour.GetType()))
                {
                    if (method.Name != methodName)
                    {
                        continue;
                    }
                    object[] callArgs = MatchArguments(method, args);
                    if (callArgs == null)
                    {
                        continue;
                    }
                    found = true;
                    try
                    {
                        method.Invoke(behaviour, callArgs);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogError("RPC " + methodName + " on '" + name + "' threw: " + e.InnerException);
                    }
                }
            }
            if (!found)
            {
                Debug.LogError("PhotonView " + ViewID + " on '" + name + "' has no [PunRPC] method '" + methodName
                    + "' taking " + args.Length + " matching argument(s).");
            }
        }

        /// <summary>
        /// The arguments to call method with, with a PhotonMessageInfo added when its last parameter takes one;
        /// null when the given arguments do not fit.
        /// </summary>
        private object[] MatchArguments(MethodInfo method, object[] args)
        {
            ParameterInfo[] parameters = method.GetParameters();
            bool wantsInfo = parameters.Length > 0
                && parameters[parameters.Length - 1].ParameterType == typeof(PhotonMessageInfo);
            int expected = wantsInfo ? parameters.Length - 1 : parameters.Length;
            if (args.Length != expected)
            {
                return null;
            }
            var callArgs = new object[parameters.Length];
            for (int i = 0; i < expected; i++)
            {
                Type type = parameters[i].ParameterType;
                object arg = args[i];
                bool fits = arg == null
                    ? !type.IsValueType || Nullable.GetUnderlyingType(type) != null
                    : type.IsInstanceOfType(arg);
                if (!fits)
                {
                    return null;
                }
                callArgs[i] = arg;
            }
            if (wantsInfo)
            {
                callArgs[expected] = new PhotonMessageInfo(PhotonNetwork.LocalPlayer, this);
            }
            return callArgs;
        }

        /// <summary>
        /// The [PunRPC] methods of a script type and its bases, any visibility, each override once.
        /// </summary>
        private static List<MethodInfo> RpcMethodsOf(Type type)
        {
            if (rpcMethods.TryGetValue(type, out List<MethodInfo> methods))
            {
                return methods;
            }
            methods = new List<MethodInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                | BindingFlags.DeclaredOnly;
            for (Type current = type; current != null && current != typeof(MonoBehaviour); current = current.BaseType)
            {
                foreach (MethodInfo method in current.GetMethods(flags))
                {
                    if (!method.IsDefined(typeof(PunRPC), true))
                    {
                        continue;
                    }
                    MethodInfo definition = method.GetBaseDefinition();
                    if (!methods.Exists(known => known.GetBaseDefinition() == definition))
                    {
                        methods.Add(method);
                    }
                }
            }
            rpcMethods[type] = methods;
            return methods;
        }

        private class Identity
        {
            public Identity(int viewId, ViewOrigin origin)
            {
                ViewId = viewId;
                Origin = origin;
                OwnerActorNr = origin?.OwnerActorNr ?? 0;
            }

            public int ViewId { get; set; }

            public ViewOrigin Origin { get; }

            public int OwnerActorNr { get; }
        }
    }

    /// <summary>
    /// A script that may have a PhotonView on its object.
    /// </summary>
    public class MonoBehaviourPun : MonoBehaviour
    {
        /// <summary>
        /// The PhotonView on the same GameObject, or null.
        /// </summary>
        public PhotonView photonView
        {
            get { return GetComponent<PhotonView>(); }
        }
    }

    /// <summary>
    /// A script that gets the PhotonNetwork callbacks while it is enabled. Each callback is a virtual no-op.
    /// </summary>
    public class MonoBehaviourPunCallbacks : MonoBehaviourPun
    {
        public virtual void OnEnable()
        {
            PhotonNetwork.AddCallbackTarget(this);
        }

        public virtual void OnDisable()
        {
            PhotonNetwork.RemoveCallbackTarget(this);
        }

        public virtual void OnConnectedToMaster()
        {
        }

        public virtual void OnDisconnected(DisconnectCause cause)
        {
        }

        public virtual void OnJoinedLobby()
        {
        }

        public virtual void OnRoomListUpdate(List<RoomInfo> roomList)
        {
        }

        public virtual void OnCreatedRoom()
        {
        }

        public virtual void OnCreateRoomFailed(short returnCode, string message)
        {
        }

        public virtual void OnJoinedRoom()
        {
        }

        public virtual void OnJoinRoomFailed(short returnCode, string message)
        {
        }

        public virtual void OnJoinRandomFailed(short returnCode, string message)
        {
        }

        public virtual void OnLeftRoom()
        {
        }

        public virtual void OnPlayerEnteredRoom(Player newPlayer)
        {
        }
    }
}
