/*
 * Defines an empty component; attaching it adds no behaviour or state.
 */
using UnityEngine;

public class FPSCamera : MonoBehaviour {
}
