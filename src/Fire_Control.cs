/*
 * A fire that a PlayerWater or Dizz collider puts out, showing smoke, and that relights after 30
 * seconds. A PlayerWater hit records the event under this object's name through the player's
 * ChangeRoomInfo. UpdateFire reads that room property as a server timestamp on enable and shortly
 * after a pause, and rebuilds the state: still out with the time left, or burning again. Firecover
 * stops all coroutines first, so only one relight timer runs.
 */
using System.Collections;
using UnityEngine;
using Photon.Realtime;
using Photon.Pun;

public class Fire_Control : MonoBehaviourPunCallbacks
{
    public Animator smoke;
    public AudioSource MyAudiosourceforFire;
    public AudioClip smokeaudioclip;
    public Animator fire;

    private float RecoverTime;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("PlayerWater")|| collision.CompareTag("Dizz"))
        {
            smoke.gameObject.SetActive(true);
            MyAudiosourceforFire.PlayOneShot(smokeaudioclip);

            smoke.Play("smoke", 0, 0);
            FireOff();

            if (collision.CompareTag("PlayerWater"))
            {
                collision.GetComponentInParent<PlayerController>().ChangeRoomInfo(gameObject.name);
            }
            // Each hit restarts the full 30 second countdown, because Firecover cancels the one
            // already running.
            Firecover(30);
        }
    }

    //火源关闭，粒子效果和碰撞器都关闭
    private void FireOff()
    {
        MyAudiosourceforFire.Stop();
        fire.enabled = false;
        fire.GetComponent<SpriteRenderer>().enabled = false;
        fire.GetComponent<PolygonCollider2D>().enabled= false;
    }

    private void Firecover(float time)
    {
        StopAllCoroutines();

        StartCoroutine(FireBurnAgain(time));
    }

    IEnumerator FireBurnAgain(float time)
    {
        yield return new WaitForSeconds(time);

        
        FireAgain();

    }

    IEnumerator UpdateFireLater()
    {
        yield return new WaitForSeconds(0.1f);
        UpdateFire();
    }
    //吹灭后，经过一段时间，重新又开启火源
    private void FireAgain()
    {
        smoke.gameObject.SetActive(false);

        MyAudiosourceforFire.Play();
        fire.enabled = true;
        fire.GetComponent<SpriteRenderer>().enabled = true;
        fire.GetComponent<PolygonCollider2D>().enabled = true;
    }

    //和server保持同步，必须重写
    public override void OnEnable()
    {
        UpdateFire();
    }

    private void OnApplicationPause(bool pause)
    {
        // Waits 0.1 s after a pause change before resyncing from the room properties.
        StartCoroutine(UpdateFireLater());
    }

    void Update()
    {
        
    }

    void UpdateFire()
    {
        object Result = null;

        PhotonNetwork.CurrentRoom?.CustomProperties.TryGetValue(gameObject.name, out Result);
        if (Result != null)//获取的结果不是空
        {
            //当前server的时刻-destroy的时刻，如果小于30s，因为只有当前server的time和客户端当前的time比较，serverNowIs是PUN提供的服务器时间（估计的），而自身的开始时间不是服务器时间，所以这里是用自身时间和自身时间相减
            if (PhotonNetwork.ServerTimestamp - (int)Result < 30000)
            {
                FireOff();//关闭火

                // ServerTimestamp is in milliseconds: put out 12000 ms ago passes the 30000 check,
                // so the fire stays off and RecoverTime is 30 - 12 = 18 seconds.
                RecoverTime = 30 - (PhotonNetwork.ServerTimestamp - (int)Result) / 1000f;
                Firecover(RecoverTime);
            }
            //当前server的时刻-destroy的时刻，如果大于30s
            else
            {
                if (!fire.enabled)
                {
                    StopAllCoroutines();//有可能Onenbale的updatefire，应为他总是执行协程的事，因为NUN链接比较慢，所以当前的服务器时间还没有同步过来，所以导致死循环
                    FireAgain();
                }
            }
        }
    }
}
