// The host's Lobby scene, built in code as the Unity scene holds it: the login panel (name field,
// skin and weapon pickers, custom pictures), the notices and popups NetworkManager shows, the word
// filter, the version check with its TapTap links and the friend list. Art is a blank placeholder.
using System;
using System.IO;
using Photon.Pun.Demo.Asteroids;
using Photon.Pun.Demo.Cockpit;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the Lobby objects and stores them in the fields of NetworkManager, UpdateVersionManager,
/// FilterHelp and FriendListView, so those scripts find them as if the scene had been loaded.
/// </summary>
public static class LobbyScene
{
    public static void Build()
    {
        // The word filter keeps itself across scene loads, so it is a root of its own.
        var filter = new GameObject("FilterHelp").AddComponent<FilterHelp>();
        // The word list is read from minganci.txt next to the program. If the file is missing, the
        // read throws while the scene is being built.
        filter.minganci = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "minganci.txt"))) { name = "minganci" };

        // Every UI object hangs under this Canvas. No rectangle is added to Host.UiRects here, so
        // presses are never judged to be on UI and clicks leave the mouse where it is.
        var canvas = Ui("Canvas", null);
        filter.lobby = Ui("LobbyMainPanel", canvas).AddComponent<LobbyMainPanel>();
        var friends = Ui("FriendListView", canvas).AddComponent<FriendListView>();
        friends.JoinfromFriend = true;

        var nm = new GameObject("NetworkManager").AddComponent<NetworkManager>();
        // The picture loader sits on its own root object, not under the Canvas.
        nm.load = new GameObject("LoadAllPic").AddComponent<LoadAllPic>();
        nm.FriendListManager = friends;

        nm.Login_Background = Ui("Login_Background", canvas);
        nm.Login = Ui("Login", canvas);
        nm.Textname = Ui("NameField", nm.Login).AddComponent<InputField>();
        // Ending an edit of the name field, as the host's "type" command does, calls
        // OnNameChanged.
        nm.Textname.onEndEdit.AddListener(_ => nm.OnNameChanged());
        nm.placeholder = Ui("Placeholder", nm.Textname.gameObject).AddComponent<Text>();
        nm.Version = Ui("Version", nm.Login).AddComponent<Text>();

        nm.login_characters = Ui("login_characters", canvas);
        var chars = nm.login_characters;
        nm.officecharacter = Ui("officecharacter", chars);
        nm.Sprites_Parent = Ui("Sprites_Parent", nm.officecharacter);
        // Five skin images and three weapon images are created, and only the first of each starts
        // active.
        for (int i = 0; i < 5; i++) Ui("Skin" + i, nm.Sprites_Parent, i == 0).AddComponent<Image>();
        nm.officechuizi = Ui("officechuizi", chars);
        nm.Weapon_Parent = Ui("Weapon_Parent", nm.officechuizi);
        for (int i = 0; i < 3; i++) Ui("Weapon" + i, nm.Weapon_Parent, i == 0).AddComponent<Image>();
        // The custom-picture views and lock markers start hidden. In each button pair, the first
        // starts shown and the second hidden.
        nm.customcharacter = Ui("customcharacter", chars, false);
        nm.customrawimage = Ui("CustomCharacterImage", nm.customcharacter).AddComponent<RawImage>();
        nm.customchuizi = Ui("customchuizi", chars, false);
        nm.customrawimage_Chuizi = Ui("CustomChuiziImage", nm.customchuizi).AddComponent<RawImage>();
        nm.lockornot = Ui("lockornot", chars, false);
        nm.lockornot_chuizi = Ui("lockornot_chuizi", chars, false);
        nm.hidejiaoya_button = Ui("hidejiaoya_button", chars);
        nm.showjiaoya_button = Ui("showjiaoya_button", chars, false);
        nm.lockskin_button = Ui("lockskin_button", chars);
        nm.unlockskin_button = Ui("unlockskin_button", chars, false);
        nm.lockchuizi_button = Ui("lockchuizi_button", chars);
        nm.unlockchuizi_button = Ui("unlockchuizi_button", chars, false);
        // The picture gallery: one entry per image in the data folder, its Text holding the file
        // name that SelectCumstomCharacter / SelectCumstomChuizi take.
        var pics = Ui("CustomPics", chars);
        var data = Application.persistentDataPath;
        // Only files directly in the data folder with a .png, .jpg or .jpeg extension, in any
        // letter case, get an entry. A missing folder gives an empty gallery.
        foreach (var file in Directory.Exists(data) ? Directory.GetFiles(data) : new string[0])
            if (Path.GetExtension(file).ToLowerInvariant() is ".png" or ".jpg" or ".jpeg")
                Ui(Path.GetFileName(file), pics).AddComponent<Text>().text = Path.GetFileName(file);

        // These panels and popups start hidden; of this group, only gonggao starts shown.
        nm.SlectionPannel = Ui("SlectionPannel", canvas, false);
        nm.needjiaoxue = Ui("needjiaoxue", nm.SlectionPannel, false);
        nm.Notice = Ui("Notice", canvas, false);
        nm.Notice2 = Ui("Notice2", canvas, false);
        nm.Notice3 = Ui("Notice3", canvas, false);
        nm.Internetwarning = Ui("Internetwarning", canvas, false);
        // The popup is the hidden parent, and NetworkManager gets the Text child inside it.
        nm.minganci = Ui("Minganci", Ui("MinganciPopup", canvas, false)).AddComponent<Text>();
        nm.BlackList = Ui("BlackList", canvas, false);
        nm.gonggao = Ui("gonggao", canvas);

        var update = new GameObject("UpdateVersion").AddComponent<UpdateVersionManager>();
        // The taptap component is added to the same object as UpdateVersionManager.
        update.gameObject.AddComponent<taptap>();
        update.NewVersion_UI = Ui("NewVersion_UI", canvas, false);
        update.Versionresult = Ui("Versionresult", canvas).AddComponent<Text>();
        var versionUrl = Environment.GetEnvironmentVariable("GAME_VERSION_URL");
        // The two URLs are overridden only when their environment variables are set and non-empty;
        // otherwise the component keeps its own values.
        if (!string.IsNullOrEmpty(versionUrl)) update.VersionURL = versionUrl;
        var apkUrl = Environment.GetEnvironmentVariable("GAME_APK_URL");
        if (!string.IsNullOrEmpty(apkUrl)) update.NewAPK_URL = apkUrl;
    }

    static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        var g = new GameObject(name, typeof(RectTransform));
        // Passing false to SetParent keeps the new object's local position, rotation and scale
        // instead of its world ones.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        // active sets only this object's own flag; a child created active under a hidden parent is
        // still not active in the hierarchy.
        g.SetActive(active);
        return g;
    }
}
