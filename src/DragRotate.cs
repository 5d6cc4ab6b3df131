/*
 * Turns the car root to a yaw angle over half a second, with x and z at zero.
 */
using UnityEngine;

public class DragRotate : MonoBehaviour {
    public bool manualRot = false;
    public Transform dragRegion;

    public void RotateToEulerAngle(float y) {
        iTween.RotateTo(gameObject, new Vector3(0, y, 0), 0.5f);
    }
}
