/*
 * Component with no members; Scene places one at (-20, 0, 10).
 */
using UnityEngine;

public class allyScript : MonoBehaviour {
}
