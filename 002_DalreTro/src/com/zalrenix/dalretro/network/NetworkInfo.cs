/*
 * Holds the master server list and the current mCAddress and gCAddress in one shared instance.
 * ServerAddress bundles host, port, API key and room id, with a check for whether a room is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace com.zalrenix.dalretro.network
{
    public class NetworkInfo
    {
        public static readonly NetworkInfo Instance = new NetworkInfo();
        public IList<ServerAddress> listMasterServer  = new List<ServerAddress>();

        /// <summary>
        /// Each read moves the choice on and stores it in mCAddress. IndexOf compares the structs
        /// field by field. If the current address is not in the list, as with the empty initial
        /// one, the first entry is taken; otherwise the next one is, wrapping around. With 3
        /// entries and the current one at index 2, the result is index 0. The list must not be
        /// empty.
        /// </summary>
        public ServerAddress newMCAddress
        {
            get
            {
                int index = listMasterServer.IndexOf(mCAddress);
                if(index == -1)
                {
                    mCAddress = listMasterServer[0];
                }
                else
                {
                    //Round Robin
                    index = index+1>=listMasterServer.Count?0:index+1;
                    mCAddress = listMasterServer[index];
                }
                return mCAddress;
            }
        }

        //Master Server Address
        public ServerAddress mCAddress = new ServerAddress(string.Empty,0);
        public ServerAddress gCAddress = new ServerAddress(string.Empty,0);

        private NetworkInfo(){}
    }

    public struct ServerAddress
    {
        /// <summary>
        /// Leaves apiKey and roomId empty, so isUserInRoom is false.
        /// </summary>
        public ServerAddress(string host,int port)
        {
            this.host = host;
            this.port = port;
            this.apiKey = string.Empty;
            this.roomId = string.Empty;
        }

        /// <summary>
        /// False for a null or empty roomId and for "-1"; string.Empty + -1 yields the string "-1".
        /// </summary>
        public bool isUserInRoom
        {
            get{return !string.IsNullOrEmpty(roomId) && roomId != string.Empty+-1;}
        }

        public ServerAddress(string host,int port,string apiKey,string roomId)
        {
            this.host = host;
            this.port = port;
            this.apiKey = apiKey;
            this.roomId = roomId;
        }

        public override string ToString()
        {
            return "Host :"+host+" Port : "+port+" Api Key : "+apiKey+" Room Id : "+roomId;
        } 

        public int port;

        public string host;

        public string apiKey;
        
        public string roomId;
    }
}
