/*
 * Registers itself in UIManager as the room position manager; a connected master client spawns a
 * RoomOBJ_Control object and one room object per child at its pose. Children are then hidden on
 * every client.
 */
using UnityEngine;
using Photon.Pun;


public class RoomObj_Control : MonoBehaviourPun
{
    /// <summary>
    /// Read by RoomObj.Start as seconds of stillness before a moveable object is reset.
    /// </summary>
    public int moveobj_Recovertime = 30;
    void Start()
    {
        UIManager.Instance.roomposmanager = gameObject;
        if (PhotonNetwork.IsConnected && PhotonNetwork.IsMasterClient)//默认第一个都是主机，变成房主之前填好
        {
            PhotonNetwork.InstantiateRoomObject("RoomOBJ_Control", Vector2.zero, Quaternion.identity);//这个拿来存储时间

            for (int i = 0; i < transform.childCount; i++)
            {
                PhotonNetwork.InstantiateRoomObject(transform.GetChild(i).name,
                                 transform.GetChild(i).position,
                                 Quaternion.Euler(transform.GetChild(i).localEulerAngles));
            }
        }

 
        for (int i = 0; i < transform.childCount; i++)//检查完成再隐藏
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }     
    }

 
}
