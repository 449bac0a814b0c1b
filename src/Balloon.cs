/*
 * A balloon on a spring joint, drawn with a line to the rigidbody it is tied to, pops when a
 * player with an active stick item hits it and comes back four seconds later. The owning client
 * sends both changes as buffered RPCs, so every client, including later joiners replaying the
 * buffer, runs the same hide and restore steps.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class Balloon : MonoBehaviourPun
{
    private LineRenderer LR;
    private Rigidbody2D targetRB;
    private Rigidbody2D myRB;
    public AudioClip Boom;
    private bool Explode = false;

    private void OnEnable()
    {
        LR = GetComponentInChildren<LineRenderer>();

        // The joint target is the first child of the great-grandparent, so the balloon must sit
        // exactly three levels under that object.
        GetComponent<SpringJoint2D>().connectedBody = transform.parent.parent.parent.GetChild(0).GetComponent<Rigidbody2D>();
        targetRB = GetComponent<SpringJoint2D>().connectedBody;

        myRB = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (!Explode)
        {
            LR.SetPosition(0, transform.position);
            LR.SetPosition(1, targetRB.position);
        }

        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player") && photonView.IsMine)
        {
            var player = collision.collider.gameObject.GetComponent<PlayerController>();
            foreach (Transform item in player.Stick_Parent.transform)
            {
                if (item.gameObject.activeSelf)//是活跃的
                {
                    // Sent buffered to all so the pop is replayed for players who join later; the
                    // break keeps several active items from sending it more than once.
                    photonView.RPC("BallonExplode", RpcTarget.AllBuffered);

                    StartCoroutine(Backagain());
                    break;
                }
            }
        }
    }

    IEnumerator Backagain()
    {
        yield return new WaitForSeconds(4);
        photonView.RPC("Backballonagain", RpcTarget.AllBuffered);
    }

    [PunRPC]
    public void BallonExplode()
    {
        if (targetRB != null)
            targetRB.GetComponent<AudioSource>().PlayOneShot(Boom);

        Explode = true;
        // A static body with the joint and collider disabled keeps the hidden balloon in place,
        // and it cannot be hit again until Backballonagain runs.
        myRB.bodyType = RigidbodyType2D.Static;
        GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<SpringJoint2D>().enabled = false;
        GetComponent<CircleCollider2D>().enabled = false;

        LR.enabled = false;
    }
    [PunRPC]
    public void Backballonagain()
    {
        Explode = false;
        myRB.bodyType = RigidbodyType2D.Dynamic;
        GetComponent<SpriteRenderer>().enabled = true;
        GetComponent<SpringJoint2D>().enabled = true;
        GetComponent<CircleCollider2D>().enabled = true;
        LR.enabled = true;
    }
}
