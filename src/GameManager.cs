using UnityEngine;

/// <summary>
/// The level's state: whether the train crashed, and the selected train (1-based) that
/// TrainSelection.GotoLevel saved.
/// </summary>
public class GameManager : MonoBehaviour {
	public static GameManager instance;
	public bool Crashed;
	public int SelTrain;

	void Awake () {
		instance = this;
		SelTrain = PlayerPrefs.GetInt ("SelectedTrain");
	}
}
