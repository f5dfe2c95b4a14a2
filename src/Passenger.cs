/*
 * Walks a passenger along waypoint paths with iTween. StepIn follows one path and hides the
 * visible child when it ends. StepOut shows the child, snaps to the start of a second path and
 * walks it. Reposition returns the object to the pose cached in Awake. Animator state 1 is set for
 * walking and 0 on reset.
 */
using UnityEngine;

public class Passenger : MonoBehaviour {
    public Transform PathGroup, outPathGroup;
    Transform[] Path, stepOutPath;
    Vector3 initPosition, initRotation;
    public GameObject Child;
    Animator Anim;
    public float StepoutDelay = 1f, StepInDelay = 0.6f;
    // Use this for initialization
    void Awake()
    {
        // Cached before any movement so Reposition can restore the starting local pose.
        initPosition = transform.localPosition;
        initRotation = transform.localRotation.eulerAngles;
        Path = new Transform[PathGroup.childCount];
        // Waypoints follow the child order under each group.
        for (int i = 0; i < PathGroup.childCount; i++)
        {
            Path[i] = PathGroup.GetChild(i);
        }
        stepOutPath = new Transform[outPathGroup.childCount];
        for (int i = 0; i < outPathGroup.childCount; i++)
        {
            stepOutPath[i] = outPathGroup.GetChild(i);
        }
        Anim = Child.GetComponent<Animator>();
    }
	void Update () {
    }
    public void StepIn()
    {
        Anim.SetInteger("CurAnim", 1);
        Anim.SetTrigger("Transit");
        iTween.MoveTo(gameObject, iTween.Hash("path", Path, "time", 6, "delay", StepInDelay, "orienttopath", true, "oncomplete", "HideChild", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
        Invoke("triggerAnim", 1);
    }
    void triggerAnim()
    {
    }
    public void StepOut() {
        Child.SetActive(true);
        Anim.SetInteger("CurAnim", 1);
        Anim.SetTrigger("Transit");
        // Snaps to the first waypoint so the walk starts there, not wherever StepIn ended.
        transform.position = stepOutPath[0].position;
        iTween.MoveTo(gameObject, iTween.Hash("path", stepOutPath, "time", 5, "delay", StepoutDelay, "orienttopath", true, "oncomplete", "HideChild", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
    }
    public void showClose() {
    }
    public void HideChild()
    {
        Child.SetActive(false);
    }
    public void Reposition() {
        Anim.SetInteger("CurAnim", 0);
        Anim.SetTrigger("Transit");
        transform.localPosition = initPosition;
        transform.localRotation = Quaternion.Euler(initRotation);
        Child.SetActive(true);
       
    }
}
