/*
 * On the owning master client, destroys this networked object for the whole room once destroytime
 * seconds have passed.
 */
using UnityEngine;
using Photon.Pun;

public class Rain : MonoBehaviourPun
{
    public float destroytime = 1;
    private float time = 0;
    private void Update()
    {
        if (photonView.IsMine && PhotonNetwork.IsMasterClient)
        {
            time += Time.deltaTime;

            if (time > destroytime)
                PhotonNetwork.Destroy(photonView);
        }
    }
}
