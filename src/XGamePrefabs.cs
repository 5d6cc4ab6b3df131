/*
 * Exposes the list-item prefabs for paint, wheel and tail choices through the static instance set
 * in Awake.
 */
using UnityEngine;

public class XGamePrefabs : MonoBehaviour {
    public static XGamePrefabs instance;

    public GameObject uiPaintListItem;
    public GameObject uiWheelListItem;
    public GameObject uiTailListItem;

    private void Awake() {
        instance = this;
    }
}
