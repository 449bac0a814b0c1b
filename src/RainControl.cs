/*
 * Spawns room objects from its children, each named after a prefab, at their positions and
 * rotations every raintime seconds, only on the master client and only after a player has stayed
 * in the trigger. Start hides the children.
 */
using UnityEngine;
using Photon.Pun;

public class RainControl : MonoBehaviourPun
{

    public int raintime = 10;
    private float checktime = 0;
    private bool drop = false;
    void Start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
            if (!drop)
                drop = true;

    }

    void Update()
    {
        if ((PhotonNetwork.IsMasterClient) && drop)
        {
            // checktime starts at 0, so the first wave comes once Time.time passes raintime; drop
            // is never cleared afterwards.
            if (Time.time - checktime > raintime)
            {
                checktime = Time.time;
                for (int i = 0; i < transform.childCount; i++)
                {
                    PhotonNetwork.InstantiateRoomObject(transform.GetChild(i).name,
                                     transform.GetChild(i).position,
                                     Quaternion.Euler(transform.GetChild(i).localEulerAngles));
                }


            }

        }

    }
}
