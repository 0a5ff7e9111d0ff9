/*
 * Dresses a loaded avatar model from a player's avatar data. Build looks up the avatar type and
 * form by type index and decodes the stored outfit string into part codes. It then hides the
 * type's extra renderer if one is named, resets the local pose, applies the outfit and assigns an
 * animator. SetAvatarSkin reads the part codes as a variable-length stream, slot by slot, and may
 * move the cap and glass objects under the head bone; GetChild finds them in either place.
 * AvatarInfo is the outfit string and type index pair that drives all of this, compared by value.
 */
using System.Collections.Generic;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.data;
using UnityEngine;

namespace com.zalrenix.dalretro.util
{
    public static class MyAvatarBuilder
    {
        public static void Build(Transform player, PlayerInfo pInfo, AvatarAnim pAnim)
        {
            // Forwards the player's stored avatar info, so pInfo must not be null.
            Build(player, pInfo.avatarInfo, pAnim);
        }

        public static void Build(Transform player, AvatarInfo aInfo, AvatarAnim pAnim)
        {
            AvatarType aType = AvatarData.Instance.avatarTypes[aInfo.typeIndex];
            AvatarForm aForm = aType.avatarForm;
            // getMyAvatarInfo yields a list of part-code arrays indexed by avatar type; only the
            // entry for this avatar's type is used below.
            List<int[]> avatarSkinType = AvatarData.Instance.getMyAvatarInfo(aInfo.info);

            int[] avatarParts = avatarSkinType[aInfo.typeIndex];
            // A non-empty extraOffRenderer names a child to hide for this type; the name has to
            // match a child of the model, since Find returns null otherwise.
            if (!string.IsNullOrEmpty(aType.extraOffRenderer))
            {
                var r = player.Find(aType.extraOffRenderer);
                r.gameObject.SetActive(false);
            }
            
            // Order matters: the pose is reset here, so SetOnChairOffset has to run after Build or
            // its offset is overwritten.
            SetTransform(player);
            SetAvatarSkin(player, aForm, avatarParts);
            SetAnimator(player, aForm, (int)pAnim);
        }

        public static void SetTransform(Transform mTransform)
        {
            mTransform.localPosition = Vector3.zero;
            mTransform.localRotation = Quaternion.identity;
        }

        public static void SetAnimator(Transform player, AvatarForm aForm, int animatorIndex)
        {
            // animatorIndex is the integer value of the AvatarAnim passed to Build and indexes
            // animatorsPath directly. Root motion is switched off so clips cannot move the
            // transform away from the position set in code.
            RuntimeAnimatorController r = Resources.Load<RuntimeAnimatorController>(aForm.animatorsPath[animatorIndex]);
            Animator a = player.GetComponent<Animator>();
            a.applyRootMotion = false;
            a.runtimeAnimatorController = r;
        }

        public static void SetAvatarSkin(Transform playerObj, AvatarForm aForm, string avatarInfo)
        {
            // Each character becomes its digit value, e.g. "10213" gives {1,0,2,1,3}; a non-digit
            // character yields -1 from GetNumericValue.
            int[] avatarParts = System.Array.ConvertAll<char, int>(avatarInfo.ToCharArray(), c =>
                (int)char.GetNumericValue(c)
            );

            SetAvatarSkin(playerObj, aForm, avatarParts);
        }

