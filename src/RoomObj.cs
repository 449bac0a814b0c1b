/*
 * Drives networked objects in three roles set by flags. Shared room objects register in
 * UIManager.RoomOBJ and take a reset pose from a child of the room position manager; the owner
 * sends moveable ones back when they touch a MoveOBJreturn trigger or stay still too long.
 * Personal objects register in personalOBJ and are destroyed by their owner on that trigger. A
 * control object (iscontrol) is a heartbeat: its owner streams the server time, and a non-owner
 * hearing nothing for 600 physics steps makes itself master client; ridchange, 3 s after start,
 * either makes room bodies dynamic or takes over and resets them.
 */
using UnityEngine;
using Photon.Pun;
using System.Collections;
using Photon.Chat;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Photon.Realtime;
public class RoomObj : MonoBehaviourPun, IPunObservable
{

    /// <summary>
    /// Physics steps since the last received heartbeat on a non-owner control object; reaching 600
    /// triggers the master takeover, about 12 s at a 0.02 s fixed step.
    /// </summary>
    public int count = 10;
    public bool iscontrol = false;
    /// <summary>
    /// Base mass; the owner uses three times it for room objects and twice for personal ones, other
    /// clients the base value.
    /// </summary>
    public float my_mass = 3;
    bool qiehuan = false;

    public int timesever = 0;
    public bool moveableobj = false;
    Rigidbody2D myrid;
    public int myorderid;
    private Vector3 temppos = Vector3.zero;
    /// <summary>
    /// Set after a reset so the idle check does not reset again until the object has moved.
    /// </summary>
    private bool chongzhi = false;
    public Vector3 originalpos;
    public Quaternion originalrot;
    float checktime = 0;
    int timecount = 0;
    public bool personalobj = false;
    public string OwnID;
    /// <summary>
    /// Seconds of stillness before an idle reset; replaced in Start by
    /// RoomObj_Control.moveobj_Recovertime for room objects.
    /// </summary>
    int Rebacktime = 30;
    /// <summary>
    /// True for 0.4 s after each reset, cleared by chushihuaover.
    /// </summary>
    public bool chushihua = false;
    /// <summary>
    /// Set once a heartbeat arrives after 2.5 s of play; ridchange reads it.
    /// </summary>
    bool allowrid = false;
    void Start()
    {
        if (!personalobj)
        {
            UIManager.Instance.RoomOBJ.Add(this);
            // Count - 1 after the Add is this object's index, so order ids follow the order in
            // which Start runs.
            myorderid = UIManager.Instance.RoomOBJ.Count - 1;
        }
        else
        {
            UIManager.Instance.personalOBJ.Add(this);
            OwnID = photonView.Owner.UserId;
        }

        if (!iscontrol)
        {
            myrid = GetComponent<Rigidbody2D>();
            if (!personalobj)
            {
                originalpos = UIManager.Instance.roomposmanager.transform.GetChild(myorderid - 1).position;
                originalrot = UIManager.Instance.roomposmanager.transform.GetChild(myorderid - 1).rotation;
                Rebacktime = UIManager.Instance.roomposmanager.GetComponent<RoomObj_Control>().moveobj_Recovertime;
            }

            // On clients that do not own a shared room object its body is made static, so local
            // physics never moves it.
            if (GetComponent<Rigidbody2D>() != null && !photonView.IsMine && !personalobj)
            {
                myrid.bodyType = RigidbodyType2D.Static;
            }
        }
        else if (iscontrol && !PhotonNetwork.IsMasterClient)
            Invoke("ridchange", 3);
    }

