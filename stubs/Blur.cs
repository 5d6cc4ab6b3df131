// Stand-in for the engine's standard-assets blur image effect: a behaviour that is switched on and off; no rendering.
namespace UnityStandardAssets.ImageEffects {
    public class Blur : UnityEngine.MonoBehaviour { }
}
