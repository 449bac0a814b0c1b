/*
 * Drives the Lobby scene through the host. Each fact starts the scene, sends Run commands (type
 * into a field, call a method on an object, step frames, drop the network), then asserts on shown
 * objects, player prefs, the local Photon player's custom properties and the URLs Application was
 * asked to open. The constructor resets the engine and points the proxy, version and download
 * variables at a local web server fed from the pages dictionary. Tests edit pages before starting
 * the scene to shape what the scene downloads. Calling Lobby() again models the next launch, and
 * prefs carry over between launches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameAnalyticsSDK;
using Photon.Pun;
using Photon.Pun.Demo.Asteroids;
using Photon.Pun.Demo.Cockpit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Lobby jobs L1-L13, driven through the host; a second run is another Host.Start.</summary>
public class LobbyTests : SceneTest
{
    // The block list (through http_proxy) and the version files come from this local server only.
    readonly Dictionary<string, string> pages = new Dictionary<string, string> { ["/version.txt"] = "1.0.0" };
    /// <summary>
    /// Built on the pages dictionary; L9 removes an entry between two starts and the second start
    /// sees the change.
    /// </summary>
    readonly LocalWeb web;
    static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC");
    /// <summary>
    /// Matches one replacement token: a parenthesised choice among seven fixed phrases. It is
    /// wrapped in an outer group so that a quantifier such as {5} repeats the whole token.
    /// </summary>
    const string Phrase = @"(\((爱你哦|么么哒|嘿嘿嘿|亲一个|不吵了|亲爱的|我错了)\))";

    public LobbyTests()
    {
        Engine.Reset();
        web = new LocalWeb(pages);
        // UnityWebRequest reads http_proxy on every request and sends plain-http, non-loopback
        // URLs through it, so the block-list fetch reaches the local server.
        Environment.SetEnvironmentVariable("http_proxy", web.Url);
        Environment.SetEnvironmentVariable("GAME_VERSION_URL", web.Url + "/version.txt");
        Environment.SetEnvironmentVariable("GAME_APK_URL", web.Url + "/apk.txt");
        // L9 puts this device id into the block list.
        Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "dev-1");
    }

    public override void Dispose()
    {
        // Stops the local server before the base teardown.
        web.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// Each call is a fresh start of the scene; state survives only through prefs and files.
    /// </summary>
    static void Lobby() => Host.Start("Lobby");
    /// <summary>
    /// Uses activeInHierarchy, so an object under a hidden parent counts as hidden.
    /// </summary>
    static bool Shown(string name) => Obj(name).activeInHierarchy;
    static object Prop(string key) => PhotonNetwork.LocalPlayer.CustomProperties[key];

    [Fact]
    public void L1_FirstStart()
    {
        // Neither listed id is dev-1. The log should report the count of 2 and the block screen
        // should stay hidden.
        pages["/blacklist.txt"] = "dev-8\ndev-9";
        Lobby();
        Assert.Equal("起个名字(不可更改)", Get<Text>("Placeholder").text);
        Assert.True(Get<NetworkManager>("NetworkManager").isnewfplayerornot);
        Assert.Contains("NewWanjia", GameAnalytics.Events);
        Assert.Equal(0, Prop("XingxiangID"));
        Assert.Equal(0, Prop("WeaponID"));
        Assert.Equal("", Prop("ZiDingyiID"));
        Assert.Equal("", Prop("ZiDingyiIDchuizi"));
        Assert.Equal("1.0.0", Get<Text>("Version").text);
        Assert.True(Logged("黑名单一共有2个"));
        Assert.False(Shown("BlackList"));
    }

    [Fact]
    public void L2_NameAndConnect()
    {
        Lobby();
        Run("type NameField Ann", "call NetworkManager right", "call NetworkManager Connect");
        Assert.Equal("Ann", PlayerPrefs.GetString("Name"));
        Assert.Equal(1, PlayerPrefs.GetInt("Xingxiang"));
        Assert.True(PhotonNetwork.IsConnected);
        Assert.Equal("Ann", PhotonNetwork.NickName);
        Assert.False(Shown("Login") || Shown("login_characters") || Shown("Login_Background"));
        // needjiaoxue appears on this first connect; L3 expects it hidden on a later one.
        Assert.True(Shown("SlectionPannel") && Shown("needjiaoxue"));
        Assert.Empty(Get<FriendListView>("FriendListView").FriendDetails);
    }

    [Fact]
    public void Connect_RejectsBadNames()
    {
        Lobby();
        // An empty name raises Notice. It is still shown after 68 frames and gone after the 69th.
        Run("call NetworkManager Connect", "frames 68");
        Assert.True(Shown("Notice"));
        Run("frames 1");
        Assert.False(Shown("Notice"));
        foreach (var (name, notice) in new[] { ("a b", "Notice3"), ("a|b", "Notice3"), ("abcdefghi", "Notice2") })
        {
            Run("type NameField " + name, "call NetworkManager Connect");
            Assert.True(Shown(notice), name);
            // 70 frames lets each notice close before the next name is tried.
            Run("frames 70");
        }
        // A listed word inside the name shows the popup with that word, does not connect and saves
        // no name.
        Run("type NameField myidiot", "call NetworkManager Connect");
        Assert.True(Shown("MinganciPopup"));
        Assert.Equal("idiot", Get<Text>("Minganci").text);
        Assert.False(PhotonNetwork.IsConnected || PlayerPrefs.HasKey("Name"));
        Run("type NameField abcdefgh", "call NetworkManager Connect");
        Assert.True(PhotonNetwork.IsConnected);
    }

    [Fact]
    public void L3_NextStart()
    {
        Lobby();
        // right and right2 move the skin and the weapon to index 1 before the name is saved.
        Run("call NetworkManager right", "call NetworkManager right2", "type NameField Ann", "call NetworkManager Connect");
        Lobby();
        Assert.Equal("Ann", Get<InputField>("NameField").text);
        // Once a name is saved, the field comes back filled and locked.
        Assert.False(Get<InputField>("NameField").enabled);
        Assert.True(Shown("Sprites_Parent/Skin1") && !Shown("Sprites_Parent/Skin0"));
        Assert.True(Shown("Weapon_Parent/Weapon1") && !Shown("Weapon_Parent/Weapon0"));
        Run("call NetworkManager Connect");
        Assert.True(PhotonNetwork.IsConnected && Shown("SlectionPannel") && !Shown("needjiaoxue"));
        // A saved name that now holds a listed word is not restored.
        PlayerPrefs.SetString("Name", "stupidAnn");
        Lobby();
        Assert.Equal("", Get<InputField>("NameField").text);
        Assert.Equal("起个名字(不可更改)", Get<Text>("Placeholder").text);
    }

    [Fact]
    public void L4_Skins()
    {
        Lobby();
        // Left from the first wraps to the last, right from the last back to the first.
        Run("call NetworkManager left", "call NetworkManager left2");
        Assert.Equal(4, Prop("XingxiangID"));
        Assert.Equal(2, Prop("WeaponID"));
        Assert.True(Shown("Sprites_Parent/Skin4") && Shown("Weapon_Parent/Weapon2"));
        Run("call NetworkManager right", "call NetworkManager right2");
        Assert.True(Shown("Sprites_Parent/Skin0") && !Shown("Sprites_Parent/Skin4") && !Shown("Weapon_Parent/Weapon2"));
        // From 4 and 2, the first right wraps to 0 and this one reaches 1.
        Run("call NetworkManager right", "call NetworkManager right2");
        Assert.Equal(1, Prop("XingxiangID"));
        Assert.Equal(1, Prop("WeaponID"));
        Assert.True(Shown("Sprites_Parent/Skin1") && !Shown("Sprites_Parent/Skin0"));
        Assert.True(Shown("Weapon_Parent/Weapon1") && !Shown("Weapon_Parent/Weapon0"));
    }

    [Fact]
    public void L5_CustomPictures()
    {
        File.WriteAllBytes(Path.Combine(Data, "me.png"), Png);
        Lobby();
        // Pictures are chosen by file name within the data folder.
        Run("call NetworkManager SelectCumstomCharacter me.png", "call NetworkManager backtologin");
        Assert.True(Shown("customcharacter") && Shown("lockornot") && !Shown("officecharacter"));
        // Clearing the chosen hammer picture brings back the official one and hides its lock.
        Run("call NetworkManager SelectCumstomChuizi me.png", "call NetworkManager ClearCumstomChuizi", "call NetworkManager backtologin");
        Assert.True(Shown("officechuizi") && !Shown("customchuizi") && !Shown("lockornot_chuizi"));
        Run("type NameField Ann", "call NetworkManager Connect");
        Lobby();
        // After connecting and restarting, the custom picture is loaded again from the file.
        Assert.Equal(1, Get<RawImage>("CustomCharacterImage").texture.width);
        Assert.True(Shown("customcharacter") && !Shown("officecharacter"));
        Assert.Equal("me.png", Prop("ZiDingyiID"));
        // With the file gone, the next start falls back to the official character and clears
        // ZiDingyiID.
        File.Delete(Path.Combine(Data, "me.png"));
        Lobby();
        Assert.True(Shown("officecharacter") && !Shown("customcharacter"));
        Assert.Equal("", Prop("ZiDingyiID"));
    }

    [Fact]
    public void L6_Preferences()
    {
        Lobby();
        // On a first start the pref reads "no".
        Assert.Equal("no", Prop("HideJiaoYa"));
        Run("call NetworkManager HideJiaoya", "call NetworkManager lockskin", "call NetworkManager lockchuizi");
        Assert.Equal("yes", Prop("LockSkin"));
        // A restart must show the toggled state from prefs in both the property and the buttons.
        Lobby();
        Assert.Equal("yes", Prop("HideJiaoYa"));
        Assert.True(Shown("showjiaoya_button") && !Shown("hidejiaoya_button"));
        Assert.True(Shown("unlockskin_button") && !Shown("lockskin_button"));
        Assert.True(Shown("unlockchuizi_button") && !Shown("lockchuizi_button"));
        Run("call NetworkManager ShowJiaoya", "call NetworkManager unlockskin", "call NetworkManager unlockchuizi");
        Assert.Equal("no", Prop("LockChuizi"));
        Lobby();
        Assert.True(Shown("lockskin_button") && Shown("lockchuizi_button") && !Shown("unlockskin_button"));
    }

    [Fact]
    public void L7_Friends()
    {
        // Two parallel arrays, matched by index and joined with '|'.
        PlayerPrefsX.SetStringArray("FriendUserID", '|', "u1", "u2");
        PlayerPrefsX.SetStringArray("FriendNickname", '|', "Bo", "Cy");
        Lobby();
        Run("call NetworkManager Addfriend", "type NameField Ann", "call NetworkManager Connect");
        var view = Get<FriendListView>("FriendListView");
        // Addfriend appends one fixed entry after the two saved ones.
        Assert.Equal(new[] { "Bo", "Cy", "老铁侠" }, Array.ConvertAll(view.FriendDetails, f => f.NickName));
        Assert.Equal(new[] { "u1", "u2", "123456" }, Array.ConvertAll(view.FriendDetails, f => f.UserId));
        view.JoinfromFriend = false;
        // JoinRoom joins only while the view's JoinfromFriend flag is set.
        Run("call NetworkManager JoinRoom R1");
        Assert.False(PhotonNetwork.InRoom);
        view.JoinfromFriend = true;
        Run("call NetworkManager JoinRoom R1");
        Assert.Equal("R1", PhotonNetwork.CurrentRoom.Name);
    }

    [Fact]
    public void L8_Disconnect()
    {
        Lobby();
        // Dropping the network after connecting disconnects and shows the warning.
        Run("type NameField Ann", "call NetworkManager Connect", "net drop");
        Assert.False(PhotonNetwork.IsConnected);
        Assert.True(Shown("Internetwarning"));
        // The warning is gone after 69 frames.
        Run("frames 69");
        Assert.False(Shown("Internetwarning"));
        Run("call NetworkManager Connect");
        Assert.True(PhotonNetwork.IsConnected && Shown("SlectionPannel"));
    }

    [Fact]
    public void L9_BlockList()
    {
        // dev-1 is listed, so the block screen shows; the trailing newline does not stop the
        // match.
        pages["/blacklist.txt"] = "dev-9\ndev-1\n";
        Lobby();
        Assert.True(Shown("BlackList"));
        // With no list page, the next start shows no block screen.
        pages.Remove("/blacklist.txt");
        Lobby();
        Assert.False(Shown("BlackList"));
    }

    [Fact]
    public void L10_Version()
    {
        pages["/version.txt"] = "1.1.0";
        pages["/apk.txt"] = "https://127.0.0.1/game.apk\n";
        Lobby();
        // The server reports 1.1.0 and GAME_VERSION is unset, so the update prompt shows.
        Assert.True(Shown("NewVersion_UI"));
        Run("call UpdateVersion DonlowdNewestVersion");
        // The download link is opened without its trailing newline, and the game quits.
        Assert.Equal(new[] { "https://127.0.0.1/game.apk" }, Application.OpenedURLs);
        Assert.True(Application.QuitCalled);
        // With this app listed as installed, the same call opens a different link.
        Environment.SetEnvironmentVariable("GAME_INSTALLED_APPS", "com.taptap");
        Run("call UpdateVersion DonlowdNewestVersion");
        Assert.Equal("http://game-updates.example/Forest", Application.OpenedURLs[1]);
        // When the local version equals the server's, there is no prompt and the result text is
        // set.
        Environment.SetEnvironmentVariable("GAME_VERSION", "1.1.0");
        Lobby();
        Assert.False(Shown("NewVersion_UI"));
        Assert.Equal("当前版本已经是最新版本", Get<Text>("Versionresult").text);
    }

    [Fact]
    public void L11_Links()
    {
        Lobby();
        // Eight calls are expected to open seven URLs, so one opens none; only the start of each
        // URL is checked, in order.
        foreach (var m in new[] { "CommentThisGame", "GuanzhuThisGame", "Weibo", "KefuQQ", "Taphuodong", "Xiaohongshuhuodong" })
            Run("call UpdateVersion " + m);
        Run("call NetworkManager Qqun", "call NetworkManager KefuQQ");
        var starts = new[] { "https://www.taptap.com/app/", "https://weibo.com/", "mqqwpa://", "https://www.taptap.com/topic/", "http://xhslink.com/", "https://jq.qq.com/", "mqqwpa://" };
        Assert.Equal(starts.Length, Application.OpenedURLs.Count);
        for (int i = 0; i < starts.Length; i++) Assert.StartsWith(starts[i], Application.OpenedURLs[i]);
        Environment.SetEnvironmentVariable("GAME_INSTALLED_APPS", "com.taptap");
        Run("call UpdateVersion CommentThisGame");
        // With the app installed, the comment call opens an app-scheme link, at index 7.
        Assert.StartsWith("taptap://", Application.OpenedURLs[starts.Length]);
    }

    [Fact]
    public void L12_Buttons()
    {
        Lobby();
        // NotNoticeAnyMore is saved, so the next start keeps gonggao hidden.
        Run("call UpdateVersion NotNoticeAnyMore", "call NetworkManager GiveUP");
        Assert.True(Application.QuitCalled);
        Lobby();
        Assert.False(Shown("gonggao"));
        Run("call UpdateVersion Giveup");
        Assert.True(Application.QuitCalled);
        // clearcundang removes saved keys, including the two set above.
        Run("call NetworkManager clearcundang");
        Assert.False(PlayerPrefs.HasKey("HideJiaoYa") || PlayerPrefs.HasKey("NotNoticeAnymoreGonggao"));
        // Loading Paint destroys NetworkManager, but FilterHelp is expected to remain.
        Run("call NetworkManager Paint");
        Assert.Equal("Paint", Engine.CurrentScene);
        Assert.Null(Obj("NetworkManager"));
        Assert.NotNull(Obj("FilterHelp"));
    }

    [Fact]
    public void L13_WordFilter()
    {
        Lobby();
        // The word file ships beside the tests, is split on '|' and must load in the same order.
        var words = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "minganci.txt")).Split('|');
        Assert.Equal(words, LobbyMainPanel.Instance.minganci);
        // Only one word comes back, here "idiot", although L3 shows "stupid" is listed too.
        Assert.Equal("idiot", FilterHelp.Instance.ifhasminganci("stupid idiot"));
        Assert.Null(FilterHelp.Instance.ifhasminganci("Ann"));
    }

    [Fact]
    public void Compare_ReplacesEachCharacter()
    {
        Lobby();
        // Each letter becomes one token: five for "idiot" and six for "stupid", with the rest left
        // as is.
        Assert.Matches("^an " + Phrase + "{5}, so " + Phrase + "{6}!$", FilterHelp.Instance.Compare("an idiot, so stupid!"));
        // Text with no listed word comes back unchanged.
        Assert.Equal("hello", FilterHelp.Instance.Compare("hello"));
    }
}
