using UnityEngine;

/// <summary>
/// An animal the player can fight. At 0 health or below it counts as a kill and is destroyed.
/// </summary>
public class Bot : MonoBehaviour {
    public int Health = 10;
    public NPCType type;

    void Update() {
        if (Health <= 0) {
            PlayerController.Instance.IncrementKilledBots(type);
            Destroy(gameObject);
        }
    }
}
