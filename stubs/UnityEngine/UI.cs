// Stand-in for Unity's UI types, and for the two namespaces that the game's scripts only import:
// each holds one empty type so that the namespace exists.
namespace UnityEngine.UI {

    public class Image : Behaviour {
        float fill = 1f;
        public Color color = new Color(1f, 1f, 1f, 1f);

        public float fillAmount {
            get { return fill; }
            set { fill = Mathf.Clamp(value, 0f, 1f); }
        }
    }

    public class Text : Behaviour {
        public string text;
    }

    public class Button : Behaviour {
    }
}

namespace UnityEngine.SceneManagement {

    public static class SceneManager {
    }
}

namespace UnityEngine.SocialPlatforms {

    public interface ILocalUser {
    }
}
