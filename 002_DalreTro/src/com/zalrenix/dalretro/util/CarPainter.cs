/*
 * Gives the car one random colour by assigning a single randomly picked material to every child
 * MeshRenderer. It does this at Start and on each completed path.
 */
using UnityEngine;

namespace com.zalrenix.dalretro.util
{
    public class CarPainter : MonoBehaviour
    {
        public Material[] carMaterials;

        // Use this for initialization
        void Start()
        {
            onCarPathComplete();
        }

        // Update is called once per frame
        void Update()
        {
			
        }

        public void onCarPathComplete()
        {
            MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
            // The integer overload excludes the upper bound, so i runs from 0 to Length-1, and
            // every renderer gets that same material.
            int i = UnityEngine.Random.Range(0, carMaterials.Length);
            foreach (MeshRenderer mr in renderers)
            {
                mr.material = carMaterials[i];
            }
        }
    }
}
