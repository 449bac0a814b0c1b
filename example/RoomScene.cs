// The host's Room scene, built in code as the Unity scene holds it: the game manager, the chat, the
// local player's character and a remote player's ("Bob"), one object of each room script and the
// prefabs they spawn by name. Art is a blank placeholder.
using System;
using elnotec.Utilities.Networking;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;

public static class RoomScene
{
    /// <summary>Layers: the characters' electricity, the fire (in the ice melt's mask), the electric tail.</summary>
    const int ElecLayer = 9, FireLayer = 10, TailLayer = 11;

    public static void Build()
    {
        // As the lobby leaves it: connected and in the room.
        if (!PhotonNetwork.InRoom)
        {
            var nick = Environment.GetEnvironmentVariable("GAME_PLAYER_NAME");
            PhotonNetwork.NickName = string.IsNullOrEmpty(nick) ? "Player" : nick;
            PhotonNetwork.AuthValues = new AuthenticationValues { UserId = SystemInfo.deviceUniqueIdentifier };
            PhotonNetwork.ConnectUsingSettings();
            PhotonNetwork.JoinRoom("Room");
        }
        var bob = PhotonServer.Find("Bob") ?? PhotonServer.Join("Bob", "Bob-id");

        new GameObject("GameManager").AddComponent<UIManager>();
        var canvas = Ui("Canvas", null);

        // The chat places itself under the Canvas at Start.
        var chat = Ui("Chat", null).AddComponent<InRoomChat>();
        View(chat.gameObject, null);
        chat.inputMessage = Ui("ChatInput", chat.gameObject).AddComponent<InputField>();
        chat.btnSend = Ui("Send", chat.gameObject);
        chat.btnSend.AddComponent<Button>();
        chat.lblRoomMessage = Ui("ChatText", chat.gameObject);
        chat.lblRoomMessage.AddComponent<Text>();

        // Bob holds his stick out (a balloon touching him bursts); the local player's is put away.
        var me = Character("Me", PhotonNetwork.LocalPlayer, 0, false);
        Character("Bob", bob, 3, true);

        // Fire: put out by water or Dizz; its flame is the Fire-tagged object the ice melts near.
        var fire = Trigger(Obj("Fire", null, 20, 0), 1);
        var fc = fire.AddComponent<Fire_Control>();
        fc.MyAudiosourceforFire = fire.AddComponent<AudioSource>();
        fc.MyAudiosourceforFire.clip = new AudioClip { name = "FireLoop" };
        fc.smokeaudioclip = new AudioClip { name = "Smoke" };
        fc.smoke = Obj("Smoke", fire, 0, 1, active: false).AddComponent<Animator>();
        var flame = Obj("Flame", fire, 0, 0, "Fire", FireLayer);
        fc.fire = flame.AddComponent<Animator>();
        flame.AddComponent<SpriteRenderer>();
        Square(flame);
        Trigger(Obj("Dizz", null, 22, 0, "Dizz"));

        // Interactive objects: a one-shot door and a bush that shakes and settles back.
        Interactive("Door", 14, true, ("Door_Open", 2f), ("Door_Close", 2f));
        Interactive("Bush", 16, false, ("Bush_Shake", 1f), ("Bush_Back", 1f));
        var mill = Obj("Windmill", null, 12, 4);
        mill.AddComponent<RotatingOBJ>();
        Anim(mill, true, ("Windmill_Turn", 4f, WrapMode.Loop));

        // Room objects: the children are the templates (prefab names and start spots).
        var roomObjs = Obj("RoomObjects", null, 0, -3);
        roomObjs.AddComponent<RoomObj_Control>();
        Obj("Box", roomObjs, 6, 0);
        Obj("Barrel", roomObjs, 8, 0);
        Trigger(Obj("ReturnZone", null, 0, -8, "MoveOBJreturn"), 2);

        var tm = Trigger(Obj("Troublemaker", null, -4, 3)).AddComponent<Daoluanzhe>();
        View(tm.gameObject, null);
        tm.Daoluanzhe_Name = Obj("Title", tm.gameObject, 0, 1).AddComponent<TextMesh>();
        tm.Daoluanzhe_Name.text = "暂无捣乱人员";
        tm.Daoluanzhe_Name.color = Color.black;

        var fruit = Obj("FruitAreas", null, 0, -6);
        fruit.AddComponent<guozi>();
        Obj("Area1", fruit, -8, 0).transform.localScale = new Vector3(6, 2, 1);
        Obj("Area2", fruit, 8, 0).transform.localScale = new Vector3(6, 2, 1);

        var rain = Trigger(Obj("RainCloud", null, -10, 6), 2);
        rain.AddComponent<RainControl>();
        Obj("RainDrop", rain, 0, -1);

        var spawner = Trigger(Obj("PropSpawner", null, -6, 0)).AddComponent<CreateDaoju>();
        spawner.CreateDaoju_Name = "Toy";
        spawner.CreatePosition = Obj("SpawnPoint", spawner.gameObject, 0, 1).transform;

        var teleport = Trigger(Obj("Teleport", null, -8, 0)).AddComponent<movepoint>();
        teleport.targetpos = Obj("TeleportTarget", null, 30, 5).transform;

        var dragon = Trigger(Obj("Dragon", null, 0, 10));
        Anim(dragon, true, ("Dragon_Fly", 8f, WrapMode.Loop), ("Dragon_Watch", 3f, WrapMode.Once));
        dragon.AddComponent<dragoncontrol>();
        Trigger(Obj("DragonStop", null, 6, 10, "DragonStop"));

        // Followers: a parallax backdrop, a line between two points, an effect that removes itself.
        var backdrop = Obj("Backdrop", null, 0, 0).AddComponent<DistantView>();
        backdrop.target = me.transform;
        backdrop.speedX = backdrop.speedY = 0.5f;
        var line = Obj("Line", null);
        line.AddComponent<LineRenderer>();
        var ul = line.AddComponent<UI_Linerender>();
        ul.Point1 = Obj("LineStart", null, -2, 8);
        ul.Point2 = Obj("LineEnd", null, 2, 8);
        Obj("Sparkle", null, 1, 1).AddComponent<Deleteauto>();

        var timer = Ui("Timer", canvas).AddComponent<Time_Caculate>();
        Text T(string n) => Ui(n, timer.gameObject).AddComponent<Text>();
        (timer.Hour, timer.Minute, timer.Second) = (T("Hour"), T("Minute"), T("Second"));

        // The tiled sprite: a 64x64 source whose pixels all differ, clamped as an imported sprite is.
        var tex = new Texture2D(64, 64) { wrapMode = TextureWrapMode.Clamp };
        var px = new Color[64 * 64];
        for (int i = 0; i < px.Length; i++) px[i] = new Color(i % 64 / 63f, i / 64 / 63f, 0.5f);
        tex.SetPixels(px);
        var tiles = Obj("TileMaker", null, 0, 14).AddComponent<TiledSprite>();
        tiles.texs = Obj("TileSource", tiles.gameObject).AddComponent<SpriteRenderer>();
        tiles.texs.sprite = Sprite.Create(tex, new Rect(0, 0, 64, 64), Vector2.one * 0.5f);
        tiles.ssss = Obj("Tiled", tiles.gameObject, 3, 0).AddComponent<SpriteRenderer>();

        Obj("Pun2Only", null).AddComponent<AutoDestroyWrongNetLib>().netLib = AutoDestroyWrongNetLib.NetLib.PUN2;
        Obj("UnetOnly", null).AddComponent<AutoDestroyWrongNetLib>().netLib = AutoDestroyWrongNetLib.NetLib.UNET;

        // Prefabs spawned by name through PhotonNetwork.
        var control = new GameObject("RoomOBJ_Control");
        var timing = control.AddComponent<RoomObj>();
        timing.iscontrol = true;
        control.AddComponent<PhotonView>().ObservedComponents.Add(timing);
        Prefab(control);
        foreach (var name in new[] { "Box", "Barrel" })
        {
            var o = Solid(new GameObject(name));
            o.AddComponent<RoomObj>().moveableobj = true;
            Prefab(o);
        }
        foreach (var (name, type) in new[] { ("caomei", GuoziType.guozi_Type.bigger), ("banana", GuoziType.guozi_Type.smaller) })
        {
            var f = Trigger(new GameObject(name));
            f.AddComponent<GuoziType>().Mytype = type;
            f.AddComponent<PhotonView>();
            Prefab(f);
        }
        var drop = new GameObject("RainDrop");
        drop.AddComponent<Rain>();
        drop.AddComponent<PhotonView>();
        Prefab(drop);
        var toy = Solid(new GameObject("Toy"));
        toy.AddComponent<RoomObj>().personalobj = true;
        // The anchor of the owner's hook that holds the toy.
        Obj("Archor", toy).AddComponent<archor>().Mycharacter = me;
        Prefab(toy);
    }

