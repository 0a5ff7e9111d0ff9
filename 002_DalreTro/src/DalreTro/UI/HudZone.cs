/*
 * Declares the HUD's scene references and the message types that flow in and out of it. HudZone
 * holds the inspector-set seats, action controls and toggles that HudManager reads, and every
 * UIInfo struct here reports HudZone.ID, which HudManager then tells apart by type. PlayerAction
 * describes one offered or chosen poker action with value equality, and the UIEvent structs are
 * what the HUD sends outward through UIRoot.
 */
using UnityEngine;
using System;

namespace DalreTro.UI
{
    public class HudZone : MonoBehaviour
    {
        /// <summary>
        /// Every HUD info struct returns this as its Id, matching HudManager's own Id.
        /// </summary>
        public const string ID = "HEADS_UP_DISPLAY";
        
        public ToggleProfile myProfileToggler;
        public SettingsManager settingManager;

        /// <summary>
        /// Seat of the local player; HudManager compares turn and winner seats with it to decide
        /// whether to show action controls and keep the profile toggler on.
        /// </summary>
        public int currentPlayerIndex;
        /// <summary>
        /// Indexed by the seat number carried in the info structs below.
        /// </summary>
        public PlayerProfile[] playerProfiles;
        /// <summary>
        /// Indexed by PlayerAction.getActionIndex, so slot 0 is FOLD through slot 5 ALL_IN; an
        /// unknown action name maps to 6.
        /// </summary>
        public PokerActionManager[] actionControls;
        /// <summary>
        /// CanvasGroup alpha set when a profile is shown; hideProfileAlpha is set when it is
        /// hidden.
        /// </summary>
        public float showProfileAlpha;
        public float hideProfileAlpha = 0f;

        public GameObject potAmount;
    }

    /// <summary>
    /// Carries no data: its type alone tells HudManager to show or hide the whole HUD.
    /// </summary>
    public struct HudInfo : UIInfo
    {
        public string Id
        {
            get
            {
                return HudZone.ID;
            }
        }
    }

    /// <summary>
    /// Pot total for the table; HudManager hides the pot display when it is zero or below.
    /// </summary>
    public struct TableInfo : UIInfo
    {
        public TableInfo(double potAmount)
        {
            this.potAmount = potAmount;
        }

        public double potAmount;


        public string Id
        {
            get
            {
                return HudZone.ID;
            }
        }
    }

    /// <summary>
    /// Asks HudManager to clear one seat's profile; the seat index is not range-checked there.
    /// </summary>
    public struct ClearProfileInfo : UIInfo
    {
        public ClearProfileInfo(int seatIndex)
        {
            this.seatIndex = seatIndex;
        }

        public int seatIndex;


        public string Id
        {
            get
            {
                return HudZone.ID;
            }
        }
    }


    /// <summary>
    /// False makes HudManager show the wait text; true hides it.
    /// </summary>
    public struct PlayerStateInfo : UIInfo
    {
        public PlayerStateInfo(bool isActive)
        {
            this.isActive = isActive;
        }

        public bool isActive;


        public string Id
        {
            get
            {
                return HudZone.ID;
            }
        }
    }

    /// <summary>
    /// Full state of one seat. The shorter constructors leave displayPicture null, the shortest
    /// also sets playerAction to PlayerAction.NULL, and isImageFetched defaults to false in all of
    /// them.
    /// </summary>
    public struct ProfileInfo : UIInfo
    {
        public Sprite displayPicture;
        public int playerIndex;
        public string playerName;
        public double playerMoney;
        public PlayerAction playerAction;
        public bool isImageFetched;

        public ProfileInfo(Sprite displayPicture, int playerIndex, string playerName, double playerMoney, PlayerAction playerAction, bool isImageFetched = false)
        {
            this.displayPicture = displayPicture;
            this.playerIndex = playerIndex;
            this.playerName = playerName;
            this.playerMoney = playerMoney;
            this.playerAction = playerAction;
            this.isImageFetched = isImageFetched;
        }

        public ProfileInfo(int playerIndex, string playerName, double playerMoney, PlayerAction playerAction, bool isImageFetched = false)
        {
            displayPicture = null;
            this.playerIndex = playerIndex;
            this.playerName = playerName;
            this.playerMoney = playerMoney;
            this.playerAction = playerAction;
            this.isImageFetched = isImageFetched;
        }

