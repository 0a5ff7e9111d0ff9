/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
namespace DalreTro.UI
{
    using UnityEngine;

    public class Milestones : MonoBehaviour
    {
        void Start()
        {
            
        }
        
        void Update()
        {
            
        }
    }
}
