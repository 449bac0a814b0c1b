// Stand-in for Photon PUN 2 (Photon.Pun): PhotonView, MonoBehaviourPun(Callbacks), [PunRPC], RpcTarget,
// PhotonMessageInfo, PhotonStream and IPunObservable, over the one-process server of PhotonNetwork.
// Written from src/'s calls; not Photon's source.
using System;
using System.Collections.Generic;
using System.Reflection;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PunRPC : Attribute { }

    public enum RpcTarget { All, AllBuffered }

    public struct PhotonMessageInfo
    {
        public readonly Player Sender;
        internal PhotonMessageInfo(Player sender) { Sender = sender; }
    }

    /// <summary>Data sent (writing) or received (reading) in OnPhotonSerializeView.</summary>
    public class PhotonStream
    {
        readonly List<object> data;
        int read;

        internal PhotonStream(bool writing, object[] received)
        {
            IsWriting = writing;
            data = new List<object>(received ?? new object[0]);
        }

        public bool IsWriting { get; }
        public void SendNext(object obj) => data.Add(obj);
        /// <summary>The next received value; null once the data runs out.</summary>
        public object ReceiveNext() => read < data.Count ? data[read++] : null;
    }

    public interface IPunObservable
    {
        void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
    }

    public class PhotonView : Behaviour
    {
        /// <summary>Actor number of the owner; 0 for a scene or room view (kept as a number so a clone shares the Player).</summary>
        internal int ownerActor;
        /// <summary>Scripts sent OnPhotonSerializeView; when empty, the IPunObservable scripts on this object.</summary>
        public List<Component> ObservedComponents = new List<Component>();

        public int ViewID { get; set; }
        public Player Owner => PhotonNetwork.FindActor(ownerActor);
        /// <summary>Owned by the local player, or a scene/room view while the local player is master.</summary>
        public bool IsMine => Owner == null ? PhotonNetwork.IsMasterClient : Owner.IsLocal;

        /// <summary>Calls the [PunRPC] method on this object's scripts now.</summary>
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            Receive(PhotonNetwork.LocalPlayer, methodName, parameters ?? new object[0]);
        }

        internal void Receive(Player sender, string method, object[] args)
        {
            Engine.Output("RPC " + method + " from " + sender?.NickName);
            bool found = false;
            foreach (var mb in GetComponents<MonoBehaviour>())
            {
                var m = FindRpc(mb.GetType(), method, args.Length);
                if (m == null) continue;
                found = true;
                var a = args;
                if (m.GetParameters().Length > args.Length)
                {
                    a = new object[args.Length + 1];
                    args.CopyTo(a, 0);
                    a[args.Length] = new PhotonMessageInfo(sender);
                }
                try { m.Invoke(mb, a); }
                catch (TargetInvocationException e) { Engine.Report(e.InnerException ?? e); }
            }
            if (!found) Debug.LogError("PhotonView " + ViewID + " has no [PunRPC] method " + method + " taking " + args.Length + " arguments");
        }

        /// <summary>A [PunRPC] method of that name taking argc arguments, or those plus a PhotonMessageInfo.</summary>
        static MethodInfo FindRpc(Type type, string name, int argc)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || !m.IsDefined(typeof(PunRPC), true)) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == argc || ps.Length == argc + 1 && ps[argc].ParameterType == typeof(PhotonMessageInfo)) return m;
                }
            return null;
        }

        /// <summary>Sends OnPhotonSerializeView to the observed scripts.</summary>
        internal void Serialize(PhotonStream stream, Player sender)
        {
            var observed = ObservedComponents.Count > 0 ? ObservedComponents.ToArray() : GetComponents<Component>();
            foreach (var c in observed)
                if (c != null && c is IPunObservable o)
                {
                    try { o.OnPhotonSerializeView(stream, new PhotonMessageInfo(sender)); }
                    catch (Exception e) { Engine.Report(e); }
                }
        }
    }

    public class MonoBehaviourPun : MonoBehaviour
    {
        /// <summary>The PhotonView on the same object.</summary>
        public PhotonView photonView => GetComponent<PhotonView>();
    }

    /// <summary>Gets PUN's callbacks while enabled: a subclass overriding OnEnable must call base.OnEnable().</summary>
    public class MonoBehaviourPunCallbacks : MonoBehaviourPun
    {
        public virtual void OnEnable() => PhotonNetwork.AddCallbackTarget(this);
        public virtual void OnDisable() => PhotonNetwork.RemoveCallbackTarget(this);
        public virtual void OnConnectedToMaster() { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
    }
}
