/*
 * Parses master-server messages into NetworkInfo. A "game_server" response replaces gCAddress with
 * its host, port, app key and room id. Any other parsable message is read as a master_servers list
 * that replaces listMasterServer, and unparsable text changes nothing.
 */
using com.zalrenix.dalretro.network;
using com.zalrenix.server.simplejson;

namespace com.zalrenix.dalretro.server
{
    public class MCHandler : ResponseHandler
    {
        public static void HandleResponse(string respMsg)
        {
            JSONNode jRoot;
            if (!TryParse(respMsg, out jRoot))
                return;

            NetworkInfo info = NetworkInfo.Instance;
            if ((string)jRoot["response_type"] == "game_server")
            {
                info.gCAddress = new ServerAddress(jRoot["host"], jRoot["port"].AsInt, jRoot["app_key"], jRoot["room_id"]);
                return;
            }

            info.listMasterServer.Clear();
            foreach (JSONNode server in jRoot["master_servers"].AsArray.Childs)
                info.listMasterServer.Add(new ServerAddress(server["host"], server["port"].AsInt));
        }
    }
}
