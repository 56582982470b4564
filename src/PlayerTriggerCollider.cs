/*
 * Tracks what one trigger volume touches: OnTriggerStay keeps the latest collider's object and
 * tag, skipping layer 12 and ally, neutral or untagged objects, and OnTriggerExit clears them only
 * when that object leaves.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerTriggerCollider : MonoBehaviour {

    public string coltag;
    public GameObject colobj;
    public float freezet;
    public float d;

    void OnTriggerStay(Collider col) {
        if (col.gameObject != null && col.gameObject.layer != 12 && !col.CompareTag("ally") && !col.CompareTag("neutral") && !col.CompareTag("Untagged"))
        {
            colobj = col.gameObject;
            coltag = col.gameObject.tag;
        }
    }

    void OnTriggerExit(Collider col) {
        if (col.gameObject == colobj) {
            colobj = null;
            coltag = null;
        }
    }

}
