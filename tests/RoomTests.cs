/*
 * Runs the multiplayer Room scene through Run commands, including contact events ("touch",
 * "leave", "stay A B") and simulated network events ("net ..."). It then checks components, Photon
 * room properties and the log. RoomTime writes a room property stamped with a server time, as
 * another client would. Reenable then switches an object off and on so that it reads that property
 * again; the Resync tests pair the two to test catching up with older and fresher room times. Each
 * test calls Open first.
 */
using System;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>The Room scene driven through the host's commands, as a user (and the server's side) would.</summary>
public class RoomTests : SceneTest
{
    const string Balloon = "MeChar/Items/Slot/Balloon";
    static PlayerController Me => Get<PlayerController>("Me");
    static PlayerController Bob => Get<PlayerController>("Bob");
    /// <summary>
    /// The flame's collider being enabled is taken as the fire burning.
    /// </summary>
    static bool Lit => Get<PolygonCollider2D>("Fire/Flame").enabled;
    static AnimationState State(string obj, string clip) => Get<Animation>(obj)[clip];
    static TextMesh Title => Get<TextMesh>("Troublemaker/Title");
    /// <summary>
    /// Searches every engine object, not only the children of one parent, and counts any that match
    /// one of the names.
    /// </summary>
    static int Count(params string[] names) => Engine.Objects.Count(g => names.Contains(g.name));
    /// <summary>
    /// ServerTimestamp is in milliseconds, so the times written below are offsets such as Now -
    /// 12000 for 12 s ago.
    /// </summary>
    static int Now => PhotonNetwork.ServerTimestamp;

    static void Open()
    {
        Host.Start("Room");
        Run("frames 2");
    }

    /// <summary>Another client's state reaches the room: key stored at that server time.</summary>
    static void RoomTime(string key, int at) => PhotonNetwork.CurrentRoom.SetCustomProperties(new Hashtable { [key] = at });

    /// <summary>The object leaves and comes back (as for a late joiner): its OnEnable runs again.</summary>
    static void Reenable(string name)
    {
        // Unity runs OnDisable and then OnEnable for this off and on switch.
        Obj(name).SetActive(false);
        Obj(name).SetActive(true);
    }

    [Fact]
    public void R1_Chat()
    {
        // The name is set before Open, so the scene reads it at start.
        Environment.SetEnvironmentVariable("GAME_PLAYER_NAME", "Ann");
        Open();
        var text = Get<Text>("ChatText");
        Run("type ChatInput hello", "click Send");
        Assert.Equal("<color=#EEAD0E>Ann:</color> hello\n", text.text);
        Assert.Equal("", Get<InputField>("ChatInput").text);
        Assert.Equal(Obj("Canvas").transform, Obj("Chat").transform.parent);

        Run("net say Bob hi");
        Assert.EndsWith("<color=#EEAD0E>Bob:</color> hi\n", text.text);
        // After ten messages in all, only the last eight lines stay, so "hello" and "hi" have
        // dropped out and m0 is first.
        for (int i = 0; i < 8; i++) Run("net say Bob m" + i);
        var lines = text.text.TrimEnd('\n').Split('\n');
        Assert.Equal(8, lines.Length);
        Assert.Equal("<color=#EEAD0E>Bob:</color> m0", lines[0]);

        // With the network dropped, Send posts nothing and keeps the text in the input.
        Run("net drop", "type ChatInput late", "click Send");
        Assert.DoesNotContain("late", text.text);
        Assert.Equal("late", Get<InputField>("ChatInput").text);
    }

    [Fact]
    public void R2_Fire()
    {
        Open();
        Assert.True(Lit);
        // Water puts the fire out, starts the smoke, and stores the time in the room property
        // "Fire".
        Run("touch Fire Me/Water");
        Assert.False(Lit);
        Assert.False(Get<SpriteRenderer>("Fire/Flame").enabled);
        Assert.True(Obj("Fire/Smoke").activeSelf);
        Assert.Contains("Smoke", Get<AudioSource>("Fire").played);
        var stored = PhotonNetwork.CurrentRoom.CustomProperties["Fire"];
        Assert.NotNull(stored);

        // It stays out until the 30 s mark, still out at 29.9 s and lit at 30.1 s.
        Run("wait 29.9");
        Assert.False(Lit);
        Run("wait 0.2");
        Assert.True(Lit);
        Assert.False(Obj("Fire/Smoke").activeSelf);

        // Dizz puts it out here only: the room keeps the water's time.
        Run("touch Fire Dizz");
        // This contact does not write the room property, so other clients keep the earlier time.
        Assert.False(Lit);
        Assert.Equal(stored, PhotonNetwork.CurrentRoom.CustomProperties["Fire"]);
    }

