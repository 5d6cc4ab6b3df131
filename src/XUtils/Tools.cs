/*
 * Instantiates a GameObject, or the GameObject that owns a given component, under a parent and
 * places it at a local position. The longer overload also sets local rotation and scale, and
 * instantiateUI forwards to the short overload.
 */
using UnityEngine;

namespace XUtils {
    public static class Tools {
        public static GameObject Instantiate(Object original, Transform parent, Vector3 pos) {
            // An original that is neither a GameObject nor a Component fails the cast with an
            // InvalidCastException. The position is set after parenting, so it is relative to the
            // parent.
            GameObject obj = Object.Instantiate(original as GameObject ?? ((Component)original).gameObject, parent);
            obj.transform.localPosition = pos;
            return obj;
        }

        public static GameObject Instantiate(Object original, Transform parent, Vector3 pos, Quaternion rot, Vector3 scale) {
            GameObject obj = Instantiate(original, parent, pos);
            obj.transform.localRotation = rot;
            obj.transform.localScale = scale;
            return obj;
        }

        public static GameObject instantiateUI(GameObject original, Transform parent, Vector3 pos) {
            return Instantiate(original, parent, pos);
        }
    }
}
