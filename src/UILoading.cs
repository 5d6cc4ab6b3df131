/*
 * Loads a scene by name at once through SceneManager, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UILoading : MonoBehaviour {
    public static void LoadGameLevel(string scene) {
        SceneManager.LoadScene(scene);
    }
}
