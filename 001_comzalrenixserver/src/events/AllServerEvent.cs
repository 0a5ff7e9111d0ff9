/*
 * Turns a fetch-all-servers response into a list of GameServer entries, each read from the JSON
 * fields address.host, address.port and the zones array. The payload is parsed as JSON before the
 * result code is checked. A non-success result makes buildAllServerEvent return null instead of an
 * event carrying the code, so callers must check for null.
 */
using com.zalrenix.server.message;
using com.zalrenix.server.model;
using com.zalrenix.server.simplejson;
using System.Collections.Generic;

namespace com.zalrenix.server.events
{
	public class AllServerEvent
	{
		
		
		byte result;
		
		IList<GameServer> serverList; 
		
		public AllServerEvent(byte result, IList<GameServer> serverList) 
		{		
			this.result = result;
			this.serverList = serverList;
		}
		
		public static AllServerEvent buildAllServerEvent(GameResponseMessage msg) 
		{
			string responseData = System.Text.Encoding.UTF8.GetString(msg.getPayLoad(), 0, msg.getPayLoad().Length);
            var payload = JSON.Parse(responseData);

			AllServerEvent allServerEvent = null;
			IList<GameServer> serverList = new List<GameServer>();


            if (msg.getResultCode() == ResultCode.SUCCESS) {

                // The payload's top level is treated as an array with one entry per server.
                for (int i = 0; i < payload.Count; i++)
                {                    
                    int port = payload[i]["address"]["port"].AsInt;
                    string host = payload[i]["address"]["host"];
                    JSONNode zones = payload[i]["zones"];
                    string[] zoneNames = new string[zones.Count];
                    for (int j = 0; j < zones.Count; j++)
                    {
                        // Each zone node is converted to a string through JSONNode's implicit
                        // conversion.
                        zoneNames[j] = zones[j];
                    }
                    GameServer gameServer = new GameServer(host, port, zoneNames);
					serverList.Add(gameServer);
				}
				allServerEvent = new AllServerEvent(msg.getResultCode(), serverList);
			}
			return allServerEvent;
		}
		
		public byte GetResult () 
		{
			return this.result;
		}
		
		public IList<GameServer> GetServers()
		{
			return this.serverList;
		}

	}
}
