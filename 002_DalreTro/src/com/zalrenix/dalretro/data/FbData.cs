/*
 * Facebook settings asset holding the login permission list and an image refresh interval. It is
 * reached through the same lazily loaded shared instance as the other data assets.
 */
using UnityEngine;
using System;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.util;

namespace com.zalrenix.dalretro.data
{
	public class FbData : ScriptableObject,ICasino,IData
	{
		/// <summary>
		/// Comma-separated permission names; FbUtil.signIn passes this string unchanged to
		/// FB.Login.
		/// </summary>
		[TextArea(5,50),Header("Facebook Header")]
		public string logInPermissions = "public_profile,email,user_friends";
		//Image
		[Range(5,120)]
		public int refreshImgTime = 15;


		private static FbData _Instance;

		public static FbData Instance
		{
            get 
            {
                if(_Instance == null)
                {
                    string name = typeof(FbData).Name;
                    _Instance = Resources.Load(name) as FbData;
                    if(_Instance == null)
                    {
                        _Instance = CreateInstance<FbData>();
                        C.CreateAsset(_Instance,name);
                    }
                }
                return _Instance;
            }
		}

        public void reset()
        {
            CDebug.Warn(" Reset in not implemented in "+typeof(FbData).Name);
        }
	}
}
