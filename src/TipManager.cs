/*
 * Shows one tip object whose Text shows the name of the requested TipMode, and hides it on back.
 * onBack returns true only when it hid a visible tip; showTip needs the static instance, which
 * Awake sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipManager : MonoBehaviour {
    public enum TipMode {
        RatePush,
    }

    public static TipManager instance;
    public GameObject tip;

    private void Awake() {
        instance = this;
    }

    public static void showTip(TipMode mode) {
        instance.tip.SetActive(true);
        instance.tip.GetComponent<Text>().text = mode.ToString();
    }

    public bool onBack() {
        if (!tip.activeSelf)
            return false;
        tip.SetActive(false);
        return true;
    }
}
