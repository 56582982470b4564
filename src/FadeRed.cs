using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flashes its Image red and fades it out over a second.
/// </summary>
public class FadeRed : MonoBehaviour {
    private Image image;
    private float alpha;

    void Awake() {
        image = GetComponent<Image>();
    }

    public void StartFade() {
        alpha = 1f;
        image.enabled = true;
        image.color = new Color(1f, 0f, 0f, alpha);
    }

    void Update() {
        if (alpha > 0f) {
            alpha = Mathf.Clamp(alpha - Time.deltaTime, 0f, 1f);
            image.color = new Color(1f, 0f, 0f, alpha);
        }
    }
}
