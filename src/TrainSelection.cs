/*
 * Drives the train selection screen. CurIndex, a 1-based train number saved as SelectedTrain,
 * picks which car and spec panel are shown and whether the train is locked. A train counts as
 * owned when its TrainUnlocked key holds the string "true". UpdateTrains refreshes the whole
 * screen and is rerun after each index change, unlock or purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainSelection : MonoBehaviour {
    public GameObject[] AllCars, AllSpecs;
    public GameObject PricePatch;
    public Text PriceText, MoneyAvail;
    public GameObject BuyButton, PlayButton, Lock, Fshare;
    public int[] TrainPrices;
    public GameObject RopeObj;
    int CurIndex = 1;
    public static TrainSelection instance;
    // Use this for initialization
    void Start () {
        instance = this;
        if (!PlayerPrefs.HasKey ("SelectedTrain")) {
            PlayerPrefs.SetInt("SelectedTrain", 1);
        }
        CurIndex = PlayerPrefs.GetInt("SelectedTrain");
        // Train 1 is marked owned on every start so a first run has a playable train.
        PlayerPrefs.SetString ("TrainUnlocked1", "true");
        UpdateTrains();
        if (AdManager.instance) {
			AdManager.instance.RunActions (AdManager.PageType.Upgrade, PlayerPrefs.GetInt ("LevelsUnlocked"), 0);
		
		}
	}
	public void UpdateIndex(bool inc) {
		if (inc)
			CurIndex++;
		else
			CurIndex--;
		// Stepping past either end stays at 1 or 20.
		CurIndex = Mathf.Clamp (CurIndex, 1, 20);
		UpdateTrains ();
	}
	// Update is called once per frame
	void Update () {
		




	}
	public void UnlockAllTrains() {
		// Covers trains 1 through 5.
		for (int i = 1; i < 6; i++)
			PlayerPrefs.SetString ("TrainUnlocked" + i, "true");
		UpdateTrains ();
	}
	public void UpdateTrains() {
        RopeObj.SetActive(true);
        MoneyAvail.text = PlayerPrefs.GetInt("TotalMoney").ToString();
		// Array slots are CurIndex - 1; e.g. train 3 shows AllCars[2] and AllSpecs[2].
		for (int i = 0; i < AllCars.Length; i++) {
			AllCars [i].SetActive (false);
			if(i == CurIndex-1)
				AllCars[CurIndex-1].SetActive (true);
		}
		if (PlayerPrefs.GetString ("TrainUnlocked" + CurIndex) == "true") {
			Lock.SetActive (false);
			BuyButton.SetActive (false);
			PricePatch.SetActive (false);
            Fshare.SetActive(false);
        } else {
			PriceText.text = TrainPrices [CurIndex - 1].ToString ();
			BuyButton.SetActive (true);
			PricePatch.SetActive (true);
            Fshare.SetActive(false);

        }
		for (int i = 0; i < AllSpecs.Length; i++)
			AllSpecs [i].SetActive (false);
		AllSpecs [CurIndex - 1].SetActive (true);
	}
    public void ShareToUnlock()
    {
    }
	public void BuyTrain() {
		// Deducts the price and saves the unlock; with too little money, menu 3 opens instead.
		if (PlayerPrefs.GetInt ("TotalMoney") >= TrainPrices [CurIndex - 1]) {
			PlayerPrefs.SetInt ("TotalMoney", PlayerPrefs.GetInt ("TotalMoney") - TrainPrices [CurIndex - 1]);
			PlayerPrefs.SetString ("TrainUnlocked" + CurIndex, "true");
			UpdateTrains ();
		} else {
			MenuManager.instance.ShowMenu (3);
		}

	}
	public void GotoLevel() {
		if (PlayerPrefs.GetString ("TrainUnlocked" + CurIndex) == "true") {
			// Saves the choice only for an owned train, then loads the Loading scene.
			PlayerPrefs.SetInt ("SelectedTrain", CurIndex);
			Application.LoadLevel ("Loading");
		} else {
            Debug.Log("Locked");
			AdManager.instance.BuyItem (1, true, null);
		}
	}
}
