using CnControls;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Third-person camera that follows the target at a fixed distance with damped height.
    /// </summary>
    public class SmoothFollow : MonoBehaviour
    {

        // The target we are following
        [SerializeField]
        private Transform target;
        // The distance in the x-z plane to the target
        public float distance = 10.0f;
        // the height we want the camera to be above the target
        public float height = 5.0f;
        [SerializeField]
        private float rotationDamping;
        [SerializeField]
        private float heightDamping;
        public float touchY;
        private Vector3 _rotation;

        // Use this for initialization
        void Start()
        {
            // _rotation gathers horizontal input, which turns the camera around the target.
            _rotation = target.eulerAngles;
        }

        // Update is called once per frame
        void LateUpdate()
        {
            // Early out if we don't have a target
            if (!target)
                return;

            _rotation.y += CnInputManager.GetAxis("Horizontal") * Variable.Sensitivity * Time.deltaTime;
            
            var wantedHeight = target.position.y + height;

            var currentRotationAngle = _rotation.y;
            var currentHeight = transform.position.y;

            // Damp the height
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);           

            var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
            // Placement uses the gathered yaw, so the camera holds distance behind the target
            // along that facing.
            transform.position = target.position;
            transform.position -= currentRotation * Vector3.forward * distance;
            transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
            // Done last so the camera aims at the target from its final position.
            transform.LookAt(target);
        }
    }
}
