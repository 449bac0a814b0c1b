/*
 * A pickup that, when a locally owned PlayerController touches it, grows or shrinks that player by
 * 0.1 steps within a band from changesizeoriginalx - 0.2 to changesizeoriginalx + 0.3, and sets a
 * uniform scale from originalx. On the master client it counts Update calls and network-destroys
 * itself after 5000 frames, so how long it lasts depends on frame rate.
 */
using UnityEngine;
using Photon.Pun;

public class GuoziType : MonoBehaviour
{

    public enum guozi_Type
    {
        none,
        bigger,
        smaller,
    }
    public guozi_Type Mytype;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        PlayerController mychara = collision.GetComponent<PlayerController>();
        if (mychara != null)
        {
            if (mychara.photonView.IsMine)
            {
                if (Mytype == guozi_Type.bigger)
                {
                    //如果当前角色在缩小状态，而且拾取了变大药水，那么上限就是变小之前的大小，20%是体现变小之前变大20%的体现
                    //比如一个角色原本是大间2.3；那么拾取，他就会变到2.5.但是当他再次拾取，他还是会提升2,5这个尺寸
                    if (mychara.originalx < mychara.changesizeoriginalx + 0.3f)
                    {
                        // The step is clamped to the cap: with changesizeoriginalx 2.0 and
                        // originalx 2.25, adding 0.1 would pass 2.3, so originalx becomes exactly
                        // 2.3, and at 2.3 the outer check blocks further growth.
                        if (mychara.originalx + 0.1 <= mychara.changesizeoriginalx + 0.3f)
                        {
                            mychara.originalx += 0.1f;
                        }
                        else
                        {
                            mychara.originalx = mychara.changesizeoriginalx + 0.3f;
                        }
                        mychara.transform.localScale = new Vector3(mychara.originalx, mychara.originalx, mychara.originalx);
                    }
                }
                if (Mytype == guozi_Type.smaller)
                {
                    //如果角色不小于变大后的1.5，那么拾取变小瓶子，他会变小
                    if (mychara.originalx > mychara.changesizeoriginalx - 0.2f)
                    {
                        // Shrinking clamps to the floor the same way, so 1.85 with a base of 2.0
                        // becomes 1.8.
                        if (mychara.originalx - 0.1f >= mychara.changesizeoriginalx - 0.2f)
                        {
                            mychara.originalx -= 0.1f;
                        }
                        else
                            mychara.originalx = mychara.changesizeoriginalx - 0.2f;
                        mychara.transform.localScale = new Vector3(mychara.originalx, mychara.originalx, mychara.originalx);
                    }
                }
            }
        }
    }
    private int count_Time = 0;//尝试使用预制体实现删除果子
    void Update()
    {
        if (PhotonNetwork.IsConnected && PhotonNetwork.IsMasterClient)
        {
            count_Time++;
            if (count_Time >= 5000)//可以修改这个数值，修改时间的速度
            {
                count_Time = 0;
                PhotonNetwork.Destroy(gameObject);
            }
        }
    }
}
