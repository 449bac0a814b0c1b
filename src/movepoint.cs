/*
 * Teleports a player that enters the trigger to targetpos after detaching any hook and stopping
 * its motion; with Vertitalfollow set, it also tracks the target's x each frame while keeping its
 * own height.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class movepoint : MonoBehaviour
{
    public bool Vertitalfollow = false;

    public bool Yunxufenshen = true;
    public Transform targetpos;
    private PlayerController tempPlayer;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Vertitalfollow)
        {
            if (targetpos != null)
                transform.position = new Vector2(targetpos.position.x, transform.position.y);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            tempPlayer = collision.GetComponent<PlayerController>();
            // With Yunxufenshen off, only players whose IsBenti is true are moved.
            if (!Yunxufenshen && !tempPlayer.IsBenti) return;
            if (tempPlayer.Mygouzi_Status == Gouzi_Status.Gouzi_GouzhuJuese)
            {
                // Decrements the hooked body's count before the status is cleared, since the
                // status decides whether this runs.
                tempPlayer.my_springjoint2d.connectedBody.GetComponent<PlayerController>().connectedmeamount--;
            }
            tempPlayer.Mygouzi_Status = Gouzi_Status.None;
            tempPlayer.Sunyi=true;
            tempPlayer.sunyichangeback();
            tempPlayer.GetComponent<Rigidbody2D>().velocity=Vector2.zero;
            collision.transform.position = targetpos.position;   
        }
    }

}
