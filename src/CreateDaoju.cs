/*
 * When the local player's own collider enters this trigger, it network-destroys the item that
 * player last spawned here and network-instantiates a new one named CreateDaoju_Name at
 * CreatePosition, storing it on the player.
 */
using UnityEngine;
using Photon.Pun;

public class CreateDaoju : MonoBehaviour
{
    public string CreateDaoju_Name;
    public Transform CreatePosition;

    void Start()
    {
        
    }
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player")&&collision.GetComponent<PhotonView>().IsMine)
        {
            if (collision.GetComponent<PlayerController>().myCreateDaoju != null)
                PhotonNetwork.Destroy( collision.GetComponent<PlayerController>().myCreateDaoju);

            collision.GetComponent<PlayerController>().myCreateDaoju= PhotonNetwork.Instantiate(CreateDaoju_Name, CreatePosition.position, Quaternion.identity, 0);
        }
    }
}
