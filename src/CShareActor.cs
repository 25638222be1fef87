/*
 * Android sharing bridge: ShareContent and ShareImage build an ACTION_SEND intent through JNI and
 * start it from Unity's current activity. The outcome reaches CShareManager only through
 * ShareComplete or ShareFail, which both route to EndShare; starting the activity does not report
 * success by itself.
 */
using UnityEngine;
using System;

public class CShareActor : MonoBehaviour
{


	IntPtr m_IntPtr;
	string m_sImagePath;
	string m_sShareLink;



	public void ShareComplete(string s)
	{
		EndShare(true);
		Debug.Log("ShareComplete");
	}
	public void ShareFail(string s)
	{
		EndShare(false);
		Debug.Log("ShareFail");
	}
	public void EndShare(bool success)
	{
		Singleton<CShareManager>.Instance.Done(success);
	}

	public void ShareImage(string imagePath, string content)
	{
		Debug.Log(content);
		m_sImagePath = imagePath;
		// Subject, title and text are empty strings, so EXTRA_TEXT and EXTRA_SUBJECT are added as
		// empty values.
		shareImageUrL_Android(m_sImagePath, string.Empty, string.Empty, string.Empty);
	}

	public void ShareContent(string link, string content, string title)
	{
		Debug.Log(content + "\n" + link);
		shareText_Android(link, content, title);
	}

	void shareText_Android(string textOrUrl, string subject, string title)
	{
		try
		{
			AndroidJavaClass sendIntent = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject sendIntentObj = new AndroidJavaObject("android.content.Intent");
			sendIntentObj.Call<AndroidJavaObject>("setAction", sendIntent.GetStatic<string>("ACTION_SEND"));
			sendIntentObj.Call<AndroidJavaObject>("setType", "text/plain");
			// Null extras are skipped, but empty strings are still added.
			if (subject != null)
			{
				sendIntentObj.Call<AndroidJavaObject>("putExtra", sendIntent.GetStatic<string>("EXTRA_SUBJECT"), subject);
			}
			if (textOrUrl != null)
			{
				sendIntentObj.Call<AndroidJavaObject>("putExtra", sendIntent.GetStatic<string>("EXTRA_TEXT"), textOrUrl);
			}
			if (title != null)
			{
				sendIntentObj.Call<AndroidJavaObject>("putExtra", sendIntent.GetStatic<string>("EXTRA_TITLE"), title);
			}

			// The intent is started from UnityPlayer.currentActivity, so a running Unity player
			// activity is required.
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

			currentActivity.Call("startActivity", sendIntentObj);

		}
		catch
		{
			Debug.Log("shareText_Android Fail");
			ShareFail(string.Empty);
		}
	}

	/// <summary>
	/// Reads Build.VERSION.SDK_INT; the using block disposes the Java class handle.
	/// </summary>
	private static int GetSDKLevel()
	{
		int sdkLevel = 0;
		using (var version = new AndroidJavaClass("android.os.Build$VERSION"))
		{
			sdkLevel = version.GetStatic<int>("SDK_INT");
		}

		return sdkLevel;
	}

	void shareImageUrL_Android(string uriImage, string subject, string title, string text)
	{
		AndroidJavaClass sendIntent = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject sendIntentObj = new AndroidJavaObject("android.content.Intent");
		sendIntentObj.Call<AndroidJavaObject>("setAction", sendIntent.GetStatic<string>("ACTION_SEND"));
		AndroidJavaClass Uri = new AndroidJavaClass("android.net.Uri");

		Debug.Log("GetSDKLevel() == " + GetSDKLevel());
		AndroidJavaObject file;

		// API level 24 and above gets a content URI and older levels get a file URI; uriImage is
		// appended after the scheme exactly as given.
		if (GetSDKLevel() >= 24)
		{
			file = Uri.CallStatic<AndroidJavaObject>("parse", "content://" + uriImage);
		}
		else
		{
			file = Uri.CallStatic<AndroidJavaObject>("parse", "file://" + uriImage);
		}
		sendIntentObj.Call<AndroidJavaObject>("putExtra", sendIntent.GetStatic<string>("EXTRA_STREAM"), file);

		if (text != null)
		{
			sendIntentObj.Call<AndroidJavaObject>("putExtra", sendIntent.GetStatic<string>("EXTRA_TEXT"), text);
		}
		if (subject != null)
		{
			sendIntentObj.Call<AndroidJavaObject>("putExtra", sendIntent.GetStatic<string>("EXTRA_SUBJECT"), subject);
		}
		// Marks the shared stream as a PNG image.
		sendIntentObj.Call<AndroidJavaObject>("setType", "image/png");

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		currentActivity.Call("startActivity", sendIntentObj);
	}

}
