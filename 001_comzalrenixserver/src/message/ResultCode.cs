/*
 * Result-code constants, of which only SUCCESS, with value 0, is defined.
 */
namespace com.zalrenix.server.message
{
    public static class ResultCode
    {
        public const byte SUCCESS = 0;
    }
}
