// Stand-in for the engine's UI components (UnityEngine.UI): they hold what they would show; nothing is drawn.
namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = "";
    }

    public class Image : Behaviour {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
        public float fillAmount = 1;
    }

    public class RawImage : Behaviour {
        public Texture texture;
    }

    public class Button : Behaviour {
        public bool interactable = true;
    }
}

namespace UnityEngine.UI.Extensions {
    // The garage imports this UI extension namespace but uses nothing from it.
    internal class ExtensionsNamespace { }
}
