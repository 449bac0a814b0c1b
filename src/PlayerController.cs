using System.Collections;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>What a character's hook holds: nothing, or another character.</summary>
public enum Gouzi_Status
{
    None, Gouzi_GouzhuJuese
}

/// <summary>A character's state: normal, or electric (it shocks others).</summary>
public enum Player_Status
{
    None, Elec
}

/// <summary>
/// The character's body (tag Player). At Start it joins UIManager.AllPlayers and takes its user id
/// and name from its PhotonView's owner, its sizes from its scale and its start spot.
/// </summary>
public class PlayerController : MonoBehaviourPun
{
    public GameObject Stick_Parent;
    public GameObject myCreateDaoju;
    /// <summary>The body itself rather than a copy of it.</summary>
    public bool IsBenti;
    public string My_UserID;
    /// <summary>Holds the troublemaker spot.</summary>
    public bool characterarrived;
    public TextMesh NickName;
    /// <summary>The current scale, and the scale the size limits are counted from.</summary>
    public float originalx;
    public float changesizeoriginalx;
    public Image ice_Image;
    public Gouzi_Status Mygouzi_Status;
    public SpringJoint2D my_springjoint2d;
    /// <summary>How many hooks hold this character.</summary>
    public int connectedmeamount;
    /// <summary>Just teleported; off again the next frame.</summary>
    public bool Sunyi;
    public Player_Status My_Character;
    public GameObject Electricity;
    /// <summary>Seconds left of being electric.</summary>
    public float elect_time;

    Vector3 startPos;

    void Start()
    {
        UIManager.Instance.AllPlayers.Add(this);
        My_UserID = photonView.Owner.UserId;
        NickName.text = photonView.Owner.NickName;
        originalx = changesizeoriginalx = transform.localScale.x;
        startPos = transform.position;
    }

    void Update()
    {
        if (My_Character != Player_Status.Elec) return;
        elect_time -= Time.deltaTime;
        if (elect_time <= 0)
        {
            My_Character = Player_Status.None;
            Electricity.SetActive(false);
        }
    }

    /// <summary>Stores the server time under key in the room's properties, for late joiners to catch up.</summary>
    public void ChangeRoomInfo(string key)
    {
        var table = new Hashtable();
        table.Add(key, PhotonNetwork.ServerTimestamp);
        PhotonNetwork.CurrentRoom.SetCustomProperties(table);
    }

    /// <summary>Electric for t seconds.</summary>
    public void Be_Elec(float t)
    {
        My_Character = Player_Status.Elec;
        Electricity.SetActive(true);
        elect_time = t;
    }

    /// <summary>Freed from the ice: the ice image is hidden.</summary>
    public void iceoff_for_Melt()
    {
        ice_Image.gameObject.SetActive(false);
    }

    public void sunyichangeback()
    {
        StartCoroutine(SunyiOff());
    }

    IEnumerator SunyiOff()
    {
        yield return null;
        Sunyi = false;
    }

    [PunRPC]
    void Newdaoluanzhe()
    {
        characterarrived = true;
    }

    /// <summary>Sent back to its start spot, stopped, no longer holding the troublemaker spot.</summary>
    [PunRPC]
    void rebornbydaoluanzhe()
    {
        transform.position = startPos;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        characterarrived = false;
    }

    /// <summary>Its toy is gone: the hook lets go.</summary>
    [PunRPC]
    void LostToy()
    {
        Mygouzi_Status = Gouzi_Status.None;
        my_springjoint2d.enabled = false;
    }
}