    /// <summary>A character as the player prefab holds it: body, tail, ice melt and the slot that
    /// carries the balloon and the braid; its views owned by that player.</summary>
    static PlayerController Character(string name, Player owner, float x, bool stickOut)
    {
        var root = Obj(name + "Char", null, x, 0);
        var body = Obj(name, root, 0, 0, "Player");
        body.AddComponent<Rigidbody2D>();
        Square(body);
        View(body, owner);
        var pc = body.AddComponent<PlayerController>();
        pc.IsBenti = true;
        body.AddComponent<AudioSource>();
        pc.my_springjoint2d = body.AddComponent<SpringJoint2D>();
        pc.Stick_Parent = Obj("Stick", body);
        Obj("Hammer", pc.Stick_Parent, 0.5f, 0, active: stickOut);
        pc.Electricity = Obj("Electricity", body, 0, 0, "Elec", ElecLayer, false);
        Square(pc.Electricity);
        Trigger(Obj("Water", body, 0.5f, 0, "PlayerWater"));
        pc.ice_Image = Ui("Ice", body).AddComponent<Image>();
        pc.NickName = Obj("Name", body, 0, 1).AddComponent<TextMesh>();

        var tail = Obj("Tail", root);
        tail.AddComponent<EdgeCollider2D>().isTrigger = true;
        tail.AddComponent<Rigidbody2D>();
        tail.AddComponent<LineRenderer>();
        tail.AddComponent<tail_Test>();
        Obj("TailElec", tail, 0, 0, "Elec", TailLayer, false).AddComponent<EdgeCollider2D>().isTrigger = true;

        Obj("IceMelt", root).AddComponent<icesmelt>().mymask = 1 << FireLayer;

        var slot = Obj("Slot", Obj("Items", root));
        var balloon = Obj("Balloon", slot, 0, 2);
        balloon.AddComponent<Rigidbody2D>();
        balloon.AddComponent<SpringJoint2D>();
        balloon.AddComponent<SpriteRenderer>();
        balloon.AddComponent<CircleCollider2D>();
        View(balloon, owner);
        balloon.AddComponent<Balloon>().Boom = new AudioClip { name = "Boom" };
        Obj("Rope", balloon).AddComponent<LineRenderer>();
        var braid = Obj("Bianzi", slot);
        braid.AddComponent<Bianzi>();
        Obj("Bone", braid).AddComponent<Rigidbody2D>();
        return pc;
    }

