/*
 * Empty component whose transform Mygun.bulleteffect looks up as the spawn point for its bullet.
 */
using UnityEngine;

public class FiringPosition : MonoBehaviour {
}
