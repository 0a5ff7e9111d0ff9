/*
 * Immutable description of a dispatcher request. The name is matched against the response that
 * completes it, data is the payload text, and type picks the route. The shorter constructors
 * default data to null or type to immediate.
 */
using com.zalrenix.dalretro.util;

namespace com.zalrenix.dalretro.server
{
    public class DispatcherRequest
    {
        public readonly string name;
        public readonly string data;
        public readonly byte type;

        public DispatcherRequest(string name, byte type) : this(name, null, type)
        {
        }

        public DispatcherRequest(string name, string data) : this(name, data, C.RESPONSE_TYPE_IMMEDIATE)
        {
        }

        public DispatcherRequest(string name, string data, byte type)
        {
            this.name = name;
            this.data = data;
            this.type = type;
        }
    }
}
