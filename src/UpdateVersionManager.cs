/*
 * Compares the app version with a version string fetched over HTTP, and on request fetches a
 * download link for a newer build. Start caches the taptap component and runs the check, which
 * either shows the update panel or writes a result text. The download path either hands over to
 * the taptap component or fetches the link text, opens it and quits. Both coroutines report
 * success or failure through an optional callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UpdateVersionManager : MonoBehaviour
{
	private void Start()
	{
		this.tap = base.GetComponent<taptap>();
		this.CheckVersion(null);
	}

	public void CheckVersion(UnityAction<bool> onComplate = null)
	{
		base.StartCoroutine(this.progress(onComplate));
	}

	private IEnumerator progress(UnityAction<bool> onComplate)
	{
		using UnityWebRequest req = UnityWebRequest.Get(this.VersionURL);
		yield return req.SendWebRequest();
		// On failure only the error is logged and the caller told; no prompt or result text is shown.
		if (req.isHttpError || req.isNetworkError)
		{
			Debug.LogError(req.error);
			onComplate?.Invoke(false);
			yield break;
		}
		// The fetched text must parse as a System.Version string such as 1.2.3; the constructor
		// throws otherwise, ending the coroutine before the callback runs.
		this.onlineVersion = new Version(req.downloadHandler.text);
		this.curVersion = new Version(Application.version);
		// Any difference shows the update panel, including an online version older than the local
		// one.
		if (this.onlineVersion != this.curVersion)
		{
			Debug.LogFormat("当前版本不是最新版本({0}),请及时更新到最新版本({1})", this.curVersion, this.onlineVersion);
			this.NewVersion_UI.SetActive(true);
		}
		else if (this.onlineVersion == this.curVersion)
		{
			Debug.LogFormat("当前版本已经是最新版本({0})", this.onlineVersion);
			this.Versionresult.text = "当前版本已经是最新版本";
		}
		Debug.Log("版本检测完成!");
		onComplate?.Invoke(true);
		yield return null;
	}

	public void DonlowdNewestVersion()
	{
		this.NewVersion_Download(null);
	}

	public void NewVersion_Download(UnityAction<bool> onComplate2 = null)
	{
		// When Hastaptapornot returns false the link is fetched over HTTP; otherwise updating is
		// left to UpdateGame.
		if (!this.tap.Hastaptapornot())
		{
			base.StartCoroutine(this.progress2(onComplate2));
			return;
		}
		this.tap.UpdateGame();
	}

	private IEnumerator progress2(UnityAction<bool> onComplate2)
	{
		using UnityWebRequest req = UnityWebRequest.Get(this.NewAPK_URL);
		yield return req.SendWebRequest();
		if (req.isHttpError || req.isNetworkError)
		{
			onComplate2?.Invoke(false);
			yield break;
		}
		this.APKURL = req.downloadHandler.text;
		Uri apkUri;
		// Only a trimmed absolute https address is opened before quitting; any other text skips
		// this, yet the callback still receives true.
		if (!string.IsNullOrEmpty(this.APKURL) && Uri.TryCreate(this.APKURL.Trim(), UriKind.Absolute, out apkUri) && apkUri.Scheme == Uri.UriSchemeHttps)
		{
			Application.OpenURL(apkUri.AbsoluteUri);
			Application.Quit();
		}
		onComplate2?.Invoke(true);
		yield return null;
	}

	public void Giveup()
	{
		Application.Quit();
	}

	public void NotNoticeAnyMore()
	{
		// Stores a "yes" flag under this key in PlayerPrefs.
		PlayerPrefs.SetString("NotNoticeAnymoreGonggao", "yes");
	}

	public string VersionURL = "https://www.updates.example/version.txt";

	public string NewAPK_URL = "https://www.updates.example/apk.txt";

	private Version curVersion;

	private Version onlineVersion;

	private string APKURL;

	public GameObject NewVersion_UI;

	public Text Versionresult;

	private taptap tap;
}
