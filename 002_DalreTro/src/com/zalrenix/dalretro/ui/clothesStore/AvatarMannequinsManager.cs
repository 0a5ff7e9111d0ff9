/*
 * Forwards clothes-store calls to the mannequin picked by the player's avatar typeIndex, which is
 * read again on every call and must lie within the mannequins array. On an avatar switch,
 * DisablePreviousAvatar must run while the old typeIndex is still set, and OnAvatarSwitch after it
 * changes. Enabling the component shows the current mannequin.
 */
using UnityEngine;
using com.zalrenix.dalretro.casino;

namespace com.zalrenix.dalretro.ui.clothesStore
{
    public class AvatarMannequinsManager : MonoBehaviour
    {
        public AvatarMannequin[] mannequins;

        private AvatarMannequin active
        {
            get { return mannequins[UserInfo.Instance.playerInfo.avatarInfo.typeIndex]; }
        }

        void OnEnable()
        {
            OnAvatarSwitch();
        }

        public void UseDress(string avatarCode)
        {
            active.UseDress(avatarCode);
        }

        public void OnClothesChanged(int change, string avatarCode)
        {
            active.OnClothesChanged(change, avatarCode);
        }

        public void OnPurchaseDone()
        {
            active.OnPurchaseDone();
        }

        public void DisablePreviousAvatar()
        {
            active.gameObject.SetActive(false);
        }

        public void OnAvatarSwitch()
        {
            active.gameObject.SetActive(true);
        }
    }
}