    [Fact]
    public void R3_InteractiveObject()
    {
        Open();
        // The door opens on contact, turns its collider off and stores its start time in the room.
        Run("touch Door Me");
        Assert.True(State("Door", "Door_Open").enabled);
        Assert.False(Get<Collider2D>("Door").enabled);
        Assert.NotNull(PhotonNetwork.CurrentRoom.CustomProperties["Door"]);
        // The collider stays off at 1.8 s after the contact ends and is on again by 2.1 s.
        Run("leave Door Me", "wait 1.8");
        Assert.False(State("Door", "Door_Close").enabled);
        Assert.False(Get<Collider2D>("Door").enabled);
        Run("wait 0.3");
        Assert.True(Get<Collider2D>("Door").enabled);

        Run("touch Bush Me", "wait 0.5", "touch Bush Me");
        Assert.True(State("Bush", "Bush_Shake").enabled);
        // A second touch 0.5 s later restarts the shake from 0, and the bush keeps its collider
        // on.
        Assert.InRange(State("Bush", "Bush_Shake").time, 0f, 0.05f);
        Assert.True(Get<Collider2D>("Bush").enabled);
        Run("leave Bush Me");
        Assert.True(State("Bush", "Bush_Back").enabled);
        Assert.False(State("Bush", "Bush_Shake").enabled);
    }

    [Fact]
    public void R4_RotatingObject()
    {
        Open();
        // The room holds the windmill's start as an int in server milliseconds.
        var start = (int)PhotonNetwork.CurrentRoom.CustomProperties["StartTimeWindmill"];
        Run("pause", "wait 3.3", "resume", "frames 6");
        // The clip is expected at the elapsed time modulo a 4 s loop: 9300 ms elapsed gives 1300
        // ms, or 1.3 s.
        var expected = (Now - start) % 4000 / 1000f;
        Assert.InRange(State("Windmill", "Windmill_Turn").time, expected - 0.05f, expected + 0.05f);
        Assert.True(Get<Animation>("Windmill").isPlaying);
    }