        public ProfileInfo(int playerIndex, string playerName, double playerMoney, bool isImageFetched = false)
        {
            displayPicture = null;
            this.playerIndex = playerIndex;
            this.playerName = playerName;
            this.playerMoney = playerMoney;
            this.playerAction = PlayerAction.NULL;
            this.isImageFetched = isImageFetched;
        }

        public string Id
        {
            get
            {
                return HudZone.ID;
            }
        }

    }

    /// <summary>
    /// Request to load a seat's picture from imgURL; HudManager calls FetchBotImage when fbID is
    /// "0" and FetchImage otherwise.
    /// </summary>
    public struct DisplayPicInfo : UIInfo
    {
        public string fbID;
        public int playerIndex;
        public string imgURL;
        public DisplayPicInfo(string fbID, int playerIndex, string imgURL)
        {
            this.fbID = fbID;
            this.playerIndex = playerIndex;
            this.imgURL = imgURL;
        }
        public string Id
        {
            get
            {
                return HudZone.ID;
            }
        }
    }

    /// <summary>
    /// One card for one seat: showUI wraps it in a one-element array, while hideUI with any
    /// CardInfo hides every seat's cards.
    /// </summary>
    public struct CardInfo : UIInfo
    {
        public int playerIndex;
        public int cardIndex;
        public Sprite sprite;

        public CardInfo(int playerIndex, int cardIndex, Sprite sprite)
        {
            this.playerIndex = playerIndex;
            this.cardIndex = cardIndex;
            this.sprite = sprite;
        }

        public string Id
        {
            get
            {
                return HudZone.ID;
            }
        }
    }

    /// <summary>
    /// Marks one seat as a winner; hideUI with any WinnerInfo clears the winner display at every
    /// seat.
    /// </summary>
    public struct WinnerInfo : UIInfo
    {
        public int playerIndex;

        public WinnerInfo(int playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public string Id
        {
            get
            {
                return HudZone.ID;
            }
        }
    }

    /// <summary>
    /// Turn update: seatIndex is whose turn it is, actionTime goes to that seat's turn display, and
    /// actions lists what the local player may do; null actions leave every control hidden.
    /// </summary>
    public struct PlayerActionInfo : UIInfo
    {
        public PlayerAction[] actions;
        public int seatIndex;
        public float actionTime;

        /// <summary>
        /// A default value with null actions and time 0; its seatIndex is 0, which is also a valid
        /// seat number.
        /// </summary>
        public static PlayerActionInfo NULL
        {
            get { return new PlayerActionInfo(); }
        }

        public PlayerActionInfo(PlayerAction[] actions, int seatIndex, float actionTime)
        {
            this.actions = actions;
            this.seatIndex = seatIndex;
            this.actionTime = actionTime;
        }

        public PlayerActionInfo(int playerIndex, float actionTime)
        {
            this.seatIndex = playerIndex;
            this.actionTime = actionTime;
            actions = null;
        }

        public string Id
        {
            get
            {
                return HudZone.ID;
            }
        }
    }

    public struct SoundToggleInfo : UIInfo
    {
        public bool isSoundEnable;
        public bool isMusicEnable;
        public SoundToggleInfo(bool isSoundEnable, bool isMusicEnable)
        {
            this.isSoundEnable = isSoundEnable;
            this.isMusicEnable = isMusicEnable;
        }
        public string Id
        {
            get
            {
                return HudZone.ID;
            }
        }
    }

    /// <summary>
    /// One poker action as a name string plus amounts; the int constants are the control slots
    /// returned by getActionIndex.
    /// </summary>
    public struct PlayerAction
    {
        public const int FOLD = 0;
        public const int CALL = 1;
        public const int RAISE = 2;
        public const int BET = 3;
        public const int CHECK = 4;
        public const int ALL_IN = 5;
        public const int NONE = 6;

        public string action;
        public float amount, toBetOrRaise, raiseOffset;

        public PlayerAction(string action, float amount)
        {
            this.action = action;
            this.amount = amount;
            toBetOrRaise = 0;
            raiseOffset = 0;
        }

        public PlayerAction(string action, float amount, float toBetOrRaise, float raiseOffset)
        {
            this.action = action;
            this.amount = amount;
            this.toBetOrRaise = toBetOrRaise;
            this.raiseOffset = raiseOffset;
        }

        /// <summary>
        /// The default value: a null action and zero amounts. HudManager passes it to mark a
        /// control as holding no action, and any two default values compare equal.
        /// </summary>
        public static PlayerAction NULL { get
            {
                return new PlayerAction();
            } }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (System.Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != typeof(PlayerAction))
            {
                return false;
            }

            PlayerAction pa = (PlayerAction)obj;

