// Stand-in for the ad and in-app purchase service, which can't be had here: it shows no ad and
// answers every purchase unpaid.
using System;
using UnityEngine;

public class AdManager : MonoBehaviour {
	public enum PageType { Upgrade }
	public static AdManager instance;

	void Awake() => instance = this;

	public void RunActions(PageType page, int levelsUnlocked, int count) => Debug.Log("AdManager: no ad on the " + page + " page");

	public void BuyItem(int item, bool option, Action<bool> callback) {
		Debug.Log("AdManager: item " + item + " unpaid");
		callback?.Invoke(false);
	}
}