    [Fact]
    public void R5_RoomObjects()
    {
        Open();
        // One control object is made, the scene's Box and Barrel are switched off, and networked
        // copies stand in their places.
        Assert.Equal(1, Count("RoomOBJ_Control(Clone)"));
        Assert.False(Obj("RoomObjects/Box").activeSelf);
        Assert.False(Obj("RoomObjects/Barrel").activeSelf);
        var box = Obj("Box(Clone)").transform;
        var home = Obj("RoomObjects/Box").transform.position;
        Assert.Equal(home, box.position);
        Assert.Equal(Obj("RoomObjects/Barrel").transform.position, Obj("Barrel(Clone)").transform.position);
        // Mass 9 while this client is master; after Carol takes over it reads 3.
        Assert.Equal(9, Get<Rigidbody2D>("Box(Clone)").mass);

        // Pushed away, then left still: back home after 33 s.
        box.position = new Vector3(1, 1);
        // A box left still returns home some time between 33 s and 37 s.
        Run("wait 33");
        Assert.Equal(new Vector3(1, 1), box.position);
        Run("wait 4");
        Assert.Equal(home, box.position);

        box.position = new Vector3(1, 1);
        // Touching the return zone sends the box home at once.
        Run("touch Box(Clone) ReturnZone");
        Assert.Equal(home, box.position);

        // A personal toy held by two hooks: gone, both anchors kept, both hooks let go; replaced
        // by a second touch of the spawner, both anchors kept too.
        GameObject toy = null, anchor = null, bobAnchor = null;
        // Spawns a toy, waits a frame for its own anchor to appear, then adds a second anchor tied
        // to Bob so that the toy is held by two hooks.
        void Spawn()
        {
            Run("touch PropSpawner Me");
            toy = Obj("Toy(Clone)");
            Run("frames 1");
            anchor = Obj("Toy(Clone)/Archor");
            bobAnchor = new GameObject("Archor");
            bobAnchor.AddComponent<archor>().Mycharacter = Bob;
            bobAnchor.transform.SetParent(toy.transform);
        }
        Spawn();
        Assert.Equal(6, toy.GetComponent<Rigidbody2D>().mass);
        Me.Mygouzi_Status = Bob.Mygouzi_Status = Gouzi_Status.Gouzi_GouzhuJuese;
        Run("touch Toy(Clone) ReturnZone");
        // The toy is gone, and Unity's overloaded == reports a destroyed object as null.
        Assert.True(toy == null);
        Assert.Equal(Obj("MeChar").transform, anchor.transform.parent);
        Assert.Equal(Obj("BobChar").transform, bobAnchor.transform.parent);
        Assert.Equal(Gouzi_Status.None, Me.Mygouzi_Status);
        Assert.Equal(Gouzi_Status.None, Bob.Mygouzi_Status);
        Assert.False(Me.my_springjoint2d.enabled);
        Spawn();
        // A second spawner touch replaces the toy, and both anchors return to their characters.
        Run("touch PropSpawner Me", "frames 1");
        Assert.True(toy == null);
        Assert.Equal(Obj("BobChar").transform, bobAnchor.transform.parent);
        Assert.Equal(Obj("MeChar").transform, anchor.transform.parent);

        // Once Carol is master, the box mass reads 3 and the return zone no longer moves the box
        // on this client.
        Run("net join Carol", "net master Carol", "frames 2");
        Assert.Equal(3, Get<Rigidbody2D>("Box(Clone)").mass);
        box.position = new Vector3(1, 1);
        Run("touch Box(Clone) ReturnZone");
        Assert.Equal(new Vector3(1, 1), box.position);
    }

    [Fact]
    public void R6_Balloon()
    {
        Open();
        Run("touch " + Balloon + " Me");
        Assert.True(Get<SpriteRenderer>(Balloon).enabled);
        // Bob's contact pops the balloon: its sprite, collider and rope are off, its body is
        // static, and "Boom" plays.
        Run("touch " + Balloon + " Bob");
        Assert.False(Get<SpriteRenderer>(Balloon).enabled);
        Assert.False(Get<CircleCollider2D>(Balloon).enabled);
        Assert.False(Get<LineRenderer>(Balloon + "/Rope").enabled);
        Assert.Equal(RigidbodyType2D.Static, Get<Rigidbody2D>(Balloon).bodyType);
        Assert.Contains("Boom", Get<AudioSource>("Me").played);
        // It comes back between 3.9 s and 4.1 s, with the joint on and the body dynamic again.
        Run("wait 3.9");
        Assert.False(Get<SpriteRenderer>(Balloon).enabled);
        Run("wait 0.2");
        Assert.True(Get<SpriteRenderer>(Balloon).enabled);
        Assert.True(Get<SpringJoint2D>(Balloon).enabled);
        Assert.Equal(RigidbodyType2D.Dynamic, Get<Rigidbody2D>(Balloon).bodyType);
    }

    [Fact]
    public void R7_Troublemaker()
    {
        Open();
        // After the teleport, a touch takes the title for the local player, shows it in red and
        // marks the player as arrived.
        Run("touch Teleport Me", "touch Troublemaker Me");
        Assert.Equal("Player", Title.text);
        Assert.Equal(Color.red, Title.color);
        Assert.True(Me.characterarrived);
        // A second touch by the holder puts the player at the origin and keeps it marked arrived.
        Run("touch Troublemaker Me");
        Assert.Equal(Vector3.zero, Obj("Me").transform.position);
        Assert.True(Me.characterarrived);
        // Bob's contact on this client changes nothing, even 600 frames later.
        Run("touch Troublemaker Bob", "frames 600");
        Assert.Equal("Player", Title.text);

        // Bob takes it on his client; when Me enters, Bob is sent back to his start.
        var bob = PhotonServer.Find("Bob");
        // Bob takes the title on his own client through the two RPCs, from a spot away from the
        // troublemaker.
        PhotonServer.Rpc(bob, Get<PhotonView>("Troublemaker"), "UpdateDaoluanzhe", "Bob-id", "Bob");
        PhotonServer.Rpc(bob, Get<PhotonView>("Bob"), "Newdaoluanzhe");
        Obj("Bob").transform.position = new Vector3(9, 9);
        Assert.Equal("Bob", Title.text);
        // The local player's touch sends Bob to his start (3, 0), clears his arrival and takes the
        // title back.
        Run("touch Troublemaker Me");
        Assert.Equal(new Vector3(3, 0), Obj("Bob").transform.position);
        Assert.False(Bob.characterarrived);
        Assert.Equal("Player", Title.text);
    }