    void OnDestroy()
    {
        // Walks backwards because SetParent removes the child and shifts later indices; Archor
        // children go back under their character's parent so they outlive this object.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Transform child = transform.GetChild(i);
            if (child.name == "Archor")
            {
                child.SetParent(child.GetComponent<archor>().Mycharacter.transform.parent);
            }

        }
        UIManager.Instance.personalOBJ.Remove(this);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {

        // Only the owner reacts to triggers, so a reset or destroy happens once.
        if (!photonView.IsMine)
            return; if (!iscontrol)
        {
            if (collision.CompareTag("Hammer"))
            {
            }
            else if (collision.CompareTag("MoveOBJreturn"))
            {

                if (moveableobj)
                {
                    Initia();
                }
                else if (personalobj)
                {
                    for (int i = transform.childCount - 1; i >= 0; i--)
                    {
                        Transform child = transform.GetChild(i);
                        if (child.name == "Archor")
                        {
                            child.SetParent(child.GetComponent<archor>().Mycharacter.transform.parent);
                            // AllBuffered so players who join later also receive LostToy.
                            child.GetComponent<archor>().Mycharacter.photonView.RPC("LostToy", RpcTarget.AllBuffered);
                        }
                    }
                    PhotonNetwork.Destroy(gameObject);
                }
            }
        }
    }
    void Initia()
    {
        timecount = 0;
        if (myrid != null)
        {

            if (myrid.bodyType != RigidbodyType2D.Dynamic)
                myrid.bodyType = RigidbodyType2D.Dynamic;
            myrid.velocity = Vector2.zero;
            // Both the body and the transform are moved so the next physics step starts from the
            // reset pose.
            myrid.position = originalpos;
        }
        chongzhi = true;
        transform.position = originalpos;
        transform.rotation = originalrot;
        print("重置");
        chushihua = true;
        StartCoroutine(chushihuaover());
    }
    void ridchange()
    {
        print(count + "检查房主是否再挂机");
        if (allowrid)
        {
            for (int i = 0; i < UIManager.Instance.RoomOBJ.Count; i++)
            {
                if(UIManager.Instance.RoomOBJ[i].myrid!=null)
                UIManager.Instance.RoomOBJ[i].myrid.bodyType = RigidbodyType2D.Dynamic;//可以变成动态了
            }
            print("可以变成动态了，房主没有挂机,count是：" + count);
        }
        else
        {
            // No heartbeat yet: this client takes master and resets every room object 3 s later
            // through guiwei.
            PhotonNetwork.CurrentRoom.SetMasterClient(PhotonNetwork.LocalPlayer);
            print("他妈的房主再挂机，自己变成房主");
            StartCoroutine(guiwei());
        }
    }
    IEnumerator guiwei()
    {
        yield return new WaitForSeconds(3f);
        for (int i = 0; i < UIManager.Instance.RoomOBJ.Count; i++)
        {
            UIManager.Instance.RoomOBJ[i].Initia();
        }
    }

    IEnumerator chushihuaover()
    {
        yield return new WaitForSeconds(0.4f);
        chushihua = false;
    }
    public void FixedUpdate()
    {
        if (!iscontrol)
        {
            if (!personalobj)
            {
                if (photonView.IsMine && myrid.mass != my_mass * 3)
                    myrid.mass = my_mass * 3;


                else if (!photonView.IsMine && myrid.mass != my_mass)
                    myrid.mass = my_mass;
            }

            else
            {
                if (photonView.IsMine && myrid.mass != my_mass * 2)
                    myrid.mass = my_mass * 2;


                else if (!photonView.IsMine && myrid.mass != my_mass)
                    myrid.mass = my_mass;
            }

            // Only Kinematic is switched back, so bodies made static in Start stay static here.
            if (myrid.bodyType == RigidbodyType2D.Kinematic)
            {
                myrid.bodyType = RigidbodyType2D.Dynamic;//防止过度修正导致的bug
            }

            if (moveableobj && photonView.IsMine) //长时间毫无动静，拉回来
            {
                // Samples every 3 s; a move under about 0.71 units (squared 0.5) counts as still.
                // With Rebacktime 30 the eleventh still sample gives 33 > 30 and resets the
                // object, so about 33 s of stillness.
                if (Time.time - checktime > 3)
                {
                    checktime = Time.time;
                    if ((transform.position - temppos).sqrMagnitude > 0.5f)
                    {
                        timecount = 0;
                        print("在移动");
                        chongzhi = false;
                    }
                    else
                    {
                        timecount++;
                        if (timecount * 3 > Rebacktime && !chongzhi)
                        {
                            timecount = 0;
                            chongzhi = true;
                            transform.position = originalpos;
                            transform.rotation = originalrot;
                            myrid.velocity = Vector2.zero;
                            print("重置");
                            chushihua = true;
                            StartCoroutine(chushihuaover());
                        }
                        print("停止了" + timecount * 3 + "秒了");
                    }
                    temppos = transform.position;
                }
            }
        }
        else
        {
            if (!photonView.IsMine)
            {
                count++;
                // qiehuan stops the takeover repeating until a heartbeat clears it.
                if (count >= 600 && !qiehuan)//防止老是重复执行
                {
                    PhotonNetwork.CurrentRoom.SetMasterClient(PhotonNetwork.LocalPlayer);
                    qiehuan = true;
                    print( gameObject.name +"执行了一次");
                }
            }
        }


    }






    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Only control objects take part in the stream; the others send and read nothing.
        if (!iscontrol)
            return;

        if (stream.IsWriting)
        {
            //send data
            stream.SendNext(PhotonNetwork.ServerTimestamp);

        }
        else
        {
            //  receive data
            if (count != 0)
            {
                count = 0;
                print("接受到信息，count重置为0了");
            }     //有在回应，就count=0 , 

            if (qiehuan)
                qiehuan = false;//有响应，那先关闭权限吧


            // Read as int because the owner wrote PhotonNetwork.ServerTimestamp, an int.
            timesever = (int)stream.ReceiveNext();
            if (!photonView.IsMine&&iscontrol )
            {
                // Heartbeats in the first 2.5 s of play do not set allowrid.
                if (Time.time > 2.5f && !allowrid)
                    allowrid = true;
            }

        }
    }
}
