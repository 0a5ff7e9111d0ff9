/*
 * Each time the object is enabled, OnEnable loads the model for the local player's avatar type and
 * puts it and all its descendants on avatarLayer. It then dresses the model through
 * MyAvatarBuilder in the idle animation. OnDisable destroys every child, so the next enable starts
 * from a fresh model.
 */
using com.zalrenix.dalretro.data;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.util;
using UnityEngine;
using System;

namespace com.zalrenix.dalretro.util
{
    /// <summary>
    /// Shows the current player's avatar under this game object.
    /// </summary>
    public class ShowAvatar : MonoBehaviour
    {
        public int avatarLayer = 9;

        void OnEnable()
        {
            showUserAvatar();
        }

        void OnDisable()
        {
            foreach (Transform child in transform)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }

        void showUserAvatar()
        {
            AvatarData aData = AvatarData.Instance;
            PlayerInfo pInfo = UserInfo.Instance.playerInfo;
            string path = aData.avatarTypes[pInfo.avatarInfo.typeIndex].fbxPath;

            Transform aFab = Resources.Load<Transform>(path);
            Transform avatar = UnityEngine.Object.Instantiate(aFab);
            // Passing false keeps the prefab's local transform relative to this object rather than
            // its world pose.
            avatar.SetParent(this.gameObject.transform, false);
            avatar.gameObject.layer = avatarLayer;
            setAvatarLayer(avatar);

            MyAvatarBuilder.Build(avatar, pInfo, AvatarAnim.IDLE);
        }

        /// <summary>
        /// Recurses through all descendants depth first; the root is set by the caller before this
        /// runs.
        /// </summary>
        void setAvatarLayer(Transform player)
        {
            foreach (Transform child in player)
            {
                child.gameObject.layer = avatarLayer;
                setAvatarLayer(child);
            }
        }
    }
}
