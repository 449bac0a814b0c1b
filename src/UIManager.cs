using System.Collections.Generic;
using UnityEngine;

/// <summary>The room scene's registry, on the object named GameManager.</summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance { get; private set; }

    public List<PlayerController> AllPlayers = new List<PlayerController>();
    /// <summary>Shared room objects, in Start order (their order ids).</summary>
    public List<RoomObj> RoomOBJ = new List<RoomObj>();
    public List<RoomObj> personalOBJ = new List<RoomObj>();
    public List<RotatingOBJ> RotatingOBJ = new List<RotatingOBJ>();
    public GameObject ChatParent;
    /// <summary>The RoomObj_Control object whose children give the room objects' start spots.</summary>
    public GameObject roomposmanager;

    void Awake()
    {
        Instance = this;
    }
}
