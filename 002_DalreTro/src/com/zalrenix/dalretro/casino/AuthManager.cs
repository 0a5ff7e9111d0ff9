/*
 * Drives sign-in as guest or through Facebook. handleAuth stores a completion callback,
 * initialises the Facebook SDK and then calls HandleLogIn. HandleLogIn reuses a stored auth type
 * or shows the SignUp screen, whose button events arrive in eventListener. Each successful path
 * fills UserInfo with auth id, auth type, country and player name. It then fires the stored
 * callbacks once, clears them and hides SignUp. Failures return to SignUp with the callbacks kept,
 * so handleAuth must run before any login path can report completion.
 */
using System;
using com.zalrenix.dalretro.fb;
using com.zalrenix.dalretro.server;
using com.zalrenix.dalretro.util;
using com.zalrenix.server.simplejson;
using DalreTro.UI;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;
using UnityEngine.Events;
using com.zalrenix.dalretro.audio;
namespace com.zalrenix.dalretro.casino
{
    public class AuthManager : MonoBehaviour, ICasino, ILogIn
    {
        /// <summary>
        /// Holds the callbacks added by handleAuth; each successful login invokes and then empties
        /// it.
        /// </summary>
        private UnityEvent authEvent = new UnityEvent();
        // Use this for initialization
        void Start()
        {
            UIManager.Instance.eventListener.AddListener(eventListener);
        }

        public void handleAuth(UnityAction onAuthCompleted)
        {
            //Add Auth Callback as listener
            authEvent.AddListener(onAuthCompleted);

            //Trigger FB init
            FbUtil.Init(delegate (FBResult fbResult)
            {
                HandleLogIn();
            }); 
        }

        public void HandleLogIn()
        {
            UserInfo userInfo = UserInfo.Instance;

            //For faster login time
            if (String.IsNullOrEmpty(userInfo.registeredAuthType))
            {
                UIManager.Instance.showUI(ScreenInfo.SignUp);
            }
            else
            {
                //For both facebook and guest
                if (userInfo.registeredAuthType == AuthType.FB)
                {
                    onFbLogIn();
                }
                else //Guest
                {
                    onGuestLogIn();

                }
            } 
        }

        public void eventListener(UIEvent mEvent)
        {
            PlayerInfo mPlayerInfo = UserInfo.Instance.playerInfo;
            String eventId = mEvent.Id;
            // Only the three selection ids start a login; "GUEST_NAME" and unknown ids do nothing.
            switch (eventId)
            {
                case "FB_SELECTION_EVENT":
                    onFbLogIn();
                    break;
                case "MALE_SELECTION_EVENT":
                    // The avatar type is chosen before the guest login so the hall later activates
                    // the matching avatar.
                    mPlayerInfo.avatarInfo.typeIndex = 0;
                     onGuestLogIn();
                    break;
                case "FEMALE_SELECTION_EVENT":
                    mPlayerInfo.avatarInfo.typeIndex = 1;
                    onGuestLogIn();

                    break;
                case "GUEST_NAME":
                    break;
            }
        }

        //FB LOGIN
        void onFbLogIn()
        {           
            FbUtil.signIn(delegate (FBResult fbResult)
            {

                // Listeners are left in authEvent, so choosing again on the SignUp screen can
                // still complete the original request.
                if (!FB.IsLoggedIn)
                {
                    CDebug.Error(" Login in Fb Failed ");
                    UIManager.Instance.showUI(ScreenInfo.SignUp);

                }
                else
                {
                    //Store the profile details
                    FB.API("/v2.0/me?fields=id,first_name,location", HttpMethod.GET, delegate (FBResult result)
                    {
                        if (result.Error != null)
                        {
                            CDebug.Error(result.Error);
                            UIManager.Instance.showUI(ScreenInfo.SignUp);
                            return;
                        }

                        CDebug.FB.Log(" My Info Callback " + result.Text);
                        JSONNode mJsonNode;

                        // An error or unparsable reply shows SignUp again and returns before
                        // authEvent fires.
                        if (!ResponseHandler.TryParse(result.Text, out mJsonNode))
                        {
                            UIManager.Instance.showUI(ScreenInfo.SignUp);
                            return;
                        }

                        UserInfo userInfo = UserInfo.Instance;
                        userInfo.authId = FB.UserId;
                        userInfo.selectedAuthType = AuthType.FB;

                        // The numbers are passed unchanged to loadImage.
                        FbManager.Instance.loadImage(userInfo.playerInfo,215,222);
                        userInfo.playerInfo.country = userInfo.deviceCountry;
                        userInfo.playerInfo.playerName = (String)mJsonNode["first_name"];

                        // Invoking before removing matters; in the reverse order no callback would
                        // run.
                        authEvent.Invoke();
                        authEvent.RemoveAllListeners();

                        UIManager.Instance.hideUI(ScreenInfo.SignUp);

                        CDebug.Sysouts.Log("ID : " + userInfo.authId);

                    });

                }


            });

        }

        //GUEST LOGIN
        void onGuestLogIn()
        {
            UserInfo userInfo = UserInfo.Instance;
            userInfo.authId = userInfo.deviceUniqueId;
            userInfo.selectedAuthType = AuthType.GUEST;
            userInfo.playerInfo.country = userInfo.deviceCountry;
            // Takes the last four characters of the device id, so "...9f3a" gives "Guest_9f3a". An
            // id shorter than four characters makes Substring throw ArgumentOutOfRangeException.
            string guestName = AuthType.GUEST_DEFAULT_PREFIX+"_"+userInfo.authId.Substring(userInfo.authId.Length-4);
            userInfo.playerInfo.playerName = guestName;


            authEvent.Invoke();
            authEvent.RemoveAllListeners();

            UIManager.Instance.hideUI(ScreenInfo.SignUp);
        }       

    }

    /// <summary>
    /// String values compared against registeredAuthType and stored in selectedAuthType.
    /// </summary>
    public class AuthType
    {
        public const string FB = "fb";
        public const string GUEST = "guest";
        public const string GUEST_DEFAULT_PREFIX = "Guest";
    }
}
