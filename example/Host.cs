// The host program's core: it stands in for the Unity editor's player. It loads a scene built in
// code, feeds the mouse, UI presses, contacts and the Photon server's side, and shows objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Photon.Pun;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Process-wide state: Scenes and UiRects live as long as the process does. Start rebuilds a run,
/// and Run then drives it one command at a time, with most commands ending in one or more frames.
/// </summary>
public static class Host
{
    /// <summary>
    /// Maps a scene name to its builder. Program checks the command-line name against these keys,
    /// and Build looks the name up again on every load, so a name missing here throws an
    /// ArgumentException.
    /// </summary>
    public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
    {
        ["Paint"] = PaintScene.Build,
        ["Lobby"] = LobbyScene.Build,
        ["Room"] = RoomScene.Build,
    };

    /// <summary>Screen rectangles covered by UI in the current scene: a press there is a press on UI.</summary>
    public static readonly List<Rect> UiRects = new List<Rect>();

    /// <summary>
    /// Invariant culture makes numbers in commands and printed state use '.' on any machine, so
    /// "1.5" parses to 1.5.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>A fresh run of a scene: everything from an earlier run in this process is forgotten.</summary>
    public static void Start(string scene)
    {
        // The pointer flag is cleared along with the engine reset so a press left over from an
        // earlier run cannot count as a UI press.
        Engine.Reset();
        EventSystem.PointerOnUI = false;
        // The builder is handed to the engine before the load, so both this load and the later
        // "scene" command build through Build.
        Engine.SceneBuilder = Build;
        Engine.LoadSceneNow(scene);
        // One frame is played right after the load, before any command is read.
        Frames(1);
    }

