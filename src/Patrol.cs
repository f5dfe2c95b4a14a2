/*
 * Walks an animated object back and forth between Pos1 and Pos2 when curAnim is above zero, and
 * leaves it still otherwise.
 */
using UnityEngine;

public class Patrol : MonoBehaviour {
    public float Speed = 1;
    public Vector3 Target;
    public Transform Pos1, Pos2;
    Animator MyAnimator;
    public int curAnim;
    // Use this for initialization
    void Start () {
        Target = Pos2.position;
        if (curAnim > 0)
        {
            Invoke("addDelay", 0);
        }
    }
    void addDelay()
    {
        // Sets the animator to the curAnim state once, through a zero-delay Invoke from Start.
        GetComponent<Animator>().SetInteger("CurAnim", curAnim);
        GetComponent<Animator>().SetTrigger("Transit");
    }
	
	// Update is called once per frame
	void Update () {
        if (curAnim > 0)
        {
            // Moves toward the current end point at Speed units per second.
            transform.position = Vector3.MoveTowards(transform.position, Target, Time.deltaTime * Speed);
            transform.LookAt(Target);

            // Switches ends once within 3 units, so the object turns back before reaching either
            // point exactly.
            if (Vector3.Distance(transform.position, Target) < 3)
            {
                if (Target == Pos1.position)
                {
                    Target = Pos2.position;
                }
                else
                {
                    Target = Pos1.position;
                }
            }
        }
    }
}
