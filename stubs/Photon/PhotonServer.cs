// Stand-in for the Photon server and the other clients (no PUN counterpart): what the host does on
// their behalf in the one-process room: remote players join or leave, own views, become master, send
// RPCs and serialized data, or the server drops the connection.
using System;
using Photon.Realtime;

namespace Photon.Pun
{
    public static class PhotonServer
    {
        /// <summary>A remote player enters the local player's current room.</summary>
        public static Player Join(string nickName, string userId)
        {
            var room = PhotonNetwork.CurrentRoom ?? throw new InvalidOperationException("PhotonServer.Join: the local player is in no room");
            var p = PhotonNetwork.NewPlayer(nickName, userId);
            room.Add(p);
            return p;
        }

        /// <summary>The player of that nickname in the current room, or null.</summary>
        public static Player Find(string nickName)
        {
            if (PhotonNetwork.CurrentRoom != null)
                foreach (var p in PhotonNetwork.CurrentRoom.Players.Values)
                    if (p.NickName == nickName) return p;
            return null;
        }

        /// <summary>A remote player leaves the room: the objects their views own are destroyed, and a
        /// leaving master hands over to the lowest actor number left (Room.Remove).</summary>
        public static void Leave(Player p)
        {
            foreach (var g in UnityEngine.Engine.objects.ToArray())
                foreach (var v in g.GetComponents<PhotonView>())
                    if (v.Owner == p) UnityEngine.Object.Destroy(v.transform.root.gameObject);
            PhotonNetwork.CurrentRoom.Remove(p);
        }

        public static void SetMaster(Player p) => PhotonNetwork.CurrentRoom?.SetMasterClient(p);

        /// <summary>Gives the view an owner (null: a scene/room view), and a ViewID if it has none.</summary>
        public static void Own(PhotonView view, Player p) => PhotonNetwork.SetOwner(view, p, false);

        /// <summary>An RPC from that player arrives: the view's [PunRPC] method runs with Sender = sender.</summary>
        public static void Rpc(Player sender, PhotonView view, string method, params object[] args) => view.Receive(sender, method, args ?? new object[0]);

        /// <summary>The view's owner sends data: a reading stream of it goes to the view's observed scripts.</summary>
        public static void Serialize(PhotonView view, params object[] data) => view.Serialize(new PhotonStream(false, data), view.Owner);

        /// <summary>The server drops the connection: out of the room, disconnected, OnDisconnected(ServerTimeout).</summary>
        public static void Drop() => PhotonNetwork.Drop(DisconnectCause.ServerTimeout);
    }
}
