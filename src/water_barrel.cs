using UnityEngine;

/// <summary>
/// Holds a few drinks and is gone once empty.
/// </summary>
public class water_barrel : MonoBehaviour {
    public int drinks = 3;

    public void Use() {
        drinks--;
        if (drinks <= 0) {
            Destroy(gameObject);
        }
    }
}
