/*
 * Raises onClick with the button itself as argument when click is called, and carries a per-button
 * integer in bindData.
 */
using UnityEngine;
using System;

public class UIButton : MonoBehaviour {
    public class BindData {
        public int intValue;
    }

    public BindData bindData = new BindData();
    public event Action<UIButton> onClick;

    public void click() {
        if (onClick != null)
            onClick(this);
    }
}
