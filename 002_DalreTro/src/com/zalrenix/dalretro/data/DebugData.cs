/*
 * Per-area debug logging settings, with one DebugProperties block for each of seven areas such as
 * poker, casino, Facebook and the servers. They live in a ScriptableObject that is loaded from
 * Resources or created on first access.
 */
using UnityEngine;
using System;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.util;

namespace com.zalrenix.dalretro.data
{
    public class DebugData : ScriptableObject,ICasino,IData
    {
        public DebugProperties pokerDebug;
        public DebugProperties casinoDebug;
        public DebugProperties fbDebug;
        public DebugProperties webServerDebug;
        public DebugProperties gcServerDebug;
        public DebugProperties masterServerDebug;
        public DebugProperties sysOuts;

        private static DebugData _Instance;

        /// <summary>
        /// Same lazy pattern as the other data assets: Resources.Load by type name, falling back to
        /// a new instance passed to C.CreateAsset.
        /// </summary>
        public static DebugData Instance
        {
            get 
            {
                if(_Instance == null)
                {
                    string name = typeof(DebugData).Name;
                    _Instance = Resources.Load(name) as DebugData;
                    if(_Instance == null)
                    {
                        _Instance = CreateInstance<DebugData>();
                        C.CreateAsset(_Instance,name);
                    }
                }
                return _Instance;
            }
        }

        public void reset()
        {
            CDebug.Warn(" Reset in not implemented in "+typeof(DebugData).Name);
        }
    }

    /// <summary>
    /// Settings for one debug area; the color is serialized privately and read only through its hex
    /// form.
    /// </summary>
    [System.Serializable]
    public class DebugProperties
    {
        public string fontSize = "10";
        public bool debug = true;
        public bool msg = false;
        public string title_header = "DalreTro";

        [SerializeField]
        private Color32 debugColor = default(Color32);

        /// <summary>
        /// Computed on each read by passing the stored Color32 to C.ColorToHex.
        /// </summary>
        public string debugColorHex 
        {
            get{return C.ColorToHex(debugColor);}
        }
    }
}
