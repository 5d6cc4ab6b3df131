/*
 * Sets the Image on this object to Value divided by MaxValue each time either property is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProgressBar : MonoBehaviour {
    private float maxValue = 1, value;

    public float MaxValue {
        get { return maxValue; }
        set { maxValue = value; updateFill(); }
    }

    public float Value {
        get { return value; }
        set { this.value = value; updateFill(); }
    }

    private void updateFill() {
        // A zero maximum gives 0 instead of dividing by zero; value 3 with maximum 4 gives 0.75.
        GetComponent<Image>().fillAmount = maxValue == 0 ? 0 : value / maxValue;
    }
}
