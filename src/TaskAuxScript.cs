using UnityEngine;

/// <summary>
/// The task zone. special_names holds, by level, the name fragment of that level's target;
/// correct_zone is true while the player stands in the zone.
/// </summary>
public class TaskAuxScript : MonoBehaviour {
    public string[] special_names;
    public Vector3[] zonePositions;  // Where the zone stands, by level
    public bool correct_zone;

    public void SetMission(int level) {
        transform.position = zonePositions[level];
        correct_zone = false;
    }

    void OnTriggerEnter(Collider col) {
        if (col.CompareTag("Player")) {
            correct_zone = true;
        }
    }

    void OnTriggerExit(Collider col) {
        if (col.CompareTag("Player")) {
            correct_zone = false;
        }
    }
}
