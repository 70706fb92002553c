using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Positions the camera in LateUpdate, after objects have moved in Update, so each frame it
    /// trails the target's final pose.
    /// </summary>
    public class SmoothFollow : MonoBehaviour
    {
        // The target we are following
        [SerializeField]
        private Transform target;

        // The distance in the x-z plane to the target
        [SerializeField]
        private float distance = 10.0f;

        // the height we want the camera to be above the target
        [SerializeField]
        private float height = 5.0f;

        /// <summary>
        /// Rate per second at which the yaw eases toward the target's. Zero freezes the yaw, and
        /// rate times deltaTime of 1 or more snaps straight to it.
        /// </summary>
        [SerializeField]
        private float rotationDamping;

        /// <summary>
        /// Same easing as rotationDamping, applied to height. Zero keeps the camera at its current
        /// height.
        /// </summary>
        [SerializeField]
        private float heightDamping;


        // Use this for initialization
        private void Start() { }


        // Update is called once per frame
        private void LateUpdate()
        {
            // Early out if we don't have a target
            if (!target)
            {
                return;
            }

            // Calculate the current rotation angles
            float wantedRotationAngle = target.eulerAngles.y;
            float wantedHeight = target.position.y + height;

            // Starting from the camera's own yaw and height makes each frame continue from where
            // the last one ended.
            float currentRotationAngle = transform.eulerAngles.y;
            float currentHeight = transform.position.y;

            // Damp the rotation around the y-axis
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping*Time.deltaTime);

            // Damp the height
            currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping*Time.deltaTime);

            // Convert the angle into a rotation
            var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

            // Set the position of the camera on the x-z plane to:
            // distance meters behind the target
            transform.position = target.position;
            // Steps back along the damped yaw, not the target's, so the camera swings round turns.
            // Yaw 90 with distance 10 puts it 10 units along -x from the target.
            transform.position -= currentRotation*Vector3.forward*distance;

            // Set the height of the camera
            transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);

            // Always look at the target
            transform.LookAt(target);
        }
    }
}
