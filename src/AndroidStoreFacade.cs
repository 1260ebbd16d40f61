using UnityEngine;

// Opens pages of the Android store.
public class AndroidStoreFacade
{
	public static void OpenAndroidStore(string url) { Application.OpenURL(url); }
}
