/*
 * Component with no members; only its type can be looked up.
 */
using UnityEngine;

public class MissionBox : MonoBehaviour {
}
