/*
 * Callback contract a client channel uses to report whether a connection succeeded, each incoming
 * game message, a sent sign-out and debug text.
 */
using com.zalrenix.server.message;

namespace com.zalrenix.server.client
{
    public interface IClientChannelAdaptor
    {
        void OnConnect(bool success);
        void onNewGameMessage(GameMessage msg);
        void onSignOutSent();
        void DebugLog(string msg);
    }
}
