/*
 * Drives one poker action button. During the player's turn, showPossibleActions(true, action)
 * labels the button with the action and any amount. When it is hidden while an action is held, the
 * button stays visible as a checkbox that pre-selects the old action. OnClickAction sends the
 * current PlayerAction to the UIRoot, or, when playerAction is PlayerAction.NULL, flips the
 * checkbox and sends a PlayerPreDecisionEvent.
 */
namespace DalreTro.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class PokerActionManager : MonoBehaviour
    {
        public Text actionText;
        public PlayerAction playerAction;

        private UIRoot uiRoot;
        private PlayerAction preAction;

        void Awake()
        {
            uiRoot = GetComponentInParent<UIRoot>();
        }

        public void showPossibleActions(bool show, PlayerAction action)
        {
            // Example: hiding the button while holding an action named call stores it in preAction
            // and sets the label to "[ ] CALL". The early return skips SetActive(false), so the
            // button stays on screen.
            if (!show && playerAction != PlayerAction.NULL)
            {
                // Once the turn is over the button stays as a toggle to pre-select its action.
                preAction = playerAction;
                playerAction = action;
                actionText.text = "[ ] " + preAction.action.ToUpper();
                return;
            }
            // This path is reached when showing, or when hiding with no held action, and the
            // latter deactivates the object.
            playerAction = action;
            if (show)
                actionText.text = action.action.ToUpper() + (action.amount > 0 ? " $" + action.amount : string.Empty);
            gameObject.SetActive(show);
        }

        public void OnClickAction()
        {
            // A NULL playerAction marks checkbox mode.
            if (playerAction == PlayerAction.NULL)
                OnPreSelect(!actionText.text.StartsWith("[x] "));
            else
                uiRoot.invokeEventListener(new PlayerActionEvent(playerAction));
        }

        public void OnPreSelect(bool active)
        {
            actionText.text = (active ? "[x] " : "[ ] ") + preAction.action.ToUpper();
            // The event always carries preAction, the action held before the turn ended.
            uiRoot.invokeEventListener(new PlayerPreDecisionEvent(active, preAction));
        }
    }

    public struct PlayerPreDecisionEvent : UIEvent
    {
        public const string POKER_PRE_DECISION_EVENT = "POKER_PRE_DECISION_EVENT";

        public bool active;
        public PlayerAction action;

        public PlayerPreDecisionEvent(bool active, PlayerAction action)
        {
            this.active = active;
            this.action = action;
        }

        public string Id
        {
            get { return POKER_PRE_DECISION_EVENT; }
        }
    }
}
