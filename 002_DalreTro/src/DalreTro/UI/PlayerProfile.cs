/*
 * One seat's player panel at the table, showing name, money, last action, turn marker, winner
 * mark, revealed cards and display picture. updateProfile and clearProfile set or reset the
 * visible fields, and showCards reveals card images at their given indexes. FetchImage loads a
 * picture through FbUtil in a coroutine on this component, then shows it and stores it in the
 * static profileImgs map. That map is keyed by player index and shared by every panel.
 */
namespace DalreTro.UI
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using com.zalrenix.dalretro.fb;

    public class PlayerProfile : MonoBehaviour
    {
        /// <summary>
        /// Static storage means every panel shares this map, and a later fetch for the same index
        /// replaces the earlier sprite.
        /// </summary>
        public static IDictionary<int, Sprite> profileImgs = new Dictionary<int, Sprite>();

        public int PLAYER_INDEX;
        public Image dp;
        public Text nameText;
        public Text moneyText;
        public Text actionText;
        public GameObject turnIndicator;
        public GameObject winner;
        public Image[] cards;

        public void updateProfile(ProfileInfo profileInfo)
        {
            // A null picture leaves the current sprite in place instead of clearing it.
            if (profileInfo.displayPicture != null)
                dp.overrideSprite = profileInfo.displayPicture;
            nameText.text = profileInfo.playerName;
            // Money is shown with default number formatting after a dollar sign, so 1500 shows as
            // "$1500".
            moneyText.text = "$" + profileInfo.playerMoney;
            actionText.text = profileInfo.playerAction.action;
        }

        public void updatePlayerTurn(float actionTime)
        {
            // The marker shows only while actionTime is positive, and zero or a negative value
            // hides it.
            turnIndicator.SetActive(actionTime > 0);
        }

        public void showCards(CardInfo[] cardInfos)
        {
            foreach (CardInfo card in cardInfos)
            {
                // Each cardIndex must lie within the cards array. Slots not listed keep their
                // previous state, so call hideCards first to reset them.
                cards[card.cardIndex].overrideSprite = card.sprite;
                cards[card.cardIndex].gameObject.SetActive(true);
            }
        }

        public void hideCards()
        {
            foreach (Image card in cards)
                card.gameObject.SetActive(false);
        }

        public void showWinners(bool show)
        {
            winner.SetActive(show);
        }

        /// <summary>
        /// Resets every visible field, including the winner mark and all card slots, but leaves the
        /// static profileImgs entry untouched.
        /// </summary>
        public void clearProfile()
        {
            dp.overrideSprite = null;
            nameText.text = string.Empty;
            moneyText.text = string.Empty;
            actionText.text = string.Empty;
            turnIndicator.SetActive(false);
            showWinners(false);
            hideCards();
        }

        public void FetchImage(string imgURL, int playerIndex)
        {
            // A null or empty URL starts no download.
            if (string.IsNullOrEmpty(imgURL))
                return;
            StartCoroutine(FbUtil.LoadPictureUrl(imgURL, delegate(Texture texture)
            {
                // A null texture leaves both the panel and the cache unchanged.
                if (texture != null)
                {
                    // The cast requires a Texture2D, and the sprite covers the whole texture with
                    // its pivot at the center.
                    Sprite sprite = Sprite.Create((Texture2D)texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    profileImgs[playerIndex] = sprite;
                    dp.overrideSprite = sprite;
                }
            }));
        }

        public void FetchBotImage(string imgURL, int playerIndex)
        {
            // Behaves exactly like FetchImage.
            FetchImage(imgURL, playerIndex);
        }
    }

    /// <summary>
    /// Event carrying the seat index of a tapped player profile, identified by HUD_PLAYER_PROFILE.
    /// </summary>
    public struct PlayerProfileEvent : UIEvent
    {
        public const string HUD_PLAYER_PROFILE = "HUD_PLAYER_PROFILE";

        public int pIndex;

        public PlayerProfileEvent(int pIndex)
        {
            this.pIndex = pIndex;
        }

        public string Id
        {
            get { return HUD_PLAYER_PROFILE; }
        }
    }
}
