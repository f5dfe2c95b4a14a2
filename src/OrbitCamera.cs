/*
 * Orbits the camera around a target from two stored angles, x (yaw) and y (pitch). Start seeds
 * them from the starting rotation and keeps a copy for ResetCam. Each LateUpdate turns DiffValue
 * into angle steps, clamps them, places the camera at distance from the target and aims it at the
 * target. DiffValue is a fixed drift after a crash, an easing intro sweep, or touchpad input.
 * TrainSelection switches to a flat, yaw-only orbit.
 */
using UnityEngine;
using TouchControlsKit;

public class OrbitCamera : MonoBehaviour {

	public Transform target;
	public float distance = 5.0f;
	public float xSpeed = 105.0f;
	public float ySpeed = 100.0f;
	
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	
	public float distanceMin = .5f;
	public float distanceMax = 15f;
	
	private Rigidbody rigidbody;
	
	float x = 0.0f;
	float y = 0.0f;
	public Vector3 IniialValue = new Vector3(0f,0f,0f);
	public Vector2 DiffValue = new Vector2(0f,0f);
	public bool Scroller;
	public Vector2 XYResets;
	private Vector3 tempLook;
	public float DummyTimer;
	public static OrbitCamera instance;
	public Vector3 Shake;
	Vector3 temp;
	public bool TrainSelection;
	// Use this for initialization
	void Start () {
		instance = this;
		// Starting sweep that LateUpdate eases toward zero; ResetCam restores the same value.
		DiffValue = new Vector2 (-0.05f,-0.1f);
		var angles = transform.localEulerAngles;
		x = angles.y;
		y = angles.x;
		XYResets = new Vector2 (x, y);
		rigidbody = GetComponent<Rigidbody>();
		
		// Make the rigid body not change rotation
		if (rigidbody != null)
		{
			rigidbody.freezeRotation = true;
		}
	}
	/// <summary>
	/// Restores the start angles and restarts the intro sweep.
	/// </summary>
	public void ResetCam() {
		x = XYResets.x;
		y = XYResets.y;
		DummyTimer = 0;
		DiffValue = new Vector2 (-0.05f,-0.1f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    void LateUpdate() {
	
		if (GameManager.instance.Crashed) {
			DiffValue = new Vector2 (-0.05f, 0f);
		} else {
			// DummyTimer grows by 0.1 per frame, so the touchpad takes over after about 30 frames;
			// until then the sweep decays.
			if (DummyTimer < 3) {
				DummyTimer += 0.1f;
				DiffValue = Vector2.Lerp (DiffValue, Vector2.zero, 0.8f * Time.deltaTime);
			} else {
				DiffValue = new Vector2 (TCKInput.GetAxis ("Touchpad", EAxisType.Horizontal), TCKInput.GetAxis ("Touchpad", EAxisType.Vertical));
			}
		}
		if (target) {
			// The step scales with distance; e.g. DiffValue.x of -0.05, xSpeed 105 and distance 5
			// give -1.3125 degrees per frame.
			x += DiffValue.x * xSpeed * distance * 0.05f;
			y += DiffValue.y * ySpeed * distance * 0.05f;
		}
		
		y = ClampAngle(y, yMinLimit, yMaxLimit);
		
		if (TrainSelection)
			x = newClampAngle (x);
		Quaternion rotation;
		if(!TrainSelection)
			rotation= Quaternion.Euler(y, x, 0);
		else
			rotation= Quaternion.Euler(0, x, 0);

		Vector3 negDistance;
		// Selection mode puts the camera on the target's local -z side, the other mode on +z.
		if (TrainSelection)
			negDistance = new Vector3 (0.0f, 0.0f, -distance);
		else
			negDistance = new Vector3 (0.0f, 0.0f, 1 * distance);
		// Shake offsets the position without touching the stored angles.
		transform.localPosition = rotation * negDistance + target.localPosition + Shake;
		transform.rotation = Quaternion.LookRotation(target.position - transform.position);
	}
	
	/// <summary>
	/// Wraps by 360 once, only beyond plus or minus 360, then clamps; e.g. 370 with limits -20 to
	/// 80 becomes 10.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max) {
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp(angle, min, max);
	}
	public static float newClampAngle(float angle) {
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp(angle, -15f, 65f);
	}



	private Vector3 ConvertToViewport(Vector3 MousePos) {
		float x = MousePos.x / Screen.width;
		float y = MousePos.y / Screen.height;
	
		return new Vector3 (x, y, 0.0f);
		
	}
}
