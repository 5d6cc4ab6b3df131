/*
 * Dialogs open and close by their own active flag; a callback set with show(Action) or
 * setHideEvent runs once, on the next hide.
 */
using UnityEngine;
using System;

public class BaseDlg : MonoBehaviour {
    private Action hideEvent;

    public bool isShow {
        get { return gameObject.activeSelf; }
    }

    public virtual void show() {
        gameObject.SetActive(true);
    }

    public void show(Action action) {
        show();
        setHideEvent(action);
    }

    public void hide() {
        gameObject.SetActive(false);
        // The callback is cleared before it runs, so a callback that sets a new one keeps it.
        Action action = hideEvent;
        hideEvent = null;
        if (action != null)
            action();
    }

    public void setHideEvent(Action action) {
        hideEvent = action;
    }
}
