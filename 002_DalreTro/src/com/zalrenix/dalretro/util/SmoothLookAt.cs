/*
 * Turns its object to face a target each frame, either at once or by easing toward the facing
 * rotation. Any attached Rigidbody has its rotation frozen so physics does not turn the object.
 */
using UnityEngine;

namespace com.zalrenix.dalretro.util
{
    public class SmoothLookAt : MonoBehaviour
    {
        public Transform target;
        public float damping = 6.0f;
        public bool smooth = true;

        void LateUpdate()
        {
            if (target)
            {
                if (smooth)
                {
                    Quaternion _rotation = Quaternion.LookRotation(target.position - transform.position);
                    // This runs in LateUpdate, after the frame's Update movement, and each frame
                    // closes deltaTime times damping of the remaining angle; e.g. damping 6 at 60
                    // fps closes about 0.1 of it.
                    transform.rotation = Quaternion.Slerp(transform.rotation, _rotation, Time.deltaTime * damping);
                }
                else
                {
                    transform.LookAt(target);
                }
            }
        }

        void Start()
        {
            if (GetComponent<Rigidbody>() != null)
            {
                GetComponent<Rigidbody>().freezeRotation = true;
            }
        }
    }
}
