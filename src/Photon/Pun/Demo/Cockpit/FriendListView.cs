using UnityEngine;

namespace Photon.Pun.Demo.Cockpit
{
    /// <summary>The friend list shown in the lobby.</summary>
    public class FriendListView : MonoBehaviour
    {
        public class FriendDetail
        {
            public FriendDetail(string nickName, string userId)
            {
                NickName = nickName;
                UserId = userId;
            }

            public string NickName { get; }
            public string UserId { get; }
        }

        /// <summary>The friends last handed over by SetFriendDetails.</summary>
        public FriendDetail[] FriendDetails;
        /// <summary>Set when a room is being joined from the friend list.</summary>
        public bool JoinfromFriend;

        public void SetFriendDetails(FriendDetail[] friendsList)
        {
            FriendDetails = friendsList;
        }
    }
}