    [Fact]
    public void R8_Fruit()
    {
        Open();
        // Twelve fruit spawn inside the band checked below, and the area object is switched off.
        Assert.Equal(12, Count("caomei(Clone)", "banana(Clone)"));
        Assert.False(Obj("FruitAreas/Area1").activeSelf);
        foreach (var g in Engine.Objects.Where(g => g.name is "caomei(Clone)" or "banana(Clone)"))
        {
            var p = g.transform.position;
            Assert.InRange(Math.Abs(p.x), 5.6f, 10.4f);
            Assert.InRange(p.y, -6.8f, -5.2f);
        }
        var first = Obj("caomei(Clone)");
        // Each caomei adds 0.1 to the scale and each banana takes 0.1 away; Bob's eating leaves Me
        // as it is.
        Run("touch caomei(Clone) Me");
        Assert.Equal(1.1f, Obj("Me").transform.localScale.x, 4);
        Run("touch banana(Clone) Me", "touch caomei(Clone) Bob");
        Assert.Equal(1f, Obj("Me").transform.localScale.x, 4);
        Assert.Equal(1f, Obj("Bob").transform.localScale.x, 4);

        // Runs up to frame 5000, where a second batch of twelve has spawned beside the first.
        Run("frames " + (5000 - Time.frameCount));
        Assert.Equal(24, Count("caomei(Clone)", "banana(Clone)"));
        // One frame later the first batch is destroyed, which leaves twelve.
        Run("frames 1");
        Assert.True(first == null);
        Assert.Equal(12, Count("caomei(Clone)", "banana(Clone)"));
    }

    [Fact]
    public void R9_Rain()
    {
        Open();
        // The drop template stays off, and no drop falls while nobody is under the cloud.
        Assert.False(Obj("RainCloud/RainDrop").activeSelf);
        Run("wait 11");
        Assert.Equal(0, Count("RainDrop(Clone)"));
        // A player under the cloud gets a drop at (-10, 5), which is gone within 1.1 s.
        Run("stay RainCloud Me");
        Assert.Equal(new Vector3(-10, 5), Obj("RainDrop(Clone)").transform.position);
        Run("wait 1.1");
        Assert.Equal(0, Count("RainDrop(Clone)"));
        // The next drop comes between 9.9 s and 10.2 s after the last one.
        Run("wait 8.8");
        Assert.Equal(0, Count("RainDrop(Clone)"));
        Run("wait 0.3");
        Assert.Equal(1, Count("RainDrop(Clone)"));
    }

    [Fact]
    public void R10_PropSpawner()
    {
        Open();
        // The toy appears at the spawn point and is recorded as the player's.
        Run("touch PropSpawner Me");
        var toy = Obj("Toy(Clone)");
        Assert.Equal(toy, Me.myCreateDaoju);
        Assert.Equal(Obj("PropSpawner/SpawnPoint").transform.position, toy.transform.position);
        // A second touch destroys the first toy and records a new one.
        Run("touch PropSpawner Me");
        Assert.True(toy == null);
        Assert.NotNull(Me.myCreateDaoju);
        // Bob's touch adds no toy of its own, so only Me's toy is counted.
        Run("touch PropSpawner Bob");
        Assert.Equal(1, Count("Toy(Clone)"));
    }

