/*
 * Tracks which player currently holds a single networked role and shows their name on a TextMesh.
 * When the local player's own body enters this trigger, any arrived previous holder found in
 * AllPlayers is sent rebornbydaoluanzhe, then the toucher's ID and nickname are broadcast buffered
 * and the toucher is sent Newdaoluanzhe. The client that owns this view checks the holder
 * periodically and clears the role on every client when the holder is gone or not arrived.
 */
using Photon.Pun;
using UnityEngine;

// 捣乱者
public class Daoluanzhe : MonoBehaviourPunCallbacks
{
    public TextMesh Daoluanzhe_Name;
    public string Daoluanzhe_UserID;

    void OnTriggerEnter2D(Collider2D collision)
    {
        Transform other = collision.transform;
        PlayerController player = other.GetComponent<PlayerController>();
        if (player != null)
        {
            // Acting only on the client that owns the touching player's view means the RPCs go out
            // once, not once from every client that sees the collision.
            if (player.photonView.IsMine && player.IsBenti)
            {
                if (!string.IsNullOrEmpty(Daoluanzhe_UserID))//原来的捣乱者重置
                {
                    for (int i = 0; i < UIManager.Instance.AllPlayers.Count; i++)
                    {
                        PlayerController playerController = UIManager.Instance.AllPlayers[i];
                        if (playerController != null)
                        {
                            if (playerController.My_UserID == Daoluanzhe_UserID && playerController.IsBenti)
                            {
                                // A previous holder whose characterarrived is false gets no reborn
                                // RPC, but the search still stops at the first match.
                                if (playerController.characterarrived)
                                    playerController.photonView.RPC("rebornbydaoluanzhe", RpcTarget.All);
                                break;
                            }
                        }
                    }
                }
                //写上新的捣乱者
                photonView.RPC("UpdateDaoluanzhe", RpcTarget.AllBuffered, player.My_UserID, player.NickName.text);
                player.photonView.RPC("Newdaoluanzhe", RpcTarget.All);
            }
        }
    }

    [PunRPC]
    public void UpdateDaoluanzhe(string userid, string nickname)
    {
        Daoluanzhe_UserID = userid;
        Daoluanzhe_Name.text = nickname;
        Daoluanzhe_Name.color = Color.red;
    }

    [PunRPC]
    public void ClearDaoluanzhe()
    {
        // An empty ID stops the Update timer and skips the previous-holder reset on the next
        // trigger.
        Daoluanzhe_UserID = "";
        Daoluanzhe_Name.text = "暂无捣乱人员";
        Daoluanzhe_Name.color = Color.black;
    }

    //每10秒检测一次，如果捣乱者离开，则将捣乱者取消。
    int count = 0;
    private void Update()
    {
        if (photonView.IsMine && PhotonNetwork.IsConnected)
        {
            //当不存在捣乱者的时候，不进行计时。只有当存在捣乱者的时候才开始计时。
            if (!string.IsNullOrEmpty(Daoluanzhe_UserID))
            {
                count++;
                // Counts Update calls, not seconds: 600 calls is 10 seconds only at 60 frames per
                // second.
                if (count >= 60 * 10)
                {
                    bool isFound = false;//计时完成之后判断是否捣乱者离开
                    count = 0;
                    for (int i = 0; i < UIManager.Instance.AllPlayers.Count; i++)
                    {
                        PlayerController playerController = UIManager.Instance.AllPlayers[i];
                        if (playerController != null)
                        {
                            if (playerController.My_UserID == Daoluanzhe_UserID && playerController.IsBenti)
                            {
                                isFound = true;
                                if (playerController.characterarrived)
                                {
                                    break;
                                }
                                else
                                {
                                    // The holder is still in the list but not arrived, so the role
                                    // is dropped.
                                    photonView.RPC("ClearDaoluanzhe", RpcTarget.AllBuffered);
                                }
                                break;
                            }
                        }
                    }
                    // No matching player, for example after they left, also clears the role.
                    if (!isFound)
                    {
                        photonView.RPC("ClearDaoluanzhe", RpcTarget.AllBuffered);
                    }
                }
            }
        }
    }
}
