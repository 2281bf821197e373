using UnityEngine;

public class RenderTextureCamera : MonoBehaviour {
}
