/*
 * Drives the login screen and the lobby entry. Start gathers the skin and weapon objects from the
 * children of two parents, restores the saved name, choices and toggles from PlayerPrefs, and
 * publishes the choices as Photon player custom properties. Connect checks or reuses the name,
 * saves the choices and connects; OnConnectedToMaster, or an existing connection, leads to
 * GotoLobby, which loads the friend list and shows the selection panel. Update counts frames so
 * that any notice is hidden 70 frames after it appears. Awake also starts a download that shows
 * the BlackList object when a line of the response equals this device's identifier.
 */
using GameAnalyticsSDK;
using Photon.Pun;
using Photon.Pun.Demo.Cockpit;
using Photon.Realtime;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;
public class NetworkManager : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// Set by SelectCumstomCharacter and cleared by ClearCumstomCharacter; the matching name is a
    /// file in persistentDataPath, and an empty name means no custom image is used.
    /// </summary>
    public bool   UseCustomCharacter  = false;
    public bool UseCustomChuizi = false;
    public string SelectCumstomCharacterName = "";
    public string SelectCumstomChuiziName = "";
    public InputField Textname;
    private bool   hasname            = false;
    /// <summary>
    /// Counts frames since a notice was shown. It starts at 70 so nothing is pending, and resetting
    /// it to 0 keeps a notice up for 70 Update calls.
    /// </summary>
    private int    NoticeCount        = 70;
    public GameObject Notice;
    public GameObject Notice2;
    public GameObject Notice3;
    public GameObject Internetwarning;
    public GameObject loading;
    public Text placeholder;

    public GameObject Login;
    public GameObject login_characters;
    public GameObject Login_Background;
    public GameObject SlectionPannel;
    public GameObject officecharacter;
    public GameObject officechuizi;
    public GameObject customcharacter;
    public GameObject customchuizi;

    public LoadAllPic load;
    public RawImage customrawimage;
    public RawImage customrawimage_Chuizi;

    public GameObject Sprites_Parent;
    public GameObject Weapon_Parent;
    /// <summary>
    /// Start appends children to whatever is serialized here, so index ID only lines up with the
    /// child order when the inspector list is empty.
    /// </summary>
    [SerializeField]
    private List<GameObject> sprites = new List<GameObject>();
    [SerializeField]
    private List<GameObject> weapons = new List<GameObject>();
    /// <summary>
    /// Indices into sprites and weapons, published as "XingxiangID" and "WeaponID" and saved as
    /// "Xingxiang" and "Weapon".
    /// </summary>
    private int               ID               = 0;
    private int               Weapon_ID        = 0;
    private bool              join             = false;
    /// <summary>
    /// Set near the end of Start; left and right use it for wrap-around, so they depend on Start
    /// having run.
    /// </summary>
    private int  totalids;                  
    private int totalweaponids;

    public bool isnewfplayerornot = false;
    private string playername;
    public Text Version;
    public GameObject hidejiaoya_button, showjiaoya_button;
    public GameObject lockskin_button, unlockskin_button;
    public GameObject lockchuizi_button, unlockchuizi_button;
    public GameObject lockornot;
    public GameObject lockornot_chuizi;
    public GameObject gonggao;
    public List<FriendListView.FriendDetail> FriendList;
    private string[] Myfriends_UserID;
    private string[] Myfriends_Nickname;
    private string[] Add_Myfriends_UserID;
    private string[] Add_Myfriends_Nickname;
    public Text minganci;
    public GameObject needjiaoxue;

    private string roomNameToEnter;
    public FriendListView FriendListManager;

    private string Black_List_URL = "http://www.blacklist-host.example/blacklist.txt";
    private string Black_List;
    private string[] Black_list_Array;
    public GameObject BlackList;
    private void Awake()
    {
        // The download starts in Awake, before Start, and runs alongside the rest of startup.
        DonlowdBlackList();
        GameAnalytics.Initialize();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

    }
    public void clearcundang()
    {
        // Wipes every saved key: the name, the choices, the toggles and the friend arrays.
        PlayerPrefs.DeleteAll();
    }
    void Start()
    {
        // Goes through System.Version, so Application.version must parse as one (e.g. "1.2.3");
        // otherwise the constructor throws.
        Version.text = new System.Version(Application.version).ToString();

        for (int i = 0; i < Sprites_Parent.transform.childCount; i++)
        {
            sprites.Add(Sprites_Parent.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < Weapon_Parent.transform.childCount; i++)
        {
            weapons.Add(Weapon_Parent.transform.GetChild(i).gameObject);
        }



        // Restores the toggle from the pref. Calling HideJiaoya or ShowJiaoya here also
        // republishes the matching player property on every start.
        if (PlayerPrefs.HasKey("HideJiaoYa") && PlayerPrefs.GetString("HideJiaoYa") == "yes")
        {
            hidejiaoya_button.SetActive(false);
            showjiaoya_button.SetActive(true);
            HideJiaoya();

        }
        else
        {
            ShowJiaoya();

        }


        // Only restores which lock/unlock button is shown; the "LockSkin" property is set by
        // lockskin and unlockskin.
        if (PlayerPrefs.HasKey("LockSkin") && PlayerPrefs.GetString("LockSkin") == "yes")
        {
            lockskin_button.SetActive(false);
            unlockskin_button.SetActive(true);

        }
        else
        {
            lockskin_button.SetActive(true);
            unlockskin_button.SetActive(false);
        }

        if (PlayerPrefs.HasKey("LockChuizi") && PlayerPrefs.GetString("LockChuizi") == "yes")
        {
            lockchuizi_button.SetActive(false);
            unlockchuizi_button.SetActive(true);

        }
        else
        {
            lockchuizi_button.SetActive(true);
            unlockchuizi_button.SetActive(false);
        }
        // A saved non-empty name marks a returning player; the other branch treats this run as a
        // first visit.
        if (PlayerPrefs.HasKey("Name") && !string.IsNullOrEmpty(PlayerPrefs.GetString("Name")))
        {
            string minganci_Name = FilterHelp.Instance.ifhasminganci(PlayerPrefs.GetString("Name"));
            // A non-null result from the filter means the saved name was flagged, so playername
            // stays null and Connect falls through to checking the typed text.
            if (minganci_Name != null)
            {
                placeholder.text = "起个名字(不可更改)";
            }
            else
            {
                playername = PlayerPrefs.GetString("Name");
                Textname.text = playername;
                Textname.enabled = false;
            }
            // GetInt returns 0 for a missing key. The default object at index 0 is hidden and the
            // saved index shown, so the saved value must be below the number of children.
            ID = PlayerPrefs.GetInt("Xingxiang");
            sprites[0].SetActive(false);
            sprites[ID].SetActive(true);
            Weapon_ID = PlayerPrefs.GetInt("Weapon");
            weapons[0].SetActive(false);
            weapons[Weapon_ID].SetActive(true);


            SelectCumstomCharacterName = PlayerPrefs.GetString("ZiDingyi");

            // An empty saved name means no custom image was chosen.
            if (SelectCumstomCharacterName.Equals(string.Empty) || SelectCumstomCharacterName == "")
            {
                //什么也不做可以
            }
            else
            {
                // The choice is kept only if the file still exists; otherwise it is dropped.
                // backtologin brings the official and custom preview objects in line with the
                // flag.
                if (Checkifcustompicexsit(SelectCumstomCharacterName))
                {
                    UseCustomCharacter = true;
                    lockornot.SetActive(true);
                    backtologin();
                    loadcustomcharacterfromsaving();
                }
                else
                {
                    UseCustomCharacter = false;
                    lockornot.SetActive(false);
                    backtologin();
                    SelectCumstomCharacterName = "";
                }

            }



            SelectCumstomChuiziName = PlayerPrefs.GetString("ZiDingyichuizi");

            if (SelectCumstomChuiziName.Equals(string.Empty) || SelectCumstomChuiziName == "")
            {
                //什么也不做可以
            }
            else
            {
                if (Checkifcustompicexsit(SelectCumstomChuiziName))
                {
                    UseCustomChuizi = true;
                    lockornot_chuizi.SetActive(true);

                    backtologin();
                    loadcustomchuizifromsaving();
                }
                else
                {
                    UseCustomChuizi = false;
                    lockornot_chuizi.SetActive(false);
                    backtologin();

                    SelectCumstomChuiziName = "";
                }

            }
            // Lets Connect take the short path with the saved name.
            hasname = true;
        }
        else
        {
            placeholder.text = "起个名字(不可更改)";
            // Marks a first visit, so GotoLobby will show needjiaoxue until notnewanymore is
            // called.
            isnewfplayerornot = true;
            maidian.GameDataAcquires("NewWanjia");
        }

        // Each of the four calls publishes one key. totalids and totalweaponids are only set here,
        // after the lists are complete.
        Hashtable table = new Hashtable();
        table.Add("XingxiangID", ID);
        PhotonNetwork.SetPlayerCustomProperties(table);
        totalids = sprites.Count;

        Hashtable tableweapon = new Hashtable();
        tableweapon.Add("WeaponID", Weapon_ID);
        PhotonNetwork.SetPlayerCustomProperties(tableweapon);
        totalweaponids = weapons.Count;


        Hashtable tablecustomcharacter = new Hashtable();
        tablecustomcharacter.Add("ZiDingyiID", SelectCumstomCharacterName);
        PhotonNetwork.SetPlayerCustomProperties(tablecustomcharacter);


        Hashtable tablecustomchuizi = new Hashtable();
        tablecustomchuizi.Add("ZiDingyiIDchuizi", SelectCumstomChuiziName);
        PhotonNetwork.SetPlayerCustomProperties(tablecustomchuizi);


        // Only whether the key exists is checked, not its value.
        if (PlayerPrefs.HasKey("NotNoticeAnymoreGonggao") )
            gonggao.SetActive(false);
    }
    public void Connect()
    {
        PhotonNetwork.AuthValues = new AuthenticationValues();
        // The Photon UserId is the device identifier, the same value the blacklist is compared
        // with.
        PhotonNetwork.AuthValues.UserId = SystemInfo.deviceUniqueIdentifier;

        print(SystemInfo.deviceUniqueIdentifier);
        // Returning player: the saved name is reused without the checks below.
        if (hasname && !string.IsNullOrEmpty(playername))
        {
            Textname.enabled = false;
            PhotonNetwork.NickName = playername;

            Hashtable tablecustomcharacter = new Hashtable();
            tablecustomcharacter.Add("ZiDingyiID", SelectCumstomCharacterName);
            PhotonNetwork.SetPlayerCustomProperties(tablecustomcharacter);


            Hashtable tablecustomchuizi = new Hashtable();
            tablecustomchuizi.Add("ZiDingyiIDchuizi", SelectCumstomChuiziName);
            PhotonNetwork.SetPlayerCustomProperties(tablecustomchuizi);

            // Choices are saved before connecting, so they persist even if the connection fails.
            PlayerPrefs.SetInt("Xingxiang", ID);
            PlayerPrefs.SetInt("Weapon", Weapon_ID);
            PlayerPrefs.SetString("ZiDingyi", SelectCumstomCharacterName);
            PlayerPrefs.SetString("ZiDingyichuizi", SelectCumstomChuiziName);
            join = true;
            // If a connection already exists it goes straight to the lobby; otherwise
            // OnConnectedToMaster does so once the connection is made.
            if (!PhotonNetwork.IsConnected)
            {
                PhotonNetwork.OfflineMode = false;
                PhotonNetwork.ConnectUsingSettings();
            }
            else
            {
                GotoLobby();
            }
        }
        else
        {
            // Checks run in order: empty shows Notice, a space or '|' shows Notice3, more than 8
            // characters shows Notice2, then the word filter. "ab cdefghij" stops at Notice3 even
            // though it is also too long.
            if (string.IsNullOrEmpty(Textname.text))
            {
                // The counter is reset only when the notice is not already up, so repeated taps do
                // not keep it open longer.
                if (!Notice.activeSelf)
                {
                    Notice.SetActive(true);
                    NoticeCount = 0;
                }
            }
            else if (Textname.text.Contains(" ") || Textname.text.Contains("|"))
            {
                if (!Notice3.activeSelf)
                {
                    Notice3.SetActive(true);
                    NoticeCount = 0;
                }
            }
            else if (Textname.text.Length > 8)
            {
                if (!Notice2.activeSelf)
                {
                    Notice2.SetActive(true);
                    NoticeCount = 0;
                }
            }
            else
            {
                //检查是否包含敏感词
                string minganci_Name = FilterHelp.Instance.ifhasminganci(Textname.text);

                // The flagged text returned by the filter is shown in minganci's parent panel, and
                // connecting is blocked.
                if (minganci_Name != null)
                {
                    minganci.transform.parent.gameObject.SetActive(true);
                    minganci.text = minganci_Name;
                }
                else
                {
                    Textname.enabled = false;
                    PhotonNetwork.NickName = Textname.text;

                    Hashtable tablecustomcharacter = new Hashtable();
                    tablecustomcharacter.Add("ZiDingyiID", SelectCumstomCharacterName);
                    PhotonNetwork.SetPlayerCustomProperties(tablecustomcharacter);

                    Hashtable tablecustomchuizi = new Hashtable();
                    tablecustomchuizi.Add("ZiDingyiIDchuizi", SelectCumstomChuiziName);
                    PhotonNetwork.SetPlayerCustomProperties(tablecustomchuizi);

                    // The name is saved only here; on later starts Start fills it in and disables
                    // the field.
                    PlayerPrefs.SetString("Name", Textname.text);
                    PlayerPrefs.SetInt("Xingxiang", ID);
                    PlayerPrefs.SetInt("Weapon", Weapon_ID);
                    PlayerPrefs.SetString("ZiDingyi", SelectCumstomCharacterName);
                    PlayerPrefs.SetString("ZiDingyichuizi", SelectCumstomChuiziName);
                    join = true;
                    if (!PhotonNetwork.IsConnected)
                    {
                        PhotonNetwork.OfflineMode = false;
                        PhotonNetwork.ConnectUsingSettings();
                    }
                    else
                    {
                        GotoLobby();
                    }
                }
            }

        }




    }
    public void OnNameChanged()
    {
        // Editing the field clears hasname, so the next Connect checks the typed text instead of
        // the saved name.
        hasname = false;
    }
    public void clearplacehoder()
    {
        placeholder.text = "";
    }
    public void left()
    {
        // Wraps below zero: with totalids 5, ID 0 becomes -1 + 5 = 4.
        ID = (ID - 1 < 0) ? ID - 1 + totalids : ID - 1;
        Hashtable table = new Hashtable();
        table.Add("XingxiangID", ID);
        PhotonNetwork.SetPlayerCustomProperties(table);
        // Shows exactly one skin and hides the rest.
        for (int i = 0; i < totalids; i++)
        {
            if (i == ID) sprites[i].SetActive(true);
            else sprites[i].SetActive(false);
        }


    }
    public void right()
    {
        // Wraps past the end: with totalids 5, ID 4 becomes 5 - 5 = 0.
        ID = (ID + 1 >= totalids) ? ID + 1 - totalids : ID + 1;
        Hashtable table = new Hashtable();
        table.Add("XingxiangID", ID);
        PhotonNetwork.SetPlayerCustomProperties(table);
        for (int i = 0; i < totalids; i++)
        {
            if (i == ID) sprites[i].SetActive(true);
            else sprites[i].SetActive(false);
        }
    }
    public void left2()
    {
        // Same wrap as left, using the weapon count.
        Weapon_ID = (Weapon_ID - 1 < 0) ? Weapon_ID - 1 + totalweaponids: Weapon_ID - 1;
        Hashtable table = new Hashtable();
        table.Add("WeaponID", Weapon_ID);
        PhotonNetwork.SetPlayerCustomProperties(table);

        for (int i = 0; i < totalweaponids; i++)
        {
            if (i == Weapon_ID) weapons[i].SetActive(true);
            else weapons[i].SetActive(false);
        }
    }
    public void right2()
    {
        // Same wrap as right, using the weapon count.
        Weapon_ID = (Weapon_ID + 1 >= totalweaponids) ? Weapon_ID + 1 - totalweaponids : Weapon_ID + 1;
        Hashtable table = new Hashtable();
        table.Add("WeaponID", Weapon_ID);
        PhotonNetwork.SetPlayerCustomProperties(table);
        for (int i = 0; i < totalweaponids; i++)
        {
            if (i == Weapon_ID) weapons[i].SetActive(true);
            else weapons[i].SetActive(false);
        }
    }
    void Update()
    {
        // The delay is counted in frames, not seconds, so how long a notice stays up depends on
        // the frame rate.
        if (NoticeCount < 70)
        {
            NoticeCount++;
        }
        // Once the count reaches 70, every notice, including the connection warning, is hidden on
        // each frame.
        if (NoticeCount >= 70)
        {
            if (Notice.activeSelf)
                Notice.SetActive(false);
            if (Notice2.activeSelf)
                Notice2.SetActive(false);
            if (Notice3.activeSelf)
                Notice3.SetActive(false);
            if (Internetwarning.activeSelf)
                Internetwarning.SetActive(false);
        }
    }


    public override void OnConnectedToMaster()
    {
        // Called by PUN after ConnectUsingSettings reaches the master server.
        GotoLobby();


    }
    public void GotoLobby()
    {
        // The friend list is refreshed every time the lobby is entered, not just once.
        LoadFriendlist();
        Login.SetActive(false);
        login_characters.SetActive(false);
        Login_Background.SetActive(false);
        if (!SlectionPannel.activeSelf) SlectionPannel.SetActive(true);
        if (SlectionPannel.activeSelf)
        {
            if (isnewfplayerornot)
                needjiaoxue.SetActive(true);
        }
        // Sets how long PUN keeps the connection after the app is paused.
        PhotonNetwork.KeepAliveInBackground = 10000;

    }
    public override void OnDisconnected(DisconnectCause cause)
    {


        PhotonNetwork.Disconnect();



        // Shows the connection warning through the same 70-frame counter as the name notices.
        Internetwarning.SetActive(true);
        NoticeCount = 0;

    }

    public void Paint()
    {
        // Loads by name, so the "Paint" scene must be in the build.
        SceneManager.LoadScene("Paint");
    }

    public void SelectCumstomCharacter(Text name)
    {
        UseCustomCharacter = true;
        lockornot.SetActive(true);
        // Takes the file name from the label's text; it is saved and published only when Connect
        // runs.
        SelectCumstomCharacterName = name.text;
        print("selectcustomcharactername已经变成了" + SelectCumstomCharacterName);
    }


    public void SelectCumstomChuizi(Text name)
    {
        UseCustomChuizi = true;
        lockornot_chuizi.SetActive(true);
        SelectCumstomChuiziName = name.text;
 
    }
 
    public void ClearCumstomCharacter()
    {
        UseCustomCharacter = false;
        lockornot.SetActive(false);
        SelectCumstomCharacterName = "";
    }

    public void ClearCumstomChuizi()
    {
        UseCustomChuizi = false;
        lockornot_chuizi.SetActive(false);
        SelectCumstomChuiziName = "";
    }
    public void backtologin()
    {
        // Shows the login view again and syncs the official and custom previews and lock markers
        // with the two Use flags.
        Login.SetActive(true);
        login_characters.SetActive(true);
        Login_Background.SetActive(true);
        if (UseCustomCharacter)
        {
            officecharacter.SetActive(false);
            customcharacter.SetActive(true);
            lockornot.SetActive(true);
        }
        else
        {
            officecharacter.SetActive(true);
            customcharacter.SetActive(false);
            lockornot.SetActive(false);

        }

        if (UseCustomChuizi)
        {
            officechuizi.SetActive(false);
            customchuizi.SetActive(true);
            lockornot_chuizi.SetActive(true);
        }
        else
        {
            officechuizi.SetActive(true);
            customchuizi.SetActive(false);
            lockornot_chuizi.SetActive(false);

        }
    }

 

  
    /// <summary>
    /// Returns true only if persistentDataPath, top level only, holds a file whose full path equals
    /// the folder plus picname exactly, extension included.
    /// </summary>
    private bool Checkifcustompicexsit(string picname)
    {
        bool gou = false;
        string[] picnames = System.IO.Directory.GetFiles(Application.persistentDataPath + "/");
        string path = Application.persistentDataPath + "/";


        for (int j = 0; j < picnames.Length; j++)
        {

            // The file paths start with the same folder string given to GetFiles, so a plain
            // string comparison with path + picname works.
            if (picnames[j] == path + picname)
            {
                gou = true;

                break;
            }
        }
        return gou;

    }

    private void loadcustomcharacterfromsaving()
    {
        // The preview shows whatever texture load returns for the saved name.
        customrawimage.texture = load.loadtopaintformobile(SelectCumstomCharacterName);

    }

    private void loadcustomchuizifromsaving()
    {
        customrawimage_Chuizi.texture = load.loadtopaintformobile(SelectCumstomChuiziName);

    }


    public void Qqun()
    {
        Application.OpenURL("https://jq.qq.com/?_wv=1027&k=GROUP_INVITE_KEY");
    }

    public void notnewanymore()
    {
        isnewfplayerornot = false;
    }

    public void LoadFriendlist()
    {

        // Both arrays are read with '|' and paired by index, so the nickname array must be at
        // least as long as the ID array.
        if (PlayerPrefsX.GetStringArray("FriendUserID", '|') != null)
        {
            Myfriends_UserID = PlayerPrefsX.GetStringArray("FriendUserID", '|');
            Myfriends_Nickname = PlayerPrefsX.GetStringArray("FriendNickname", '|');
            // Cleared first so repeat visits to the lobby do not duplicate entries.
            FriendList.Clear();
            for (int i = 0; i < Myfriends_UserID.Length; i++)
            {
                FriendList.Add(new FriendListView.FriendDetail(Myfriends_Nickname[i], Myfriends_UserID[i]));
                
            }
            
            FriendListManager.SetFriendDetails(FriendList.ToArray());

        }

    }
    public void Addfriend()
    {


        Add_Myfriends_UserID = PlayerPrefsX.GetStringArray("FriendUserID");
        string[] Add_Myfriends_UserID_New = new string[Add_Myfriends_UserID.Length + 1];
        Add_Myfriends_UserID.CopyTo(Add_Myfriends_UserID_New, 0);
        Add_Myfriends_UserID_New[Add_Myfriends_UserID_New.Length - 1] = "123456";

        Add_Myfriends_Nickname = PlayerPrefsX.GetStringArray("FriendNickname");
        string[] Add_Myfriends_Nickname_New = new string[Add_Myfriends_Nickname.Length + 1];
        Add_Myfriends_Nickname.CopyTo(Add_Myfriends_Nickname_New, 0);
        Add_Myfriends_Nickname_New[Add_Myfriends_Nickname_New.Length - 1] = "老铁侠";

        PlayerPrefsX.SetStringArray("FriendUserID", '|', Add_Myfriends_UserID_New);
        PlayerPrefsX.SetStringArray("FriendNickname", '|', Add_Myfriends_Nickname_New);


    }

    public void RemoveFriend()
    {

    }

    public void JoinRoom(string roomName)
    {
        // Acts only when the friend list view has JoinfromFriend set; otherwise the call does
        // nothing.
        if (FriendListManager.JoinfromFriend)
        {

            roomNameToEnter = roomName;
            PhotonNetwork.JoinRoom(roomName);
        }

    }






    public void DonlowdBlackList()
    {


        BlackList_Download();



    }




    public void BlackList_Download(UnityAction<bool> onComplate = null)
    {
        // Awake passes no callback, so results are only seen through BlackList being shown.
        StartCoroutine(progress(onComplate));
    }


    private IEnumerator progress(UnityAction<bool> onComplate)
    {
        using UnityWebRequest req = UnityWebRequest.Get(Black_List_URL);
        yield return req.SendWebRequest();

        // On a failed request nothing is shown, the caller is told and play continues.
        if (req.isHttpError || req.isNetworkError)
        {
            onComplate?.Invoke(false);
            yield break;
        }
        Black_List = req.downloadHandler.text;
        if (!string.IsNullOrEmpty(Black_List))
        {

            print(Black_List);
            Black_list_Array = Black_List.Split('\n');
            print("黑名单一共有" + Black_list_Array.Length + "个");
            for (int i = 0; i < Black_list_Array.Length; i++)
            {
                // Each line is compared exactly with the device identifier; the first match shows
                // BlackList and stops the search.
                if (Black_list_Array[i] == SystemInfo.deviceUniqueIdentifier)
                {
                    BlackList.SetActive(true);
                    break;
                }
            }
        }
        // Reports true whenever the request succeeded, even if the body was empty or nothing
        // matched.
        onComplate?.Invoke(true);
        yield return null;
    }



    public void GiveUP()
    {
        // Quits the application; Application.Quit has no effect in the editor.
        Application.Quit();

    }

    public void KefuQQ()
    {
        Application.OpenURL("mqqwpa://im/chat?chat_type=wpa&uin=100000000&version=1");


    }

    public void HideJiaoya()
    {
        // Each toggle writes both the player property, which others in the room can read, and the
        // pref that Start restores.
        Hashtable table = new Hashtable();
        table.Add("HideJiaoYa", "yes");
        PhotonNetwork.SetPlayerCustomProperties(table);
        PlayerPrefs.SetString("HideJiaoYa", "yes");
    }

    public void ShowJiaoya()
    {
        Hashtable table = new Hashtable();
        table.Add("HideJiaoYa", "no");
        PhotonNetwork.SetPlayerCustomProperties(table);
        PlayerPrefs.SetString("HideJiaoYa", "no");

    }

    public void lockskin()
    {
        // Writes the "LockSkin" property and pref; Start only reads the pref back to set the
        // buttons.
        Hashtable table = new Hashtable();
        table.Add("LockSkin", "yes");
        PhotonNetwork.SetPlayerCustomProperties(table);
        PlayerPrefs.SetString("LockSkin", "yes");


    }
    public void unlockskin()
    {
        Hashtable table = new Hashtable();
        table.Add("LockSkin", "no");
        PhotonNetwork.SetPlayerCustomProperties(table);
        PlayerPrefs.SetString("LockSkin", "no");
    }
    public void lockchuizi()
    {
        // Same as lockskin but for the "LockChuizi" key.
        Hashtable table = new Hashtable();
        table.Add("LockChuizi", "yes");
        PhotonNetwork.SetPlayerCustomProperties(table);
        PlayerPrefs.SetString("LockChuizi", "yes");


    }
    public void unlockchuizi()
    {
        Hashtable table = new Hashtable();
        table.Add("LockChuizi", "no");
        PhotonNetwork.SetPlayerCustomProperties(table);
        PlayerPrefs.SetString("LockChuizi", "no");
    }


}
