/*
 * Project-wide casino settings kept as a ScriptableObject asset: guest name, dialog delay, reset
 * and animation flags, and the save-file extension. ServerData builds its save path from the
 * lazily loaded shared instance and its per-player file name prefix.
 */
using UnityEngine;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.util;

namespace com.zalrenix.dalretro.data
{
    public class CasinoData : ScriptableObject,ICasino,IData
    {
        public string guestName = "Guest";
        public float dialogDelayTime = 1.0f;
        public bool factoryReset = false;
        public bool skipAnimation = false;

        public string fileExtension = ".dat";

        private static CasinoData _Instance;

        /// <summary>
        /// Loaded once from a Resources asset named after the type. If there is none, a new
        /// in-memory instance is created, handed to C.CreateAsset with that name, and cached.
        /// </summary>
        public static CasinoData Instance
        {
            get 
            {
                if(_Instance == null)
                {
                    string name = typeof(CasinoData).Name;
                    _Instance = Resources.Load(name) as CasinoData;
                    if(_Instance == null)
                    {
                        _Instance = CreateInstance<CasinoData>();
                        C.CreateAsset(_Instance,name);
                    }
                }
                return _Instance;
            }
        }
        
        /// <summary>
        /// Built again on every read: the product name plus the player id, or plus the device id
        /// with a warning while no player id is set, with an underscore in front. For product
        /// "Poker" and id "42" this gives "_Poker42".
        /// </summary>
        public string fileNamePrefix 
        {
            get
            {
                UserInfo cInfo = UserInfo.Instance;
                string fileNamePrefix = Application.productName;
                if(string.IsNullOrEmpty(cInfo.playerInfo.playerId))
                {
                    fileNamePrefix+=cInfo.deviceUniqueId;
                    CDebug.Warn("Access FileName before Server Connection");
                }
                else
                {
                    fileNamePrefix+=cInfo.playerInfo.playerId;
                }
                return "_"+fileNamePrefix;
            }
        }

        public void reset()
        {
            CDebug.Warn(" Reset in not implemented in "+typeof(CasinoData).Name);
        }
    }
}
