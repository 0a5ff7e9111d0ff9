/*
 * Routes game-server requests to GameClient and runs each request's optional callback when a
 * server event of the same name arrives. SendRequest queues the callback under the request name,
 * then picks the route from the request type: zone request, join a room, leave the current room,
 * or otherwise a peer update. GCHandler's server event is subscribed once, in the private
 * constructor of the single Instance. OnJoinRoom and OnLeaveRoom keep the room id and join flag in
 * UserInfo and NetworkInfo in step before passing the outcome to GCHandler.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.network;
using com.zalrenix.dalretro.util;
using com.zalrenix.server.client;
using com.zalrenix.server.simplejson;
using com.zalrenix.server.util;

namespace com.zalrenix.dalretro.server
{
    public class GCDispatcher
    {
        public static readonly GCDispatcher Instance = new GCDispatcher();

        /// <summary>
        /// These must differ from C.RESPONSE_TYPE_IMMEDIATE, since SendRequest switches on all four
        /// and duplicate case labels do not compile.
        /// </summary>
        private const byte JOIN_PREV_ROOM = 2, JOIN_ROOM = 3, LEAVE_ROOM = 4;

        /// <summary>
        /// This is a list rather than a map, so several callbacks can wait on one name and
        /// FindIndex takes the earliest. For example, callbacks A then B for "x" run as A on the
        /// first "x" event and B on the second.
        /// </summary>
        private readonly List<KeyValuePair<string, UnityAction>> pendingRequests = new List<KeyValuePair<string, UnityAction>>();

        private GCDispatcher()
        {
            GCHandler.gCServerEvent.AddListener(OnServerEvent);
        }

        public void AwakeDispatcher()
        {
            // Dropped callbacks are never run.
            pendingRequests.Clear();
        }

        public void SendRequest(DispatcherRequest request, UnityAction onCompleted = null)
        {
            CDebug.GServer.Msg(" Send Request ", request.name);
            if (onCompleted != null)
                pendingRequests.Add(new KeyValuePair<string, UnityAction>(request.name, onCompleted));

            GameClient client = GameClient.Instance;
            switch (request.type)
            {
                case C.RESPONSE_TYPE_IMMEDIATE:
                    client.SendZoneRequest(request.data);
                    break;
                case JOIN_PREV_ROOM:
                case JOIN_ROOM:
                    // JOIN_ROOM matches a room by its properties, while JOIN_PREV_ROOM rejoins by
                    // the room id stored in NetworkInfo's gCAddress.
                    client.JoinRoom(GetJoinRoomRequest(request.type == JOIN_ROOM));
                    break;
                case LEAVE_ROOM:
                    JSONClass leaveRequest = new JSONClass();
                    leaveRequest.Add(JsonTags.REQUEST_TYPE, JsonTags.LEAVE_ROOM);
                    leaveRequest.Add(JsonTags.ROOM_ID, UserInfo.Instance.playerInfo.roomId);
                    client.LeaveRoom(leaveRequest.ToString());
                    break;
                default:
                    client.SendUpdatePeers(C.GetUtf8Bytes(request.data));
                    break;
            }
        }

        private static string GetJoinRoomRequest(bool byProperties)
        {
            // Dictionary.Add throws on a repeated key, so the room data must not already hold the
            // request type, the room id or any room property key.
            Dictionary<string, object> request = JsonTags.GetRoomData();
            request.Add(JsonTags.REQUEST_TYPE, JsonTags.JOIN_ROOM);
            if (byProperties)
            {
                foreach (KeyValuePair<string, object> property in JsonTags.GetRoomProperties())
                    request.Add(property.Key, property.Value);
            }
            else
                request.Add(JsonTags.ROOM_ID, NetworkInfo.Instance.gCAddress.roomId);
            return Util.GetJsonObjectFromDictionary(request).ToString();
        }

        public void OnJoinRoom(bool success, string respMsg)
        {
            JSONNode jRoot;
            UserInfo userInfo = UserInfo.Instance;
            // The flag is cleared first, so any failed join leaves it false.
            userInfo.isJoinRoomDone = false;
            if (!success || !ResponseHandler.TryParse(respMsg, out jRoot))
            {
                GCHandler.InvokeResponse(JsonTags.JOIN_ROOM);
                return;
            }
            userInfo.isJoinRoomDone = true;
            userInfo.playerInfo.roomId = (string)jRoot["room_id"];
            GCHandler.HandleResponse(GCListener.JOIN_ROOM, respMsg);
        }

        public void OnLeaveRoom()
        {
            UserInfo.Instance.isJoinRoomDone = false;
            // Both ids are cleared, so a later JOIN_PREV_ROOM sends an empty room id.
            UserInfo.Instance.playerInfo.roomId = string.Empty;
            NetworkInfo.Instance.gCAddress.roomId = string.Empty;
            GCHandler.InvokeResponse(JsonTags.LEAVE_ROOM);
        }

        public void DisconnectGameClient(UnityAction onDisconnected)
        {
            pendingRequests.Clear();
            // onDisconnected runs as soon as Disconnect returns, not on a server event, and it
            // must not be null.
            GameClient.Instance.Disconnect();
            onDisconnected();
        }

        private void OnServerEvent(string responseType)
        {
            int index = pendingRequests.FindIndex(pending => pending.Key == responseType);
            if (index == -1)
                return;
            UnityAction onCompleted = pendingRequests[index].Value;
            // The entry is removed before the call, so a callback that clears or adds to the list
            // cannot invalidate this index.
            pendingRequests.RemoveAt(index);
            onCompleted();
        }
    }
}
