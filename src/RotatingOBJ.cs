/*
 * Keeps a looping Animation in the same phase on every client. On enable the master client stores
 * the server timestamp in a room property keyed "StartTime" plus the object's name and starts
 * playing; every client reseeks the clip every timelength seconds, and 0.1 s after a pause change,
 * to the time elapsed since that stamp.
 */
using Photon.Pun;
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Photon.Realtime;
using Hashtable = ExitGames.Client.Photon.Hashtable;


public class RotatingOBJ : MonoBehaviourPunCallbacks
{
    Animation myani;
    public int timelength = 10;
    IEnumerator UpdateRotationLater()
    {
        yield return new WaitForSeconds(0.1f);
        UpdateRotation();
    }

    public override void OnEnable()
    {
        myani = GetComponent<Animation>();
        if (PhotonNetwork.IsMasterClient )
        {
            Room room = PhotonNetwork.CurrentRoom;
            Hashtable hash = new Hashtable(); hash.Add("StartTime" + gameObject.name, PhotonNetwork.ServerTimestamp); room.SetCustomProperties(hash);
            myani.Play();
        }

        InvokeRepeating("UpdateRotation", 0.0f, timelength);
    }
    public override void OnDisable()
    {
        // OnEnable starts the resync again, so none is stacked.
        CancelInvoke("UpdateRotation");
    }
    private void Start()
    {
        UIManager.Instance.RotatingOBJ.Add(this);
    }
    private void OnApplicationPause(bool pause)
    {
        StartCoroutine(UpdateRotationLater());
    }

    float mystarttime = 0;
    void UpdateRotation()
    {
        object Result = null;
        PhotonNetwork.CurrentRoom?.CustomProperties.TryGetValue("StartTime" + gameObject.name, out Result);
        if (Result != null)
        {

            // Elapsed milliseconds modulo clip length, in seconds: 12500 ms since the start with a
            // 5 s clip gives 12500 % 5000 = 2500, so playback jumps to 2.5 s.
            mystarttime = ((PhotonNetwork.ServerTimestamp - (int)Result) % (myani.clip.length * 1000)) / 1000;

            myani[myani.clip.name].time = mystarttime;
            myani.Play();

        }
    }

} 
