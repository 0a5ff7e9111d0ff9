/*
 * Wraps the Facebook SDK for login, profile pictures and friend invites. FbManager is a scene
 * singleton that sets itself in Awake and hosts coroutines. FbUtil holds the static steps it
 * chains: build a Graph picture path, call FB.API, pull the image URL out of the JSON reply,
 * download it with WWW, then turn the texture into a sprite on the player's info. Login
 * initializes the SDK first when needed and then calls itself again.
 */
using UnityEngine;
using System.Collections;
using System;
using Facebook;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.util;
using System.Collections.Generic;
using com.zalrenix.dalretro.data;
using com.zalrenix.server.simplejson;
using DalreTro.UI;

namespace com.zalrenix.dalretro.fb
{
    public class FbManager : MonoBehaviour 
    {
        private static FbManager _Instance;

        /// <summary>
        /// Null until the component's Awake has run; a later instance replaces the earlier one.
        /// </summary>
        public static FbManager Instance
        {
            get{ return _Instance;}
        }

        void Awake()
        {
            _Instance = this;
        }

        /// <summary>
        /// Does nothing unless logged in. Fetches the logged-in user's picture (FB.UserId, not an
        /// id from pInfo) at the given size. When the download finishes, pInfo.image is set to a
        /// sprite covering the whole texture with a centered pivot; on an API error it is logged,
        /// and on a failed download the image is left unchanged.
        /// </summary>
        public void loadImage(PlayerInfo pInfo,int width=215,int height=222)
        {
            if(FB.IsLoggedIn)
            {
                string pictureUrl = FbUtil.GetPictureURL(FB.UserId,width,height);
                FB.API(pictureUrl, HttpMethod.GET, result =>
                       {
                         if (result.Error != null) 
                         {
                             Debug.LogError(result.Error);
                             return;
                         }
                         
                         string url = FbUtil.DeserializePictureURLString(result.Text);
                         // The download runs as a coroutine of this component, so destroying it or
                         // deactivating its object stops the load.
                         StartCoroutine(FbUtil.LoadPictureUrl(url, texture =>
                                                {
                                                    if (texture != null)
                                                    {
                                                        Rect rect = new Rect(0, 0, texture.width, texture.height);
                                                        pInfo.image = Sprite.Create((Texture2D)texture, rect, new Vector2(0.5f, 0.5f));
                                                    }
                                                }));
                           }
                        );
            }
        }

        /// <summary>
        /// Returns a Graph path for the logged-in user's picture; pInfo is not read.
        /// </summary>
        public string GetImageURL(PlayerInfo pInfo,int width=215,int height=222)
        {   
            return FbUtil.GetPictureURL(FB.UserId,width,height);
        }

        public string GetImageURL(string FBID,int width=215,int height=222)
        {   
            return FbUtil.GetPictureURL(FBID,width,height);
        }

        /// <summary>
        /// Sends an app request with a fixed message and logs the raw reply text; nothing happens
        /// when logged out.
        /// </summary>
        public void SendFriendInvite()
        {
            if (FB.IsLoggedIn)
            {
                FB.AppRequest(
                    message: "Come play this great game!",
                    callback: result =>
                    {
                        CDebug.Sysouts.Log(result.Text);
                    }
                );
            }
        }
    }

    public static class FbUtil
    {

        // * Login
        // Login with permissions
        public static void signIn(FacebookDelegate fbDelegate)
        {
            // Three cases. If not initialized, it calls FB.Init and enters signIn again when that
            // finishes, so the login request follows. If initialized but logged out, it calls
            // FB.Login with FbData's permissions. If already logged in, it invokes fbDelegate at
            // once with an empty FBResult and then logs an alert.
            if(!FB.IsInitialized)
            {
                FB.Init(() =>
                        {
                          CDebug.FB.Log(" FB Intialized ");
                          //recall login method
                          signIn(fbDelegate);
                        }); 
            }
            else if(!FB.IsLoggedIn)
            {
                FB.Login(FbData.Instance.logInPermissions,fbDelegate);
            }
            else
            {
                fbDelegate.Invoke(new FBResult(string.Empty,null));
                CDebug.FB.Alert(" Already Loged In Facebook ?");
            }
        }

        // * Image
        public const string MY_INFO = "/v2.0/me?fields=id,first_name,location";

        // Util
        public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
        {
            // Builds a relative Graph path whose query always ends in &redirect=false, so the ?g
            // prefix is always added. For id "123", width 215, height 222 and no type the result
            // is "/123/picture?g&width=215&height=222&redirect=false". With redirect turned off,
            // the reply is JSON holding the image URL rather than the image itself.
            string url = string.Format("/{0}/picture", facebookID);
            string query = width != null ? "&width=" + width.ToString() : string.Empty;
            query += height != null ? "&height=" + height.ToString() : string.Empty;
            query += type != null ? "&type=" + type : string.Empty;
            query += "&redirect=false";
            
            if (query != string.Empty)
            {
                url += ("?g" + query);
            }
            return url;
        }

        /// <summary>
        /// Logs and returns null when parsing throws; otherwise reads url from the data object.
        /// Only the parse and the data lookup are inside the try.
        /// </summary>
        public static string DeserializePictureURLString(string response) {

            JSONNode dict;
            try {
                JSONNode result = JSON.Parse(response);
                dict = result["data"];
            } catch (Exception ex) {
                Debug.LogException(ex);
                return null;
            }

            string url = dict["url"];
            return url;
        }
        
        /// <summary>
        /// Coroutine that must be run with StartCoroutine. It reports null on a download error and
        /// the downloaded texture otherwise, and disposes the WWW either way.
        /// </summary>
        public static System.Collections.IEnumerator LoadPictureUrl(string url,UnityEngine.Events.UnityAction<Texture> onCompleted) 
        {

            using (WWW www = new WWW(url))
            {
                yield return www;

                if(www.error != null)
                {
                   onCompleted(null);
                   yield break;
                }

                onCompleted(www.texture);
            }
        }

        //Signout
        public static void SignOut()
        {
            // Calls FB.Logout only when a session exists.
            if(FB.IsLoggedIn)
            {
                FB.Logout();
            }
        }

        /// <summary>
        /// Invokes fbDelegate with an empty FBResult once the SDK is ready: after FB.Init
        /// completes, or at once if it was already initialized.
        /// </summary>
        public static void Init(FacebookDelegate fbDelegate)
        {
            if(!FB.IsInitialized)
            {
                FB.Init(()=>
                        {
                          fbDelegate.Invoke(new FBResult(string.Empty,null));
                        }); 
            }
            else
            {
                fbDelegate.Invoke(new FBResult(string.Empty,null));
            }
        }
    }
}
