namespace DalreTro.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class PokerActionManager : MonoBehaviour
    {
        public Text actionText;
        public PlayerAction playerAction;

        private UIRoot uiRoot;

        void Awake()
        {
            uiRoot = GetComponentInParent<UIRoot>();
        }

        public void showPossibleActions(bool show, PlayerAction action)
        {
            playerAction = action;
            if (show)
                actionText.text = action.action.ToUpper() + (action.amount > 0 ? " $" + action.amount : string.Empty);
            gameObject.SetActive(show);
        }

        public void OnClickAction()
        {
            uiRoot.invokeEventListener(new PlayerActionEvent(playerAction));
        }

        public void OnPreSelect(bool active)
        {
            uiRoot.invokeEventListener(new PlayerPreDecisionEvent(active, playerAction));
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
