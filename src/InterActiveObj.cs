/*
 * An object that plays one clip when a player enters its trigger and, unless OnceTrigger is set, a
 * second clip on exit. With OnceTrigger set, the collider is turned off while the clip plays and
 * the player's ChangeRoomInfo records the trigger in room properties. Update turns the collider
 * back on once the clip stops. UpdateObj runs on enable and shortly after a pause, reads the
 * stored server timestamp, and either resumes the clip at the matching point or shows its last
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun.Demo.Asteroids;
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class InterActiveObj : MonoBehaviour
{
    public Animation Ani;
    public string AniName1;
    public string AniName2;

    public bool OnceTrigger = false;
    private Collider2D MyColli;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // Rewinding first makes a repeated trigger start the clip from its beginning.
            Ani[AniName1].time = 0;
            Ani.Play(AniName1);

            if (OnceTrigger)
            {
                MyColli.enabled = false;
                print(gameObject.name+"的碰撞器已经关闭");
                collision.GetComponent<PlayerController>().ChangeRoomInfo(gameObject.name);
            }
        }
    }

    private void OnEnable()
    {
        MyColli = GetComponent<Collider2D>();
        if (OnceTrigger)
        {
            print("OnEnable里进行更新状态");
            UpdateObj();
        }
    }

    private void Update()
    {
        if (OnceTrigger)
        {
            if (!Ani.isPlaying)
            {
                if (MyColli.enabled == false)
                {
                    MyColli.enabled = true;
                    print(gameObject.name + "的碰撞器已经重新开启");
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (string.IsNullOrEmpty(AniName2)) return;
        if (collision.CompareTag("Player")&&(!OnceTrigger))
        {
            Ani.Play(AniName2);
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (OnceTrigger)
             StartCoroutine(UpdateObjLater());
    }
    IEnumerator UpdateObjLater()
    {
        yield return new WaitForSeconds(0.1f);
        UpdateObj();
    }
    void UpdateObj()
    {
        object Result = null;

        Photon.Pun.PhotonNetwork.CurrentRoom?.CustomProperties.TryGetValue(gameObject.name, out Result);
        if (Result != null)//房间存在
        {
            print(gameObject.name + "获取到了ROOM里的状态");
            // delta is how many milliseconds past the clip's end it now is: triggered 500 ms ago
            // with a 2 s clip gives 500 - 2000 = -1500.
            var delta = Photon.Pun.PhotonNetwork.ServerTimestamp -  (int)Result - Ani[AniName1].clip.length * 1000;
            //这里不能写第二个时间，因为动画是在切换的时候播放的
            //当前时间 - （开始时间+动画播放时间）
            //这种经过计算可以知道当前动画播放状态，主要原理是用Ani更新Time
            if (delta < 0)
            {
                print(gameObject.name + "获取到的结果是动画播放了，但是还没有播放完");
                // Continuing the example, time becomes 2 - 1.5 = 0.5 s, the point reached by
                // clients that saw the trigger happen.
                Ani[AniName1].time = Ani[AniName1].clip.length + delta / 1000;
                //动画时间也添加计算后的时间
                print("剩余动画时间" + Ani[AniName1].time);
                Ani.Play(AniName1);

                // Keeps the collider off until Update sees that the clip has stopped.
                MyColli.enabled = false;//不允许触发，等待播放完后再次开启


            }
            else
            {
                print(gameObject.name + "获取到的结果是动画已经播放完");
                // If the clip already ended, it is snapped to its last frame, whether it still plays
                // here or never played here (a late joiner).
                Ani.Stop();

                Ani[AniName1].time = Ani[AniName1].clip.length;
                Ani.Play(AniName1);//播放最后结果

            }
        }
    }
}
