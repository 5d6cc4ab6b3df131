/*
 * A garage car with its body renderer; resetPosition puts it back at its parent's origin,
 * unrotated.
 */
using UnityEngine;

public class CarInGarage : MonoBehaviour {
    public Renderer bodyRenderer;

    public void resetPosition() {
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
    }
}
