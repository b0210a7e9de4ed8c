// Stand-in for the appnext ad plug-in on Android: the popup is not shown, its placement id is logged.
public static class appnextAndroid
{
	public static void showPopupInActivity(string placementId) => UnityEngine.Debug.Log("appnext popup: " + placementId);
}
