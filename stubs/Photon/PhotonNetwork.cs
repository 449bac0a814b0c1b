// Stand-in for Photon PUN 2 (Photon.Pun.PhotonNetwork): the client's calls over a one-process
// stand-in for the Photon server. Connecting succeeds at once (OnConnectedToMaster at the next
// network tick), rooms live in this process, the server clock follows Engine.Clock.
// Written from src/'s calls; not Photon's source.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public static class PhotonNetwork
    {
        static readonly List<MonoBehaviourPunCallbacks> targets = new List<MonoBehaviourPunCallbacks>();
        static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
        static readonly Dictionary<int, Player> actors = new Dictionary<int, Player>();
        static bool connectPending;
        static int lastActor, lastViewId;
        static float serializeAt;

        static PhotonNetwork()
        {
            Engine.OnReset += Reset;
            Engine.AfterUpdate += Tick;
            Reset();
        }

        static void Reset()
        {
            targets.Clear(); rooms.Clear(); actors.Clear();
            connectPending = false; lastActor = 0; lastViewId = 0; serializeAt = 0;
            IsConnected = false; OfflineMode = false; AuthValues = null; KeepAliveInBackground = 60;
            CurrentRoom = null;
            LocalPlayer = NewPlayer("", null);
        }

        public static bool IsConnected { get; private set; }
        public static bool OfflineMode { get; set; }
        public static AuthenticationValues AuthValues { get; set; }
        public static float KeepAliveInBackground { get; set; }
        public static Player LocalPlayer { get; private set; }
        public static string NickName { get => LocalPlayer.NickName; set => LocalPlayer.NickName = value; }
        public static Room CurrentRoom { get; private set; }
        public static bool InRoom => CurrentRoom != null;
        public static bool IsMasterClient => InRoom && LocalPlayer.IsMasterClient;
        /// <summary>Milliseconds on the server's clock, which follows the world clock (also while suspended).</summary>
        public static int ServerTimestamp => (int)(Engine.Clock * 1000);

        public static bool ConnectUsingSettings()
        {
            if (IsConnected) return false;
            IsConnected = true;
            connectPending = true;
            return true;
        }

        public static void Disconnect() => Drop(DisconnectCause.DisconnectByClientLogic);

        /// <summary>Leaves the room and the server; OnDisconnected only when it was connected.</summary>
        internal static void Drop(DisconnectCause cause)
        {
            if (!IsConnected) return;
            IsConnected = false;
            connectPending = false;
            CurrentRoom?.Remove(LocalPlayer);
            CurrentRoom = null;
            Deliver(t => t.OnDisconnected(cause));
        }

        /// <summary>Enters the room of that name, a new one when nobody is in it.</summary>
        public static bool JoinRoom(string roomName)
        {
            if (!IsConnected || InRoom)
            {
                Debug.LogError("JoinRoom failed: " + (InRoom ? "already in a room" : "not connected"));
                return false;
            }
            if (!rooms.TryGetValue(roomName, out var room) || room.PlayerCount == 0) rooms[roomName] = room = new Room(roomName);
            room.Add(LocalPlayer);
            CurrentRoom = room;
            return true;
        }

        public static bool SetPlayerCustomProperties(Hashtable customProperties)
        {
            LocalPlayer.CustomProperties.Merge(customProperties);
            return true;
        }

        /// <summary>A clone of the Resources prefab owned by the local player (in a room only).</summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
        {
            if (!InRoom)
            {
                Debug.LogError("PhotonNetwork.Instantiate of " + prefabName + " failed: not in a room");
                return null;
            }
            return Spawn(prefabName, position, rotation, LocalPlayer);
        }

        /// <summary>A clone of the Resources prefab owned by the room (master client only).</summary>
        public static GameObject InstantiateRoomObject(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
        {
            if (!IsMasterClient)
            {
                Debug.LogError("PhotonNetwork.InstantiateRoomObject of " + prefabName + " failed: only the master client in a room can");
                return null;
            }
            return Spawn(prefabName, position, rotation, null);
        }

        /// <summary>Clones inactive, gives each view an id and the owner, then activates, so Awake sees them.</summary>
        static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, Player owner)
        {
            var prefab = Resources.Load<GameObject>(prefabName);
            if (prefab == null)
            {
                Debug.LogError("PhotonNetwork could not load the prefab " + prefabName + " from Resources");
                return null;
            }
            bool active = prefab.active;
            prefab.active = false;
            var go = UnityEngine.Object.Instantiate(prefab, position, rotation);
            prefab.active = active;
            foreach (var v in go.GetComponentsInChildren<PhotonView>(true)) SetOwner(v, owner, true);
            go.SetActive(active);
            return go;
        }

        public static void Destroy(GameObject targetGo) => UnityEngine.Object.Destroy(targetGo);
        public static void Destroy(PhotonView targetView) => UnityEngine.Object.Destroy(targetView.gameObject);

        // ---- for PhotonView and PhotonServer ----
        internal static Player NewPlayer(string nickName, string userId)
        {
            var p = new Player(nickName, userId, ++lastActor);
            actors[p.ActorNumber] = p;
            return p;
        }

        internal static Player FindActor(int actorNumber) => actors.TryGetValue(actorNumber, out var p) ? p : null;

        internal static void SetOwner(PhotonView view, Player owner, bool freshId)
        {
            if (freshId || view.ViewID == 0) view.ViewID = ++lastViewId;
            view.ownerActor = owner?.ActorNumber ?? 0;
        }

        internal static void AddCallbackTarget(MonoBehaviourPunCallbacks t)
        {
            if (!targets.Contains(t)) targets.Add(t);
        }

        internal static void RemoveCallbackTarget(MonoBehaviourPunCallbacks t) => targets.Remove(t);

        static void Deliver(Action<MonoBehaviourPunCallbacks> callback)
        {
            foreach (var t in targets.ToArray())
                if (t != null)
                {
                    try { callback(t); }
                    catch (Exception e) { Engine.Report(e); }
                }
        }

        /// <summary>The network tick, once a frame: pending callbacks, and 10 sends a second of the views' data.</summary>
        static void Tick()
        {
            if (connectPending)
            {
                connectPending = false;
                Deliver(t => t.OnConnectedToMaster());
            }
            if (!InRoom || Engine.time + 1e-4f < serializeAt) return;
            serializeAt = serializeAt + 0.1f > Engine.time ? serializeAt + 0.1f : Engine.time + 0.1f;
            foreach (var g in Engine.objects.ToArray())
                if (g.activeInHierarchy)
                    foreach (var v in g.GetComponents<PhotonView>())
                        if (v.enabled && v.IsMine) v.Serialize(new PhotonStream(true, null), LocalPlayer);
        }
    }
}
