/*
 * Empty ScriptableObject with a factory, since ScriptableObjects are created through
 * CreateInstance rather than a constructor.
 */
using com.zalrenix.dalretro.util;
using UnityEngine;

namespace com.zalrenix.dalretro.poker
{
    public class DealerInfo : ScriptableObject
    {
        public static DealerInfo New()
        {
            return ScriptableObject.CreateInstance<DealerInfo>();
        }

        ~DealerInfo()
        {
        }
    }
}
