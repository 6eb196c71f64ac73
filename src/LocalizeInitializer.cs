/*
 * Picks the UI language and hands it to DisplayStringManager. Start stores "ChineseSimplified"
 * under the SelectLanguage preference and then starts Init. After one frame, Init reads that
 * preference back, or, when the key is absent, maps the device locale through GetStringByLanguage,
 * and passes the result to DisplayStringManager.Instance.Setup.
 */
using System;
using System.Collections;
using tangent.tomrun.data;
using UnityEngine;
public class LocalizeInitializer : MonoBehaviour
{
	public string language
	{
		get;
		set;
	}
	private void Start()
	{
		Debug.Log("LocalizeInitializer_Start===================");
		PlayerPrefsManager.Instance.SetString("SelectLanguage", "ChineseSimplified");
		base.StartCoroutine(this.Init());
	}
	private IEnumerator Init()
	{
		Debug.Log("LocalizeInitializer_Init===================");
		// Waiting one frame defers the preference read and the Setup call until after Start has
		// returned.
		yield return null;
		if (PlayerPrefsManager.Instance.HasKey("SelectLanguage"))
		{
			this.language = PlayerPrefsManager.Instance.GetString("SelectLanguage");
		}
		else
		{
			this.language = this.GetLocalLanguage();
		}
		DisplayStringManager.Instance.Setup(this.language, true);
		yield break;
	}
	private string GetLocalLanguage()
	{
		Debug.Log("LocalizeInitializer_GetLocalLanguage===================");
		string langCode = string.Empty;
		try
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass("java.util.Locale");
			// Java's Locale.getDefault().getLanguage() gives the device language code; any
			// exception, such as the Java class being unavailable, falls back to "en".
			langCode = androidJavaClass.CallStatic<AndroidJavaObject>("getDefault", new object[0]).Call<string>("getLanguage", new object[0]);
		}
		catch (Exception)
		{
			langCode = "en";
		}
		return this.GetStringByLanguage(langCode);
	}
	public string GetStringByLanguage(string langCode)
	{
		Debug.Log("LocalizeInitializer_GetStringByLanguage===================");
		Debug.Log("langCode : " + langCode.ToLower());
		// Matching is case-insensitive through ToLower: "KO" becomes "ko" and returns "Korean",
		// while an unlisted code such as "nl" falls to default and returns "English".
		switch (langCode.ToLower())
		{
		case "ko":
			return "Korean";
		case "en":
			return "English";
		case "ja":
			return "Japanese";
		case "zh-hans":
			return "ChineseSimplified";
		case "zh-hant":
			return "ChineseTraditional";
		case "de":
			return "German";
		case "it":
			return "Italian";
		case "es":
			return "Spanish";
		case "fr":
			return "French";
		case "id":
			return "Indonesian";
		case "pt-br":
			return "Portuguese";
		case "vi":
			return "Vietnamese";
		case "tr":
			return "Turkish";
		case "th":
			return "Thai";
		case "ru":
			return "Russian";
		case "hi":
			return "Hindi";
		default:
			return "English";
		}
	}
}
