/*
 * Every frame keeps only the object's x position and zeroes y and z; LateUpdate repeats this after
 * other scripts' Update has moved it.
 */
using UnityEngine;

namespace com.zalrenix.dalretro.data
{
    public class FreezeTransform : MonoBehaviour 
    {
        void Update () 
        {
            transform.position = Vector3.right * transform.position.x;
        }
        
        void LateUpdate () 
        {
            transform.position = Vector3.right * transform.position.x;
        }
    }
}