    static void Build(string scene)
    {
        // UI rectangles belong to one scene and are cleared before the builder adds the new
        // scene's. Without this, presses would be judged against an earlier scene's UI.
        UiRects.Clear();
        if (!Scenes.TryGetValue(scene, out var build)) throw new ArgumentException("no scene " + scene);
        build();
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            // While paused, no frame is played: Suspend gets one frame's delta time instead, so
            // paused frames are still counted out one by one.
            if (Engine.Paused) Engine.Suspend(Engine.DeltaTime);
            else Engine.Frame();
        }
    }

    /// <summary>
    /// Edges count as inside. With a rect at (0,0) of width 100 and height 160, a press at
    /// (100,160) is on UI.
    /// </summary>
    static bool OnUi(float x, float y) => UiRects.Exists(r => x >= r.x && x <= r.x + r.width && y >= r.y && y <= r.y + r.height);

    /// <summary>An object by name (active ones first), or a path "Root/Child/Child" where "#N" is the Nth child.</summary>
    public static GameObject Find(string name)
    {
        // The first part picks a root among all objects. An active object replaces an inactive
        // match found earlier, but never replaces an active one, so with two active matches the
        // first in Engine.Objects wins.
        var parts = name.Split('/');
        GameObject found = null;
        foreach (var g in Engine.Objects)
            if (g.name == parts[0] && (found == null || (!found.activeInHierarchy && g.activeInHierarchy))) found = g;
        if (found == null || parts.Length == 1) return found;
        var t = found.transform;
        // Each later part steps down from the current transform, and "#2" means child index 2. An
        // unparsable index, or one at or past childCount, gives null; that ends the walk and the
        // whole lookup returns null.
        for (int i = 1; i < parts.Length && t != null; i++)
            t = parts[i].StartsWith("#") ? (int.TryParse(parts[i].Substring(1), out var n) && n < t.childCount ? t.GetChild(n) : null) : t.Find(parts[i]);
        return t == null ? null : t.gameObject;
    }

    /// <summary>
    /// A missing object becomes an ArgumentException, which Run prints, so a bad name stops only
    /// that command.
    /// </summary>
    static GameObject Need(string name) => Find(name) ?? throw new ArgumentException("no object named " + name);

    static float F(string s) => float.Parse(s, Inv);

    /// <summary>Runs one command line; a failed command prints why and the run goes on.</summary>
    public static void Run(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with '#' are skipped before the echo, so comment lines in
        // a command script print nothing.
        if (line.Length == 0 || line.StartsWith("#")) return;
        Console.WriteLine("> " + line);
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Other exceptions are printed and swallowed; a TargetInvocationException is not caught
        // here and propagates out of Run.
        try { Execute(a, line); }
        catch (Exception e) when (!(e is TargetInvocationException))
        {
            Engine.Output("! " + e.Message);
        }
    }

    /// <summary>
    /// Returns the text after the first `words` words, keeping inner spaces as typed. Rest("type
    /// Name hello  world", 2) skips "type" and "Name", stops at the space at index 9 and returns
    /// "hello  world". When the line ends right after the skipped words, it returns "".
    /// </summary>
    static string Rest(string line, int words)
    {
        int i = 0;
        for (int w = 0; w < words; w++)
        {
            while (i < line.Length && line[i] == ' ') i++;
            while (i < line.Length && line[i] != ' ') i++;
        }
        return i < line.Length ? line.Substring(i + 1) : "";
    }

    static void Execute(string[] a, string line)
    {
        // a[0] always exists because Run drops empty lines. A missing later argument throws
        // IndexOutOfRangeException, which Run reports like any other failure.
        switch (a[0])
        {
            case "frames": Frames(int.Parse(a[1])); break;
            // Seconds are turned into frames at 60 a second: "wait 0.5" rounds 30 and runs 30
            // frames.
            case "wait": Frames((int)Math.Round(F(a[1]) * 60)); break;
            case "press":
                // The UI flag is set from the press point before the press, so that press's frame
                // already sees it. release clears the flag only after its own frame.
                EventSystem.PointerOnUI = OnUi(F(a[1]), F(a[2]));
                Input.Press(F(a[1]), F(a[2])); Frames(1); break;
            case "move": Input.Move(F(a[1]), F(a[2])); Frames(1); break;
            case "release":
                Input.Release(F(a[1]), F(a[2])); Frames(1);
                EventSystem.PointerOnUI = false; break;
            case "scroll": Input.Scroll(F(a[1])); Frames(1); break;
            case "click": Click(Need(a[1])); break;
            case "type":
            {
                var field = Need(a[1]).GetComponent<InputField>() ?? throw new ArgumentException(a[1] + " has no InputField");
                // Typing needs a field that is shown and interactable. Setting the text and firing
                // onEndEdit run together inside Script, so a throwing listener is reported and the
                // frame still runs.
                if (!field.isActiveAndEnabled || !field.interactable) throw new ArgumentException(a[1] + " does not take input now");
                var text = Rest(line, 2);
                Script(() => { field.text = text; field.onEndEdit.Invoke(text); });
                Frames(1);
                break;
            }
            case "choose":
            {
                var drop = Need(a[1]).GetComponent<Dropdown>() ?? throw new ArgumentException(a[1] + " has no Dropdown");
                var n = int.Parse(a[2]);
                // Exceptions thrown while setting the dropdown's value are reported by Script
                // rather than ending the command.
                Script(() => drop.value = n);
                Frames(1);
                break;
            }
            // With nothing after the method name, arg is null, and CallMethod accepts a method
            // with no parameters or with one optional parameter.
            case "call": CallMethod(Need(a[1]), a[2], a.Length > 3 ? Rest(line, 3) : null); Frames(1); break;
            // Only x and y come from the command; z is kept from the object's current position.
            case "put": Need(a[1]).transform.position = new Vector3(F(a[2]), F(a[3]), Need(a[1]).transform.position.z); Frames(1); break;
            // touch, stay and leave send the enter, stay and exit contacts between the two named
            // objects, each followed by one frame.
            case "touch": Physics2D.Contact(Need(a[1]), Need(a[2]), "enter"); Frames(1); break;
            case "stay": Physics2D.Contact(Need(a[1]), Need(a[2]), "stay"); Frames(1); break;
            case "leave": Physics2D.Contact(Need(a[1]), Need(a[2]), "exit"); Frames(1); break;
            // pause plays no frame. resume plays one real frame right after unpausing.
            case "pause": Engine.Pause(true); break;
            case "resume": Engine.Pause(false); Frames(1); break;
            case "net": Net(a, line); Frames(1); break;
            case "scene": Engine.LoadSceneNow(a[1]); Frames(1); break;
            // The whole rest of the line is the name, so names with spaces such as "Main Camera"
            // need no quoting.
            case "show": Engine.Output(Show(Need(Rest(line, 1)))); break;
            default: throw new ArgumentException("unknown command " + a[0]);
        }
    }

    /// <summary>A UI press and release on the object: a Button fires onClick, a Toggle flips.</summary>
    static void Click(GameObject g)
    {
        if (!g.activeInHierarchy) throw new ArgumentException(g.name + " is not shown");
        var selectable = g.GetComponent<Selectable>() ?? throw new ArgumentException(g.name + " is not a button or toggle");
        // The press lands on the UI: the pointer goes into the scene's UI area first.
        if (UiRects.Count > 0) Input.Move(UiRects[0].x + UiRects[0].width / 2, UiRects[0].y + UiRects[0].height / 2);
        EventSystem.PointerOnUI = true;
        // Press and release happen at the current mouse position. That is the first UI rect's
        // centre when the scene has rects; otherwise it is wherever the mouse last was.
        Input.Press(Input.mousePosition.x, Input.mousePosition.y);
        Frames(1);
        Input.Release(Input.mousePosition.x, Input.mousePosition.y);
        // The control is checked only after the press frame, so if that frame disables it, no
        // click happens.
        if (selectable.interactable && selectable.isActiveAndEnabled)
        {
            // A Button fires onClick and a Toggle flips isOn. Any other Selectable only gets the
            // press and release.
            if (selectable is Button b) Script(b.onClick.Invoke);
            else if (selectable is Toggle t) Script(() => t.isOn = !t.isOn);
        }
        Frames(1);
        // The flag stays set through the click's frames and is cleared afterwards, so later mouse
        // commands are not taken as UI.
        EventSystem.PointerOnUI = false;
    }

    /// <summary>Runs the scripts' listeners: what they throw is reported, as Unity logs it, and the run goes on.</summary>
    static void Script(Action action)
    {
        try { action(); }
        catch (Exception e) { Engine.Report(e); }
    }

    /// <summary>A public method of a script on the object, as a scene's button wiring calls it.</summary>
    static void CallMethod(GameObject g, string method, string arg)
    {
        // Components are searched in order, and the first public instance method whose name and
        // parameter count fit is invoked once. Same-named methods after it, on this component or
        // later ones, are never tried.
        foreach (var c in g.GetComponents<MonoBehaviour>())
            foreach (var m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                var ps = m.GetParameters();
                // A method fits when its parameter count equals the argument count (0 or 1). It
                // also fits when there is no argument and its single parameter is optional, in
                // which case that parameter's default value is passed.
                if (m.Name != method || ps.Length != (arg == null ? 0 : 1) && !(arg == null && ps.Length == 1 && ps[0].IsOptional)) continue;
                var args = ps.Length == 0 ? new object[0] : new[] { arg == null ? ps[0].DefaultValue : Convert(arg, ps[0].ParameterType) };
                try
                {
                    var result = m.Invoke(c, args);
                    // Non-void results are printed, with null shown as "null". An exception inside
                    // the method arrives wrapped, and its inner exception is what gets reported.
                    if (m.ReturnType != typeof(void)) Engine.Output(method + " returned " + (result ?? "null"));
                }
                catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
                return;
            }
        throw new ArgumentException(g.name + " has no public method " + method);
    }

    /// <summary>
    /// Strings pass through unchanged. For a Component type, the object named by the text is found
    /// and asked for that component, which can be null. A GameObject is found by name, and anything
    /// else goes through ChangeType, so "2.5" becomes a float 2.5.
    /// </summary>
    static object Convert(string s, Type t)
    {
        if (t == typeof(string)) return s;
        if (typeof(Component).IsAssignableFrom(t)) return Need(s).GetComponent(t);
        if (t == typeof(GameObject)) return Need(s);
        return System.Convert.ChangeType(s, t, Inv);
    }

    static void Net(string[] a, string line)
    {
        switch (a[1])
        {
            // join takes a nickname and an optional id; the id defaults to the nickname plus
            // "-id", so "net join Ann" gives Ann-id.
            case "join": PhotonServer.Join(a[2], a.Length > 3 ? a[3] : a[2] + "-id"); break;
            case "master": PhotonServer.SetMaster(RemoteOrMe(a[2])); break;
            case "say":
            {
                PhotonView chat = null;
                // The chat view is the PhotonView on the last active object carrying InRoomChat.
                // The text after the speaker's name is sent as the Chat RPC from that player.
                foreach (var g in Engine.Objects)
                    if (g.activeInHierarchy && g.GetComponent<InRoomChat>() != null) chat = g.GetComponent<PhotonView>();
                PhotonServer.Rpc(Remote(a[2]), chat ?? throw new ArgumentException("no chat in this scene"), "Chat", Rest(line, 3));
                break;
            }
            case "own": PhotonServer.Own(Need(a[2]).GetComponent<PhotonView>(), RemoteOrMe(a[3])); break;
            case "send":
            {
                // Every value after the view name must parse as an int: "net send Box 1 2" sends
                // {1, 2}.
                var data = new object[a.Length - 3];
                for (int i = 3; i < a.Length; i++) data[i - 3] = int.Parse(a[i]);
                PhotonServer.Serialize(Need(a[2]).GetComponent<PhotonView>(), data);
                break;
            }
            case "leave": PhotonServer.Leave(Remote(a[2])); break;
            case "drop": PhotonServer.Drop(); break;
            case "show": Engine.Output(NetState()); break;
            default: throw new ArgumentException("net join|leave|master|say|own|send|drop|show");
        }
    }

    static Photon.Realtime.Player Remote(string nick) => PhotonServer.Find(nick) ?? throw new ArgumentException("no player " + nick);
    /// <summary>
    /// "me" stands for the local player; any other name must be a player PhotonServer can find.
    /// </summary>
    static Photon.Realtime.Player RemoteOrMe(string nick) => nick == "me" ? PhotonNetwork.LocalPlayer : Remote(nick);

    /// <summary>The connection, the local player and, in a room, the room and its players.</summary>
    static string NetState()
    {
        static string Props(ExitGames.Client.Photon.Hashtable h) => "{" + string.Join(", ", h.Select(kv => kv.Key + "=" + System.Convert.ToString(kv.Value, Inv))) + "}";
        var me = PhotonNetwork.LocalPlayer;
        var sb = new System.Text.StringBuilder();
        sb.Append("connected=").Append(PhotonNetwork.IsConnected).Append(" me=\"").Append(me.NickName).Append("\" props=").Append(Props(me.CustomProperties));
        var room = PhotonNetwork.CurrentRoom;
        // Outside a room the state ends here. In a room, each player follows on its own indented
        // line, and the master client is marked.
        if (room == null) return sb.Append(" room=none").ToString();
        sb.Append("\nroom=\"").Append(room.Name).Append("\" props=").Append(Props(room.CustomProperties));
        foreach (var p in room.Players.Values)
            sb.Append("\n  ").Append(p.NickName).Append(p.IsMasterClient ? " (master)" : "").Append(" props=").Append(Props(p.CustomProperties));
        return sb.ToString();
    }

    /// <summary>The object's state and the simple public values of each of its components.</summary>
    public static string Show(GameObject g)
    {
        var t = g.transform;
        var sb = new System.Text.StringBuilder();
        sb.AppendFormat(Inv, "{0}: active={1} pos={2} rot={3:0.##} scale={4}", g.name, g.activeInHierarchy, t.position, t.eulerAngles.z, t.localScale);
        if (t.childCount > 0)
        {
            var names = new List<string>();
            foreach (Transform ch in t) names.Add(ch.name);
            sb.Append(" children=[").Append(string.Join(", ", names)).Append(']');
        }
        // Every component except the Transform gets its own line, after the object's position, z
        // rotation, scale and child names.
        foreach (var c in g.GetComponents<Component>())
        {
            if (c is Transform) continue;
            sb.Append("\n  ").Append(c.GetType().Name).Append(':');
            // Walks from the component's own type up through its base types and stops at Component
            // or MonoBehaviour, so members of those and their bases are not listed. DeclaredOnly
            // keeps a member from being printed again at each level.
            for (var type = c.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    Value(sb, f.Name, () => f.GetValue(c));
                foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (p.GetIndexParameters().Length == 0) Value(sb, p.Name, () => p.GetValue(c));
            }
        }
        return sb.ToString();
    }

    static IEnumerable<string> Items(System.Collections.IList list)
    {
        // A Unity object prints its name, or "null" when it tests false. A friend entry prints
        // nick/id, and anything else prints as invariant text.
        foreach (var item in list)
            yield return item switch
            {
                UnityEngine.Object o => o ? o.name : "null",
                Photon.Pun.Demo.Cockpit.FriendListView.FriendDetail f => f.NickName + "/" + f.UserId,
                _ => System.Convert.ToString(item, Inv),
            };
    }

    static void Value(System.Text.StringBuilder sb, string name, Func<object> get)
    {
        object v;
        // A getter that throws just leaves that member out instead of stopping the listing.
        try { v = get(); } catch { return; }
        // Only simple values are shown: quoted strings, and floats to three decimals (1.23456
        // prints 1.235). Also shown are textures and sprites with their size, other Unity objects
        // by name, bools, ints, enums, vectors, colours and lists of at most 20 items. Null and
        // anything else are omitted.
        string s = v switch
        {
            null => null,
            string str => "\"" + str + "\"",
            float f => f.ToString("0.###", Inv),
            Texture tex when tex => (tex.name + " " + tex.width + "x" + tex.height).Trim(),
            Sprite sp when sp && sp.texture => (sp.name + " " + sp.texture.width + "x" + sp.texture.height).Trim(),
            UnityEngine.Object o => o ? o.name : null,
            bool or int or Enum or Vector2 or Vector3 or Color => System.Convert.ToString(v, Inv),
            System.Collections.IList list when list.Count <= 20 => "[" + string.Join(", ", Items(list)) + "]",
            _ => null,
        };
        if (s != null) sb.Append(' ').Append(name).Append('=').Append(s);
    }
}
