/*
 * Shows only the train model selected in GameManager among the children of ShapesParent and hides
 * the others at start.
 */
using UnityEngine;

public class ParkingSpot : MonoBehaviour {

    public Transform ShapesParent;
    GameObject[] TrainShapes;
	void Start () {
        TrainShapes = new GameObject[ShapesParent.childCount];
        for (int i = 0; i < TrainShapes.Length; i++)
        {
            TrainShapes[i] = ShapesParent.GetChild(i).gameObject;
            TrainShapes[i].SetActive(false);
        }
        // SelTrain is 1-based, so train 1 shows child 0.
        TrainShapes[GameManager.instance.SelTrain - 1].SetActive(true);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
