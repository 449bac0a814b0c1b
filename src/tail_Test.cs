/*
 * Manages a tail's electric child for the sibling PlayerController. While the player is in the
 * Elec state and the tail's line is drawn, the child is shown with the tail's edge collider shape;
 * it is hidden otherwise, or when the tail is disabled. The tail's trigger passes electricity to
 * its own player from other colliders tagged Elec.
 */
using UnityEngine;

public class tail_Test : MonoBehaviour
{
    private PlayerController my_player;
    private PolygonCollider2D my_player_elec_collider;
    private PolygonCollider2D my_player_collider;
    private Rigidbody2D myRB;

    private GameObject tail_elect;
    private EdgeCollider2D gouziColli;
    private void Start()
    {
        my_player = transform.parent.GetComponentInChildren<PlayerController>();
        my_player_elec_collider = my_player.Electricity.GetComponent<PolygonCollider2D>();
        my_player_collider = my_player.GetComponent<PolygonCollider2D>();
        tail_elect = transform.GetChild(0).gameObject;
        gouziColli = GetComponent<EdgeCollider2D>();
        
        myRB = GetComponent<Rigidbody2D>();
        // Dynamic, with no gravity and a frozen position, so the body neither falls nor drifts.
        myRB.bodyType = RigidbodyType2D.Dynamic;
        myRB.gravityScale = 0;
        myRB.constraints = RigidbodyConstraints2D.FreezePosition;
    }

    private Vector2[] tempV2 = new Vector2[2];
    private void Update()
    {
        if (my_player.My_Character == Player_Status.Elec && 
            GetComponent<LineRenderer>().enabled && 
            !tail_elect.activeSelf)
        {
            // The shape is copied only when the child is switched on; later changes to the tail's
            // edge are not followed until it is shown again.
            tail_elect.GetComponent<EdgeCollider2D>().points = gouziColli.points;
            tail_elect.GetComponent<EdgeCollider2D>().offset = gouziColli.offset;
            tail_elect.SetActive(true);

        }
        else if(my_player.My_Character != Player_Status.Elec && tail_elect.activeSelf)
        {
            tail_elect.SetActive(false);
        }
        

    }

    private void OnDisable() {
        tail_elect.SetActive(false);
    
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Elec"))
        {
            if(collision == my_player_elec_collider)
            {
                print("自身碰撞，忽略");
            }
            else if(my_player.My_Character != Player_Status.Elec)
            {
                // From layer 9, the other player's elect_time is copied when it is not negative;
                // from layer 11 it is set to 3; either way, Be_Elec then runs with the player's
                // current value.
                if(collision.gameObject.layer == 9)
                {
                    if(collision.GetComponentInParent<PlayerController>().elect_time >= 0)
                        my_player.elect_time = collision.GetComponentInParent<PlayerController>().elect_time;
                }
                else if(collision.gameObject.layer == 11)
                {
                    my_player.elect_time = 3;
                }
                my_player.Be_Elec(my_player.elect_time);
            }
        }
    }
}