            // Field-by-field value equality: the strings compare ordinally and case-sensitively,
            // and the floats compare exactly. Example: ("CALL", 10) equals ("CALL", 10) but not
            // ("call", 10) or ("CALL", 10.01).
            return (action == pa.action) && (amount == pa.amount) && (toBetOrRaise == pa.toBetOrRaise) && (raiseOffset == pa.raiseOffset);
        }

        public override int GetHashCode()
        {
            // XOR of the four field hashes, with 0 used for a null action, so every field that
            // Equals compares also feeds the hash.
            return (action != null ? action.GetHashCode() : 0) ^ amount.GetHashCode() ^ toBetOrRaise.GetHashCode() ^ raiseOffset.GetHashCode();
        }

        /// <summary>
        /// ToUpper makes matching case-insensitive, so "all_in" gives 5 and unknown names give
        /// NONE, which is 6; the action must not be null. The int constants are in byte range, so
        /// returning them as byte needs no cast.
        /// </summary>
        public static byte getActionIndex(String action)
        {
            switch (action.ToUpper())
            {
                case "FOLD": return FOLD;
                case "CALL": return CALL;
                case "RAISE": return RAISE;
                case "BET": return BET;
                case "CHECK": return CHECK;
                case "ALL_IN": return ALL_IN;
                default: return NONE;
            }
        }

        /// <summary>
        /// Both operators go through Equals, which boxes the right-hand value on each comparison.
        /// </summary>
        public static bool operator ==(PlayerAction lhs, PlayerAction rhs)
        {
            return lhs.Equals(rhs);
        }

        public static bool operator !=(PlayerAction lhs, PlayerAction rhs)
        {
            return !lhs.Equals(rhs);
        }
    }

    /// <summary>
    /// Its Id is the string passed in; HudManager builds it with HOME_SCREEN_EVENT or
    /// JOIN_NEW_TABLE_EVENT.
    /// </summary>
    public struct HudEvent : UIEvent
    {
        public const string HOME_SCREEN_EVENT = "HOME_SCREEN_EVENT";
        public const string JOIN_NEW_TABLE_EVENT = "JOIN_NEW_TABLE_EVENT";

        private string mId;

        public HudEvent(string id)
        {
            mId = id;
        }

        public string Id
        {
            get
            {
                return mId;
            }
        }
    }

    /// <summary>
    /// The Id is fixed for each event type, and enable carries the requested on or off state;
    /// MusicActionEvent follows the same pattern.
    /// </summary>
    public struct SoundActionEvent : UIEvent
    {
        public const string SOUND_ACTION_EVENT = "SOUND_ACTION_EVENT";

        public bool enable;

        public SoundActionEvent(bool b)
        {
            enable = b;
        }

        public string Id
        {
            get
            {
                return SOUND_ACTION_EVENT;
            }
        }

        public override string ToString()
        {
            return string.Format("[SoundActionEvent: enable={0}]", enable);
        }

    }

    public struct MusicActionEvent : UIEvent
    {
        public const string MUSIC_ACTION_EVENT = "MUSIC_ACTION_EVENT";

        public bool enable;

        public MusicActionEvent(bool b)
        {
            enable = b;
        }

        public string Id
        {
            get { return MUSIC_ACTION_EVENT; }
        }

        public override string ToString()
        {
            return string.Format("[MusicActionEvent: enable={0}]", enable);
        }


    }

    /// <summary>
    /// ChatManager sends this with either a canned button's text or the input field's text.
    /// </summary>
    public struct ChatActionEvent : UIEvent
    {
        public const string CHAT_ACTION_EVENT = "CHAT_ACTION_EVENT";

        public string message;

        public ChatActionEvent(string message)
        {
            this.message = message;
        }

        public string Id
        {
            get { return CHAT_ACTION_EVENT; }
        }

        public override string ToString()
        {
            return string.Format("[ChatActionEvent: message={0}]", message);
        }
    }

    /// <summary>
    /// Wraps the PlayerAction the player chose under the fixed Id POKER_ACTION_EVENT.
    /// </summary>
    public struct PlayerActionEvent : UIEvent
    {
        public const string POKER_ACTION_EVENT = "POKER_ACTION_EVENT";

        public PlayerAction action;

        public PlayerActionEvent(PlayerAction action)
        {
            this.action = action;
        }

        public string Id
        {
            get { return POKER_ACTION_EVENT; }
        }

        public override string ToString()
        {
            return string.Format("[PokerActionEvent: action={0}]", action);
        }
    }

}
