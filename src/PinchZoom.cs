using UnityEngine;
using TouchControlsKit;

/// <summary>
/// Two-finger pinch sets the orbit camera distance, and the touchpad is disabled meanwhile so the
/// pinch does not also rotate the view.
/// </summary>
public class PinchZoom : MonoBehaviour
{
	public int count;
    public TCKTouchpad TouchPad;
	public float zoomSpeed=0.5f;
    void Update()
    {
		// Pinch works only when count is set to 2.
		if (Input.touchCount == 2 && count == 2) {
			TouchPad.isActive = false;
			Touch touchZero = Input.GetTouch (0); // get 1st finger
			Touch touchOne = Input.GetTouch (1);  // get 2nd finger

			// it's for keep tracking of your fingers position on screen in pixels - position[x, y]
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition; 
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

			// calculate distance they have made:
			float prevTouchDistance = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float curTouchDistance = (touchZero.position - touchOne.position).magnitude;
			// Fingers moving apart give a negative difference, so the distance shrinks and the
			// camera moves closer.
			float deltaMagnitudeDiff = prevTouchDistance - curTouchDistance;

			// Limits zoom to 0.8 units per frame, and the distance stays within 4..30, separate
			// from OrbitCamera's distanceMin and distanceMax.
			deltaMagnitudeDiff = Mathf.Clamp (deltaMagnitudeDiff, -0.8f, 0.8f);

               OrbitCamera.instance.distance = Mathf.Clamp(OrbitCamera.instance.distance + deltaMagnitudeDiff,4,30);
        } else {
            TouchPad.isActive = true;
        }
    }
}
