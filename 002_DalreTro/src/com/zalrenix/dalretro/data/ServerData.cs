/*
 * Player save data kept as JSON in the persistent data folder: min and max BB multiples, a stake
 * list, and a leaderboard list that stays in memory only. The single instance is read from disk on
 * first access and written back only when SaveData is called.
 */
using UnityEngine;
using System;
using System.IO;
using com.zalrenix.dalretro.casino;
using System.Collections.Generic;
using com.zalrenix.dalretro.util;
using com.zalrenix.dalretro.ui;

namespace com.zalrenix.dalretro.data
{
    [System.Serializable]
    public class ServerData
    {
        public int minBBMultiple=10;
        public int maxBBMultiple=100;

        public List<Stake> stakes = new List<Stake>();

        //Leaderboard
        [NonSerialized]
        public List<LeaderBoardData> leaderBoardList = null;

        private static ServerData _ServerData;

        private ServerData(){}

        /// <summary>
        /// Recomputed on each use from CasinoData's prefix and extension, so it follows whatever
        /// player id is current at that moment.
        /// </summary>
        private static string filePath
        {
            get{ return Path.Combine(Application.persistentDataPath,CasinoData.Instance.fileNamePrefix+CasinoData.Instance.fileExtension);}
        }

        public static ServerData Instance
        {
            get
            {
                if(_ServerData == null)
                {
                    LoadData();
                }
                return _ServerData;
            }
        }
        
        /// <summary>
        /// Serializes the shared instance and overwrites the whole file; IO errors are not caught
        /// here.
        /// </summary>
        public void SaveData()
        {
            if(_ServerData!=null)
            {
                File.WriteAllText(filePath,JsonUtility.ToJson(_ServerData));
            }
        }
        
        /// <summary>
        /// Starts from a fresh default object before overwriting it from JSON, so fields missing
        /// from the file keep their defaults. Text that is not valid JSON makes JsonUtility throw
        /// ArgumentException; defaults are then used and the file is left as it is. With no file,
        /// the defaults are written out at once.
        /// </summary>
        private static void LoadData()
        {
            if(File.Exists(filePath))
            {
                string json = File.ReadAllText(filePath);
                _ServerData = new ServerData();
                try
                {
                    JsonUtility.FromJsonOverwrite(json,_ServerData);
                }
                catch(ArgumentException)
                {
                    _ServerData = new ServerData();
                }
            }
            else
            {   
                _ServerData = new ServerData();
                File.WriteAllText(filePath,JsonUtility.ToJson(_ServerData));
            }
        }
    }
}
