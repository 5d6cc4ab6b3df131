// Stand-in for the iTween animation library: moves or turns a transform to a target over a time on the frame loop.
using UnityEngine;

public static class iTween {
    public static void MoveTo(GameObject target, Vector3 position, float time) {
        Vector3 from = target.transform.position;
        Tween.Add(target, "iTween.move", time, t => target.transform.position = Vector3.Lerp(from, position, t));
    }

    public static void RotateTo(GameObject target, Vector3 eulerAngles, float time) {
        Vector3 from = target.transform.localEulerAngles;
        Tween.Add(target, "iTween.rotate", time, t => target.transform.localEulerAngles = Vector3.Lerp(from, eulerAngles, t));
    }
}
