/*
 * Shows a Unity Ads rewarded video on button click and, only when it is watched to the end,
 * finishes the current pickaxe craft at once.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class RewardedVid : MonoBehaviour {
	
	public Inventory _Inventory;
	GameObject skipbutton;

	void Awake () {
		if (Advertisement.isSupported) {
			Advertisement.allowPrecache = true;
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		} else {
			Debug.Log ("Platform not supported");
		}
	}

	void Update () {
	}

	public void buttonClick() {
		ShowOptions options = new ShowOptions();
		options.pause = false;
		// Skipped or failed results match no case and do nothing.
		options.resultCallback = result => {
			switch(result) {
			case ShowResult.Finished:
				_Inventory.SkipCrafting();
				break;
			}
		};
		
		Advertisement.Show ("rewardedVideoZone", options);
	}
}
