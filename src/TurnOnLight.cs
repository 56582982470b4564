using UnityEngine;

/// <summary>
/// A torch; lighting it shows its flame.
/// </summary>
public class TurnOnLight : MonoBehaviour {
    public GameObject flame;

    public void LightTorch() {
        flame.SetActive(true);
    }
}
