/*
 * Builds a room-list result from a response whose JSON field "ids" holds room ids separated by
 * semicolons, dropping the last element after the split. For example, "a;b;" splits into a, b and
 * an empty string, giving the two ids a and b. A non-success result or a string with no separator
 * yields an empty array rather than null.
 */
using com.zalrenix.server.message;
using com.zalrenix.server.simplejson;

namespace com.zalrenix.server.events
{
	public class AllRoomsEvent
	{
		
		private byte result;

		private string[] roomIds;

		public AllRoomsEvent(byte result, string[] rooms)
		{
			this.roomIds = rooms ?? new string[0];
			this.result = result;
		}

		public static AllRoomsEvent buildAllRoomsEvent(GameResponseMessage msg)
		{
			string[] roomIds = null;
			if (msg.getResultCode() == ResultCode.SUCCESS)
			{
				string responseData = System.Text.Encoding.UTF8.GetString(msg.getPayLoad(), 0, msg.getPayLoad().Length);
                var payload = JSON.Parse(responseData);
                string[] rooms = ((string)payload["ids"]).Split(new[] { ';' });

                if (rooms.Length > 1)
				{
					roomIds = new string[rooms.Length - 1];
					for (int i = 0; i < rooms.Length - 1; i++)
					{
						roomIds[i] = rooms[i];
					}
				}
			}
			return new AllRoomsEvent(msg.getResultCode(), roomIds);
		}

		public byte getResult()
		{
			return this.result;
		}

		public string[] getRoomIds()
		{
			return this.roomIds;
		}
	}


}
