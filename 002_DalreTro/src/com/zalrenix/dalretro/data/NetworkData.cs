/*
 * Network settings asset: which web server host to use, where the master server list file lives,
 * the connectivity check target, and timing limits. It is reached through the same lazy
 * Resources-or-create instance as the other data assets.
 */
using UnityEngine;
using System;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.util;

namespace com.zalrenix.dalretro.data
{
    public class NetworkData : ScriptableObject,ICasino,IData
    {
        public bool useLocalServerIp=false;

        public string localServerIp = "192.168.0.20";

        public string onlineServerIp = "203.0.113.10";

        /// <summary>
        /// Chosen by useLocalServerIp on every read, so changing the flag takes effect at once.
        /// </summary>
        public string webServerIP
        {
            get{return useLocalServerIp?localServerIp:onlineServerIp;}           
        }

        /// <summary>
        /// The parts are joined with no separator, so webServerFilePath must start with a slash;
        /// NetworkManager.loadNetworkData downloads from this address.
        /// </summary>
        public string webServerFileUrl
        {
            get{return "http://"+webServerIP+webServerFilePath;}           
        }

        public string webServerFilePath = "/master_servers.json";

        public string internetCheckingUrl = "https://www.google.com";

        [Range(5,180)]
        public int sendRefreshRate = 5;

        /// <summary>
        /// NetworkManager.isInternetConnected compares this with the seconds elapsed since the
        /// check began. Range only limits the inspector slider, not values set from code.
        /// </summary>
        [Range(5,10)]
        public int timeOutTime = 5;

        [Range(30,180)]
        public int recoveryAllowanceTime = 2*60;

        private static NetworkData _Instance;

        public static NetworkData Instance
        {
            get 
            {
                if(_Instance == null)
                {
                    string name = typeof(NetworkData).Name;
                    _Instance = Resources.Load(name) as NetworkData;
                    if(_Instance == null)
                    {
                        _Instance = CreateInstance<NetworkData>();
                        C.CreateAsset(_Instance,name);
                    }
                }
                return _Instance;
            }
        }

        public void reset()
        {
            CDebug.Warn(" Reset in not implemented in "+typeof(NetworkData).Name);
        }
    }
}