    [Fact]
    public void R11_Teleport()
    {
        Open();
        // Velocity, a hook on Bob and Bob's link count are set up so that the teleport has
        // something to reset.
        Obj("Me").GetComponent<Rigidbody2D>().velocity = new Vector2(3, 1);
        Me.Mygouzi_Status = Gouzi_Status.Gouzi_GouzhuJuese;
        Me.my_springjoint2d.connectedBody = Bob.GetComponent<Rigidbody2D>();
        Bob.connectedmeamount = 1;
        Run("touch Teleport Me");
        Assert.Equal(Obj("TeleportTarget").transform.position, Obj("Me").transform.position);
        Assert.Equal(Vector2.zero, Obj("Me").GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(Gouzi_Status.None, Me.Mygouzi_Status);
        Assert.Equal(0, Bob.connectedmeamount);
        Assert.False(Me.Sunyi);
    }

    [Fact]
    public void R12_IceMelt()
    {
        Open();
        var ice = Me.ice_Image;
        // With no flame near, the ice stays full.
        Run("frames 10");
        Assert.Equal(1f, ice.fillAmount);
        var flame = Obj("Fire/Flame").transform.position;
        // One unit to the right of the flame, nine frames melt the ice to 0.98.
        Run($"put MeChar/IceMelt {flame.x + 1} {flame.y}", "frames 9");
        Assert.Equal(0.98f, ice.fillAmount, 4);
        // Once the fire is out, the melting stops.
        Run("touch Fire Me/Water", "frames 10");
        Assert.Equal(0.98f, ice.fillAmount, 4);
        // The fire is lit again after 30 s, and the melting goes on until the ice is empty and
        // hidden.
        Run("wait 31");
        Assert.True(ice.fillAmount < 0.9f);
        Run("wait 9");
        Assert.Equal(0f, ice.fillAmount);
        Assert.False(ice.gameObject.activeSelf);
    }

    [Fact]
    public void R13_ElectricTail()
    {
        Open();
        // Touching electrified Bob passes the state to Me for about 5 s, with both effects shown.
        Run("call Bob Be_Elec 5", "touch MeChar/Tail Bob/Electricity");
        Assert.Equal(Player_Status.Elec, Me.My_Character);
        Assert.InRange(Me.elect_time, 4.9f, 5f);
        Assert.True(Obj("Me/Electricity").activeSelf);
        Assert.True(Obj("MeChar/Tail/TailElec").activeSelf);

        // Contact with one's own electricity is logged and ignored.
        Run("touch MeChar/Tail Me/Electricity");
        Assert.True(Logged("自身碰撞，忽略"));
        Run("wait 5");
        Assert.Equal(Player_Status.None, Me.My_Character);
        Assert.False(Obj("Me/Electricity").activeSelf);
        Assert.False(Obj("MeChar/Tail/TailElec").activeSelf);

        // Contact with Bob's tail effect instead gives about 3 s.
        Run("call Bob Be_Elec 5", "touch MeChar/Tail BobChar/Tail/TailElec");
        Assert.InRange(Me.elect_time, 2.9f, 3f);
    }

    [Fact]
    public void R14_Dragon()
    {
        Open();
        Assert.True(State("Dragon", "Dragon_Fly").enabled);
        // The stop trigger switches the dragon to watching and turns itself off.
        Run("touch Dragon DragonStop");
        Assert.True(State("Dragon", "Dragon_Watch").enabled);
        Assert.False(Obj("DragonStop").activeSelf);
        Run("wait 3.1");
        Assert.True(State("Dragon", "Dragon_Fly").enabled);
        // The trigger comes back between 119.1 s and 120.1 s after the stop.
        Run("wait 116");
        Assert.False(Obj("DragonStop").activeSelf);
        Run("wait 1");
        Assert.True(Obj("DragonStop").activeSelf);
    }

    [Fact]
    public void R15_Followers()
    {
        Open();
        // The backdrop and the braid bone follow the teleported player, and the braid takes the
        // fruit's 1.1 scale twice over, to 2.2.
        Run("touch Teleport Me", "touch caomei(Clone) Me", "frames 1");
        Assert.Equal(new Vector3(15, 2.5f), Obj("Backdrop").transform.position);
        Assert.Equal(new Vector3(29.34f, 5.94f), Obj("MeChar/Items/Slot/Bianzi/Bone").transform.position);
        Assert.Equal(2.2f, Obj("MeChar/Items/Slot/Bianzi").transform.localScale.x, 4);
        // The line follows its end points on the next frame.
        Obj("LineEnd").transform.position = new Vector3(5, 5);
        Run("frames 1");
        Assert.Equal(Obj("LineStart").transform.position, Get<LineRenderer>("Line").GetPosition(0));
        Assert.Equal(new Vector3(5, 5), Get<LineRenderer>("Line").GetPosition(1));
        Assert.NotNull(Obj("Sparkle"));
        // The sparkle is destroyed within 6 s.
        Run("wait 6");
        Assert.Null(Obj("Sparkle"));
    }

    [Fact]
    public void R16_Timer()
    {
        Open();
        // After 125 s, the timer shows 2 minutes and a score between 124 and 125.
        Run("wait 125");
        var t = Get<Time_Caculate>("Timer");
        Assert.Equal(2, t.minute);
        Assert.InRange(t.Score, 124, 125);
        Assert.Equal("2", Get<Text>("Minute").text);
        // Once arrived, the score no longer rises.
        t.hasarrived = true;
        var score = t.Score;
        Run("wait 3");
        Assert.Equal(score, t.Score);
    }

    [Fact]
    public void R17_TiledSprite()
    {
        Open();
        var src = Get<SpriteRenderer>("TileSource").sprite.texture;
        var tex = Get<SpriteRenderer>("Tiled").sprite.texture;
        Assert.Equal((192, 192), (tex.width, tex.height));
        int wrong = 0;
        // Every pixel of the 192 by 192 texture must equal the 64 pixel source at x % 64, y % 64:
        // (130, 70) reads the source at (2, 6).
        for (int y = 0; y < 192; y++)
            for (int x = 0; x < 192; x++)
                if (tex.GetPixel(x, y) != src.GetPixel(x % 64, y % 64)) wrong++;
        Assert.Equal(0, wrong);
    }

    [Fact]
    public void R18_NetLibraryCheck()
    {
        Open();
        // Only the marker object for PUN 2 is present.
        Assert.Null(Obj("UnetOnly"));
        Assert.NotNull(Obj("Pun2Only"));
    }

    [Fact]
    public void Fire_ResyncsFromOlderAndFresherRoomTime()
    {
        Open();
        // Back after 10 s in the background: off for the 20 s left.
        Run("touch Fire Me/Water", "pause", "wait 10", "resume");
        // Out at the touch and then 10 s in the background: still out at 29.5 s from the touch,
        // lit by 30.5 s.
        Run("wait 19.5");
        Assert.False(Lit);
        Run("wait 1");
        Assert.True(Lit);
        // Back after 40 s: lit at once.
        Run("touch Fire Me/Water", "pause", "wait 40", "resume", "frames 6");
        Assert.True(Lit);
        // Enabled with a time 12 s old: off for the 18 s left; with one 31 s old: lit again.
        RoomTime("Fire", Now - 12000);
        // With a time 12 s old, 18 s remain, so the fire is out at 17.9 s and lit by 18.1 s.
        Reenable("Fire");
        Assert.False(Lit);
        Run("wait 17.9");
        Assert.False(Lit);
        Run("wait 0.2");
        Assert.True(Lit);
        // The fire is put out here so that the 31 s old time, past the 30 s, has something to
        // relight.
        Run("touch Fire Me/Water");
        RoomTime("Fire", Now - 31000);
        Reenable("Fire");
        Assert.True(Lit);
    }

    [Fact]
    public void InteractiveObject_ResyncsFromOlderAndFresherRoomTime()
    {
        Open();
        // Back after 1 s: the 2 s clip goes on from where the room is, collider still off.
        Run("touch Door Me", "pause", "wait 1", "resume", "frames 6");
        // The time includes the six frames after the 1 s pause, so it falls between 1.05 and 1.25.
        Assert.InRange(State("Door", "Door_Open").time, 1.05f, 1.25f);
        Assert.False(Get<Collider2D>("Door").enabled);
        // Once the clip's 2 s have passed, the collider is back on.
        Run("wait 1");
        Assert.True(Get<Collider2D>("Door").enabled);
        // Back after 5 s: the clip is over, the collider back on.
        Run("touch Door Me", "pause", "wait 5", "resume", "frames 8");
        // After 5 s the clip is over and the collider is on.
        Assert.False(Get<Animation>("Door").isPlaying);
        Assert.True(Get<Collider2D>("Door").enabled);
        // Enabled with a start 0.5 s ago: jumps to 0.5 s.
        RoomTime("Door", Now - 500);
        // Enabled with a start 0.5 s ago, the clip jumps to 0.5 with the collider off.
        Reenable("Door");
        Assert.Equal(0.5f, State("Door", "Door_Open").time, 2);
        Assert.False(Get<Collider2D>("Door").enabled);
        // Enabled with a start long ago while the clip still plays here: it ends.
        Run("wait 1");
        // A start 9 s ago is past the 2 s clip while it still plays here.
        RoomTime("Door", Now - 9000);
        Reenable("Door");
        Run("frames 2");
        Assert.False(Get<Animation>("Door").isPlaying);
        Assert.True(Get<Collider2D>("Door").enabled);
        // Enabled with that old start while nothing plays here (a late joiner): set to the end.
        Reenable("Door");
        // With the clip already over here, it is set to its 2 s end.
        Assert.Equal("Door_Open at 2", Get<Animation>("Door").playing);
    }

    [Fact]
    public void RoomObjects_MasterTakenBackOnlyAfter600SilentSteps()
    {
        Open();
        Run("net join Carol", "net master Carol");
        // Five messages 10 s apart keep Carol as master, since each one restarts the silence
        // count.
        for (int i = 0; i < 5; i++) Run("net send RoomOBJ_Control(Clone) 1", "wait 10");
        Assert.False(PhotonNetwork.IsMasterClient);
        // After the last message, control is not back at 11.9 s and is back by 12.1 s. At a 0.02 s
        // step, 600 steps fit 12 s.
        Run("net send RoomOBJ_Control(Clone) 1", "wait 11.9");
        Assert.False(PhotonNetwork.IsMasterClient);
        Run("wait 0.2");
        Assert.True(PhotonNetwork.IsMasterClient);
        // The take-back is logged, and after two frames the box mass is back at 9.
        Assert.True(Logged("RoomOBJ_Control(Clone)执行了一次"));
        Run("frames 2");
        Assert.Equal(9, Get<Rigidbody2D>("Box(Clone)").mass);
    }

    [Fact]
    public void Troublemaker_ClearedAfter600FramesOnceHolderLeft()
    {
        Open();
        var bob = PhotonServer.Find("Bob");
        var view = Get<PhotonView>("Troublemaker");
        // Bob holds the title but is not at the spot.
        PhotonServer.Rpc(bob, view, "UpdateDaoluanzhe", "Bob-id", "Bob");
        // A holder away from the spot keeps the title for 599 frames; at the 600th it is cleared
        // and shown in black.
        Run("frames 599");
        Assert.Equal("Bob", Title.text);
        Run("frames 1");
        Assert.Equal("暂无捣乱人员", Title.text);
        Assert.Equal(Color.black, Title.color);
        // Bob, the master, holds it and leaves the room: his character goes, the local player counts.
        Run("net master Bob");
        // With Bob as master holding the title, his leaving removes his character.
        PhotonServer.Rpc(bob, view, "UpdateDaoluanzhe", "Bob-id", "Bob");
        PhotonServer.Rpc(bob, Get<PhotonView>("Bob"), "Newdaoluanzhe");
        // The local player now runs the count: the title is still held at 590 frames and cleared
        // by 600.
        Run("net leave Bob", "frames 590");
        Assert.True(Obj("BobChar") == null);
        Assert.Equal("Bob", Title.text);
        Run("frames 10");
        Assert.Equal("暂无捣乱人员", Title.text);
    }

    [Fact]
    public void Fruit_SizeStaysWithinPlus03AndMinus02()
    {
        Open();
        // Four caomei would give 1.4, but the size stops at 1.3, which is 0.3 above 1.
        Run(Enumerable.Repeat("touch caomei(Clone) Me", 4).ToArray());
        Assert.Equal(1.3f, Me.originalx, 4);
        Assert.Equal(1.3f, Obj("Me").transform.localScale.y, 4);
        // Six bananas from 1.3 would give 0.7, but the size stops at 0.8, which is 0.2 below 1.
        Run(Enumerable.Repeat("touch banana(Clone) Me", 6).ToArray());
        Assert.Equal(0.8f, Me.originalx, 4);
        Assert.Equal(0.8f, Obj("Me").transform.localScale.x, 4);
    }
}
