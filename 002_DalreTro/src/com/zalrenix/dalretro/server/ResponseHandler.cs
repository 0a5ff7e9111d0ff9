/*
 * Shared JSON parsing for server responses. TryParse returns false for null or empty text, for
 * text whose parse throws (logged with the text), and for a null parse result; otherwise node
 * holds the root. IsServerResponse logs the message and then parses it.
 */
using System;
using com.zalrenix.dalretro.util;
using com.zalrenix.server.simplejson;

namespace com.zalrenix.dalretro.server
{
    public class ResponseHandler
    {
        public static bool TryParse(string text, out JSONNode node)
        {
            node = null;
            if (string.IsNullOrEmpty(text))
                return false;
            try
            {
                node = JSON.Parse(text);
            }
            catch (Exception exception)
            {
                CDebug.Exception(exception, " Invalid Json " + text);
            }
            return node != null;
        }

        protected static bool IsServerResponse(string respMsg, out JSONNode node)
        {
            CDebug.GServer.Msg(" Response : ", respMsg);
            return TryParse(respMsg, out node);
        }
    }
}
