/*
 * Kinds of HUD dialog: chat, exit and help, with values 0 to 2.
 */
namespace DalreTro.UI
{
    public enum HudDialogType
    {
        CHAT_DIALOG,
        EXIT_DIALOG,
        HELP_DIALOG
    }
}
