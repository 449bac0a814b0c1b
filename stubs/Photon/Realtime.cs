// Stand-in for Photon Realtime and ExitGames.Client.Photon (the PUN 2 client's room and player
// model): Hashtable, Player, Room, AuthenticationValues, DisconnectCause. Written from src/'s calls.
using System.Collections.Generic;
using Photon.Pun;

namespace ExitGames.Client.Photon
{
    /// <summary>Photon's property table: its indexer answers null for a missing key.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get => TryGetValue(key, out var v) ? v : null;
            set => base[key] = value;
        }

        /// <summary>Sets each key of the update; a null value removes the key, as the server does.</summary>
        internal void Merge(Hashtable update)
        {
            foreach (var kv in update)
                if (kv.Value == null) Remove(kv.Key);
                else base[kv.Key] = kv.Value;
        }
    }
}

namespace Photon.Realtime
{
    using ExitGames.Client.Photon;

    public enum DisconnectCause { DisconnectByClientLogic, ServerTimeout }

    public class AuthenticationValues
    {
        public string UserId { get; set; }
    }

    public class Player
    {
        readonly string userId;
        internal Room room;

        internal Player(string nickName, string userId, int actorNumber)
        {
            NickName = nickName;
            this.userId = userId;
            ActorNumber = actorNumber;
        }

        public int ActorNumber { get; }
        public string NickName { get; set; }
        /// <summary>The local player's id is the one in PhotonNetwork.AuthValues.</summary>
        public string UserId => IsLocal && PhotonNetwork.AuthValues != null ? PhotonNetwork.AuthValues.UserId : userId;
        public Hashtable CustomProperties { get; } = new Hashtable();
        public bool IsLocal => this == PhotonNetwork.LocalPlayer;
        public bool IsMasterClient => room != null && room.master == this;
    }

    public class Room
    {
        internal Player master;

        internal Room(string name) { Name = name; }

        public string Name { get; }
        public Hashtable CustomProperties { get; } = new Hashtable();
        /// <summary>The players in the room by actor number.</summary>
        public Dictionary<int, Player> Players { get; } = new Dictionary<int, Player>();
        public int PlayerCount => Players.Count;

        public bool SetCustomProperties(Hashtable propertiesToSet)
        {
            CustomProperties.Merge(propertiesToSet);
            return true;
        }

        public bool SetMasterClient(Player masterClientPlayer)
        {
            if (masterClientPlayer == null || !Players.ContainsKey(masterClientPlayer.ActorNumber)) return false;
            master = masterClientPlayer;
            return true;
        }

        /// <summary>A player enters; the first one is master.</summary>
        internal void Add(Player p)
        {
            Players[p.ActorNumber] = p;
            p.room = this;
            if (master == null) master = p;
        }

        /// <summary>A player leaves; a leaving master hands over to the lowest actor left.</summary>
        internal void Remove(Player p)
        {
            Players.Remove(p.ActorNumber);
            p.room = null;
            if (master != p) return;
            master = null;
            foreach (var o in Players.Values)
                if (master == null || o.ActorNumber < master.ActorNumber) master = o;
        }
    }
}

namespace Photon.Chat
{
    /// <summary>Placeholder: src/ only names this namespace in a using, and a namespace needs a type.</summary>
    internal static class ChatPlaceholder { }
}

namespace Photon.Compression.NibbleBits
{
    /// <summary>Placeholder: src/ only names this namespace in a using, and a namespace needs a type.</summary>
    internal static class NibbleBitsPlaceholder { }
}