    static void Interactive(string name, float x, bool once, (string, float) clip1, (string, float) clip2)
    {
        var g = Trigger(Obj(name, null, x, 0));
        var io = g.AddComponent<InterActiveObj>();
        io.Ani = Anim(g, false, (clip1.Item1, clip1.Item2, WrapMode.Once), (clip2.Item1, clip2.Item2, WrapMode.Once));
        (io.AniName1, io.AniName2, io.OnceTrigger) = (clip1.Item1, clip2.Item1, once);
    }

    static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, string tag = "Untagged", int layer = 0, bool active = true)
    {
        var g = new GameObject(name) { tag = tag, layer = layer };
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y);
        g.SetActive(active);
        return g;
    }

    static GameObject Ui(string name, GameObject parent)
    {
        var g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent.transform, false);
        return g;
    }

    static GameObject Trigger(GameObject g, float radius = 0.5f)
    {
        var c = g.AddComponent<CircleCollider2D>();
        (c.isTrigger, c.radius) = (true, radius);
        return g;
    }

    static void Square(GameObject g) => g.AddComponent<PolygonCollider2D>().points =
        new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

    /// <summary>A networked body for a prefab: Rigidbody2D, a solid collider and a PhotonView.</summary>
    static GameObject Solid(GameObject g)
    {
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<CircleCollider2D>();
        g.AddComponent<PhotonView>();
        return g;
    }

    /// <summary>A view of the scene: owned by that player, or by the room when null.</summary>
    static void View(GameObject g, Player owner) => PhotonServer.Own(g.AddComponent<PhotonView>(), owner);

    static Animation Anim(GameObject g, bool auto, params (string name, float length, WrapMode wrap)[] clips)
    {
        var a = g.AddComponent<Animation>();
        a.playAutomatically = auto;
        foreach (var (n, len, wrap) in clips) a.AddClip(new AnimationClip { name = n, length = len, wrapMode = wrap }, n);
        return a;
    }

    static void Prefab(GameObject root)
    {
        Engine.MakePrefab(root);
        Engine.RegisterResource(root.name, root);
    }
}
