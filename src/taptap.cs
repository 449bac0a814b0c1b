/*
 * Opens the game's external pages: an update page, review and follow pages in the TapTap app, a
 * web fallback, and social pages. Hastaptapornot asks Android's package manager, through JNI, for
 * the package the code names and returns true only when that lookup returns info without throwing.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class taptap : MonoBehaviour
{
    public bool Hastaptapornot()
    {
        bool b = false;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packagemanger = jo.Call<AndroidJavaObject>("getPackageManager");

        try
        {
            
            // The lookup throws when the package is absent; the catch turns that into false.
            AndroidJavaObject packageinfo = packagemanger.Call<AndroidJavaObject>("getPackageInfo", "com.taptap", 0);
            if (packageinfo != null)
            {
                b = true;
            }

        }
        catch (Exception)
        {
            b = false;
        }

        return b;
    }

    public void UpdateGame()
    {
        Application.OpenURL("http://game-updates.example/Forest");
    }

    /// <summary>
    /// Does nothing when the app is not installed.
    /// </summary>
    public void CommentThisGame()
    {
        if (Hastaptapornot())
        {
            Application.OpenURL("taptap://taptap.com/app?tab_name=review&app_id=YOUR_TAPTAP_APP_ID");
        }
    }

    /// <summary>
    /// Falls back to the web page when the app is missing.
    /// </summary>
    public void GuanzhuThisGame()
    {
        if (Hastaptapornot()){
            Application.OpenURL("taptap://taptap.com/app?tab_name=review&app_id=YOUR_TAPTAP_APP_ID");
        }
        else
            Application.OpenURL("https://www.taptap.com/app/YOUR_TAPTAP_APP_ID");

    }

    public void Weibo()
    {
        Application.OpenURL("https://weibo.com/u/YOUR_WEIBO_USER_ID");
    }

    public void KefuQQ()
    {
        Application.OpenURL("mqqwpa://im/chat?chat_type=wpa&uin=YOUR_QQ_NUMBER&version=1");
    }

    public void Taphuodong()
    {
        Application.OpenURL("https://www.taptap.com/topic/YOUR_TOPIC_ID");
    }
    public void Xiaohongshuhuodong()
    {
        Application.OpenURL("http://xhslink.com/YOUR_LINK_ID");
    }





}