        public static void SetAvatarSkin(Transform playerObj, AvatarForm aForm, int[] avatarParts)
        {
            // avatarParts[0] is a flag; when it is 0 the cap and glass objects are reparented to
            // the head bone, keeping their world pose, so they move with the head from then on.
            if (avatarParts[0] == 0)
            {
                Transform h = GetChild(playerObj, "actor_grp/skin_hip/skin_back1/skin_back2/skin_back3/skin_Back4/skin_neck/skin_basehead");
                Transform tCap = playerObj.Find("cap");
                Transform tGlass = playerObj.Find("glass");

                if (tCap)
                {
                    tCap.SetParent(h, true);
                }

                if (tGlass)
                {
                    tGlass.SetParent(h, true);
                }
            }

            AvatarSkin[] avatarSkins = aForm.avatarSkins;
            // p is a read cursor into avatarParts starting just after the flag. A slot that is off
            // uses one code; a slot that is on uses three (on code, renderer index, material
            // index), or two if the renderer index is outside renderersPath. With two slots, {1,
            // 0, 1, 0, 2} hides slot 0 and gives renderer 0 of slot 1 material 2. The slot count
            // comes from aForm, so the array must be long enough for it.
            for (int i = 0, p = 1; i < avatarSkins.Length; i++)
            {
                AvatarSkin avatarSkin = avatarSkins[i];

                // A zero code hides every renderer listed for this slot; children that are not
                // found are skipped.
                if (avatarParts[p++] == 0)
                {
                    foreach (string pathString in avatarSkin.renderersPath)
                    {
                        Transform t = null;


                        // Dependent parts Cap, Glass 
                        if (avatarParts[0] == 0 && (string.Equals(pathString, "cap") || string.Equals(pathString, "glass")))
                        {
                            // With the flag at 0 the cap and glass were moved under the head bone
                            // at the top of this method, so they have to be looked up there rather
                            // than under the root.
                            Transform h = GetChild(playerObj, "actor_grp/skin_hip/skin_back1/skin_back2/skin_back3/skin_Back4/skin_neck/skin_basehead");
                            t = h.Find(pathString);
                        }
                        else
                        {
                            t = playerObj.Find(pathString);
                        }


                        if (t)
                        {
                            t.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    // The next code picks which renderer of the slot is shown; every other
                    // renderer in the slot is hidden.
                    int matTypeIndex = avatarParts[p++];
                    for (int j = 0; j < avatarSkin.renderersPath.Length; j++)
                    {
                        Transform t = GetChild(playerObj, avatarSkin.renderersPath[j]);

                        if (j == matTypeIndex)
                        {
                            Renderer r = t.GetComponent<Renderer>();
                            // The material code is read only for the chosen renderer, which is why
                            // the cursor advances a third time here.
                            int matIndex = avatarParts[p++];

                            // If the material path does not load, the chosen renderer keeps
                            // whatever material and active state it already had.
                            Material m = Resources.Load<Material>(avatarSkin.materialPaths[matIndex]);

                            if (m)
                            {
                                // Dependent parts Core and (Cap or Glass)
                                if (avatarParts[0] == 0 && i == 1)
                                {
                                    // Here the renderer keeps its current first material and gains
                                    // the loaded one as a second, instead of having it replaced;
                                    // its active state is left as it is.
                                    r.materials = new Material[] { r.material, m };
                                }
                                else
                                {
                                    // The chosen renderer may have been hidden, so it is switched
                                    // back on before its material is set.
                                    if (!t.gameObject.activeSelf)
                                    {
                                        t.gameObject.SetActive(true);
                                    }
                                    r.material = m;
                                }
                            }
                        }
                        else if (t)
                        {
                            t.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        public static Transform GetChild(Transform playerObj, string name)
        {
            // cap and glass can sit either directly under the root or, after SetAvatarSkin
            // reparented them, under the head bone, so both places are tried; every other name is
            // a plain Find path relative to playerObj.
            switch (name)
            {
                case "cap":
                case "glass":

                    Transform temp = playerObj.Find(name);
                    if (temp == null)
                    {
                        Transform head = playerObj.Find("actor_grp/skin_hip/skin_back1/skin_back2/skin_back3/skin_Back4/skin_neck/skin_basehead");
                        temp = head.Find(name);
                    }
                    return temp;
                default:
                    return playerObj.Find(name);
            }
        }

        public static void SetOnChairOffset(Transform player, AvatarInfo avatarInfo)
        {
            AvatarType aType = AvatarData.Instance.avatarTypes[avatarInfo.typeIndex];
            // This overwrites the zero position that Build sets, so it only sticks when called
            // after Build.
            player.localPosition = aType.onChairOffset;
        }

        public static AvatarBodyParts GetBodyParts(Transform player, PlayerInfo pInfo)
        {
            return GetBodyParts(player, pInfo.avatarInfo.typeIndex);
        }

        public static AvatarBodyParts GetBodyParts(Transform player, int avatarTypeIndex)
        {
            AvatarType aType = AvatarData.Instance.avatarTypes[avatarTypeIndex];
            AvatarForm aForm = aType.avatarForm;
            // The wrists are located through GetFromChilds using the bone names stored on the
            // avatar form.
            Transform player_rWrist = player.GetFromChilds(aForm.rightWrist);
            Transform player_lWrist = player.GetFromChilds(aForm.leftWrist);

            return new AvatarBodyParts(player_rWrist, player_lWrist);
        }
    }

    public struct AvatarBodyParts
    {
        public Transform rightWrist;
        public Transform leftWrist;

        public AvatarBodyParts(Transform rightWrist, Transform leftWrist)
        {
            this.leftWrist = leftWrist;
            this.rightWrist = rightWrist;
        }

        /// <summary>
        /// playingWrist is always the right wrist.
        /// </summary>
        public Transform playingWrist { get { return rightWrist; } }
    }

    /// <summary>
    /// Identifies an avatar by its outfit string and type index; Equals, the hash and both
    /// operators compare just these two fields.
    /// </summary>
    public struct AvatarInfo
    {
        public string info;
        public int typeIndex;

        public AvatarInfo(string info, int typeIndex)
        {
            this.info = info;
            this.typeIndex = typeIndex;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;


            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != typeof(AvatarInfo))
                return false;

            AvatarInfo other = (AvatarInfo)obj;

            return info == other.info && typeIndex == other.typeIndex;
        }

        public override int GetHashCode()
        {
            // A null info hashes as 0, so an info of null with type index 3 hashes to 3; equal
            // values always produce equal hashes.
            return (info != null ? info.GetHashCode() : 0) ^ typeIndex.GetHashCode();
        }

        public static bool operator ==(AvatarInfo lhs, AvatarInfo rhs)
        {
            return lhs.info == rhs.info && lhs.typeIndex == rhs.typeIndex;
        }

        public static bool operator !=(AvatarInfo lhs, AvatarInfo rhs)
        {
            return lhs.info != rhs.info || lhs.typeIndex != rhs.typeIndex;
        }
    }
}
