/*
 * Static helper class C shared across the game: object toggling, UTF-8 conversion, money and color
 * formatting, a movement coroutine, file cleanup, child stacking, achievement filtering and image
 * URL lookup. Most of its properties are thin wrappers over PlayerPrefs, each with a fixed key and
 * a default returned when the key is absent. Setters for settings and purchase data call Save
 * right away, so the value is written to disk immediately. WorldInfo is a serializable position,
 * rotation and scale record applied by Transform.SetWorldInfo.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.data;
using com.zalrenix.dalretro.util;
using com.zalrenix.server.simplejson;
using com.zalrenix.dalretro.fb;
namespace com.zalrenix.dalretro.util
{
	/// <summary>
	/// Constants class for unity limit very short length 
	/// 
	/// can access non mono class in this class.
	/// 
	/// </summary>
	/// 
	/// 
	public static class C
	{
		public const int DEFAULT = -1;
		public const byte RESPONSE_TYPE_IMMEDIATE = 1;
		public const string DEALER_DISTRIBUTE_HOLE_CARDS = "distribute_hole_cards";
		public const string DEALER_DISTRIBUTE_C_CARDS = "distribute_community_cards";
		public const string THROW_COINS = "throw_coins";
		public static void ToggleObjects(GameObject activeObj, GameObject deActiveObj)
		{
			// Each argument is handled on its own: a null one logs a warning and the other is
			// still toggled.
			if (activeObj != null) {

				activeObj.SetActive(true);
			} 
			else {
				CDebug.Warn (" DeActiveobj is null while toggle Object State. ");
			}

			if (deActiveObj != null) {

				deActiveObj.SetActive(false);
			}
			else {
				CDebug.Warn (" Activeobj is null while toggle Object State. ");
			}
		}

		public static void ToggleObjects(bool objState, params GameObject[] gameObjs)
		{
			
			// A null array logs one warning. Null elements inside the array are skipped with a
			// warning each, and the rest are still set.
			if (gameObjs != null) {
				
				foreach (GameObject obj in gameObjs) {

					if(obj != null){
						
						obj.SetActive(objState);
					}
					else{
						
						CDebug.Warn(" GameObject is null while toggle Object into  "+objState);
					}
				}
			}
			else {
				CDebug.Warn (" Gameobj Array is null while toggleObjects into  " + objState);
			}
		}

		/// <summary>
		/// Gets the string from bytes array
		/// </summary>
		/// <returns>The utf8 string.</returns>
		/// <param name="msg">Newtork Message</param>
		public static string GetUtf8String(byte [] msg)
		{
			try{

				// A null array throws inside and comes back as null. Invalid byte sequences do not
				// throw; the decoder replaces them.
				return System.Text.Encoding.UTF8.GetString(msg);
			}catch(Exception exception)
			{
				CDebug.Error (" Exception while encoding byte[] to string "+exception.ToString ());
			}

			return null;
		}

		/// <summary>
		/// Get the Utf8 encoded bytes from the string
		/// </summary>
		/// <returns>The utf8 bytes.</returns>
		/// <param name="msg">Message.</param>
		public static byte [] GetUtf8Bytes(string msg)
		{
			try{
				// A null string makes GetBytes throw, so the caller gets null back.
				return System.Text.Encoding.UTF8.GetBytes(msg);
			}catch(Exception exception){
				CDebug.Error (" Exception while encoding string to byte[] "+exception.ToString ());
			}

			return null;
		}

		/// <summary>
		/// return the hex string with a leading "#" symbol. 
		/// </summary>
		/// <returns>The color to hex.</returns>
		/// <param name="color">Color.</param>
		public static string ColorToHex(Color32 color)
		{
			// Alpha is dropped; for example (255,128,0,255) gives "#FF8000".
			return "#"+color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
		}

		public static string GetMoneyFormat(double money)
		{
			// Each step truncates toward zero: 1,500,000 gives "1M", 2,999,999,999 gives "2B" and
			// 999 gives "999". Values under 1000, negatives included, are printed in full.
			if (money >= 1000000000) {

				return (int)(money/1000000000)+"B";
			}
			if(money >= 1000000)
			{
				return (int)(money/1000000)+"M";
			}
			if(money >= 1000)
			{
				return (int)(money/1000)+"K";
			}

			return (string.Empty+money);
		}

		public static IEnumerator LerpObj(Transform targetObj, Vector3 target,float speed)
		{

			// Calculate the journey length.
			// Keep a note of the time the movement started.
			float startTime = Time.time;
			Vector3 startPosition = targetObj.position;

			// journeyLength is only used as a divisor. When the start is already within 0.01 of
			// the target, the loop exits before any division.
			float journeyLength = Vector3.Distance(targetObj.position, target);
	
				while (true) {
				// Distance moved = time * speed.
				if (Vector3.Distance(target, targetObj.position)<0.01f) {
					
					
					targetObj.position = target;
					break;
				}
				// Progress depends on elapsed time, not on frame count: with a distance of 10 and
				// speed 5 the fraction reaches 1 after two seconds. Lerp clamps fractions above 1,
				// so the next distance check snaps to the target and ends the loop.
				float distCovered = (Time.time - startTime)*speed;
					
					// Fraction of journey completed = current distance divided by total distance.
					float fracJourney = distCovered / journeyLength;
					
					// Set our position as a fraction of the distance between the markers.
					targetObj.position = Vector3.Lerp(startPosition, target, fracJourney);
					
					// Each step waits for the next physics update.
					yield return new WaitForFixedUpdate();
				}
			
		}


		public static void CreateAsset(ScriptableObject instance, string className)
		{

		}

		public static void DeleteProductFile()
		{
			// Directory.GetFiles returns full paths, so productName is searched in the whole path.
			// Path.Combine with a rooted second argument returns that path unchanged.
			var checkerFiles = from path in Directory.GetFiles(Application.persistentDataPath)
				where Path.GetExtension(path) == CasinoData.Instance.fileExtension	
				&& path.Contains(Application.productName)
				select path;
		
			foreach (string newPath in checkerFiles) {
			
				File.Delete(Path.Combine(Application.persistentDataPath,newPath));
			}
		}


		public static Vector3 ArrangeChilds(Transform parent)
		{
			Vector3 pos = Vector3.zero;
		

			foreach(Transform child in parent)
			{
				// Every child is reset first, so a child without a MeshRenderer ends up at the
				// parent's origin and is not stacked.
				child.Reset();
				MeshRenderer mRend = child.GetComponent<MeshRenderer>();

				if(mRend != null)
				{
					child.localPosition = pos;
					// Each mesh is placed at the running height, which then grows by that mesh's
					// world bounds height. For example, meshes 1 and 2 units tall land at y 0 and
					// 1, and (0,3,0) is returned.
					pos = pos + Vector3.up*mRend.bounds.size.y;


				}
			}


			return pos;
		}


		/// <summary>
		/// check the index is in  
		/// </summary>
		/// <returns><c>true</c>, if index was ised, <c>false</c> otherwise.</returns>
		/// <param name="limit">Limit.</param>
		/// <param name="index">Index.</param>
		public static bool IsIndex(int limit,int index)
		{
			// For limit 3, indices 0 to 2 pass and 3 fails; a limit of 0 or less rejects every
			// index.
			return (limit > 0 && index >= 0 && index< limit);
		}

		private static System.Random randomizer = new System.Random ();

		public static int RandomNumberGenerator(int lowerLimit,int upperLimit)
		{
			// The upper limit is exclusive: (1, 7) gives 1 to 6. Next throws when lowerLimit is
			// greater than upperLimit.
			return randomizer.Next(lowerLimit,upperLimit);
		}

		public static string GetAchievementDescription(string key){

			PlayerInfo playerInfo = UserInfo.Instance.playerInfo;
			
			if (playerInfo.milestonesDescription.ContainsKey(key)) {

				// Returns null when the player has no description for the key.
				return playerInfo.milestonesDescription[key];	
			} 
			
			return null;
		}
		
		/// <summary>
		///  Get All achievement which are completed or  true.
		/// </summary>
		/// <returns>The achievement completed.</returns>
		/// <param name="allAchievements">All achievements.</param>
		public static IDictionary<string,bool> GetAchievementCompleted (IDictionary<string,bool> allAchievements){

			// Copies only the true entries into a new dictionary; the input is not modified.
			IDictionary<string,bool>tempAchievement = new Dictionary<string,bool> ();

			
			foreach (KeyValuePair<string,bool> pair in allAchievements) {

				if(pair.Value){
					tempAchievement.Add(pair);
				}
			}
			return tempAchievement;
			
		}
		/// <summary>
		/// Gets the achievement completed.
		/// </summary>
		/// <returns>The achievement completed.</returns>
		/// <param name="jRoot">J root.</param>
		public static IDictionary<string,bool> GetAchievementCompleted(JSONNode jRoot)
		{

			// Reads the milestones object and turns each value into a bool with AsBool before
			// filtering, so only gained milestones are returned.
			JSONClass milestones = jRoot["milestones"].AsObject;
			Dictionary<string,JSONNode> subMilestonesDictionary = milestones.getDictionary();
			IDictionary<string,bool> allMilestones = new Dictionary<string, bool>();

			foreach(string milestone in subMilestonesDictionary.Keys)
			{
				bool gainMilestone = subMilestonesDictionary[milestone].AsBool;
				allMilestones.Add(milestone,gainMilestone);
				
			}

			return GetAchievementCompleted(allMilestones);			
		}

		private static DateTime oldDate{
			
			get{
				// Reads the value the setter stored with DateTime.ToString.
				string date = PlayerPrefs.GetString("oldDate",string.Empty);

				DateTime tempTime = System.DateTime.Now;
				if(!string.IsNullOrEmpty(date))
				{
					// If parsing fails, TryParse sets tempTime to DateTime.MinValue. The current
					// time is used only when no value is stored.
					DateTime.TryParse(date,out tempTime);
				}
				return tempTime;
			}
			set{

				PlayerPrefs.SetString("oldDate",value.ToString() );
			}
			
		}

		private static int adShownCounter
		{
			get{
				
				// The counter reads 0 when never set.
				return PlayerPrefs.GetInt("adCounter",0);
			}
			set{

				PlayerPrefs.SetInt("adCounter",value);
			}

		}

		public static bool canShowVideo{

			get{
				
				// Always returns true; no condition is checked.
				return true;

			}
		}
		

		#region static public properties

		public static bool isSound
		{
			get{

				// Stored as 1 or 0. An absent key reads as 1, so sound is on by default.
				return PlayerPrefs.GetInt("sound",1) == 1?true:false;
			}
			set{
				// Both logs read the property again, showing the stored value before and after the
				// write.
				CDebug.Sysouts.Log ("B set sound : "+isSound);
				PlayerPrefs.SetInt ("sound", value ? 1 : 0);
				PlayerPrefs.Save ();
				CDebug.Sysouts.Log ("A set sound : "+isSound);
			}
		}

		public static bool isMusic 
		{
			get{

				// Same pattern as isSound: stored as 1 or 0, and on when never set.
				return PlayerPrefs.GetInt("music",1) == 1?true:false;
			}
			set{

				PlayerPrefs.SetInt("music",value?1:0);
				PlayerPrefs.Save();

			}
		}

		public static bool isViberate
		{
			get{
				
				// Same 1 or 0 storage, on by default.
				return PlayerPrefs.GetInt("Viberate",1) == 1?true:false;
			}
			set{
				
				PlayerPrefs.SetInt("Viberate",value?1:0);
				PlayerPrefs.Save();
				
			}
		}

		public static int ArticlePrice
		{
			get{		
			
				// Reads -1 when no price has been stored.
				return PlayerPrefs.GetInt("temp_article_price",-1);

			}
			set{

				PlayerPrefs.SetInt("temp_article_price",value);
				PlayerPrefs.Save();
			}
		}

		public static string ArticleInfo
		{
			get{			
				// ArticleInfo, IABToken and SKU_ID return null when their keys are absent.
				// ArticleInfo is read by AvatarMannequin.OnPurchaseDone.
				return PlayerPrefs.GetString("temp_article_info",null);
				
			}
			set{
				
				PlayerPrefs.SetString("temp_article_info",value);
				PlayerPrefs.Save();
			}
		}

		public static string IABToken
		{
			get{			
				return PlayerPrefs.GetString("iab_token",null);
				
			}
			set{
				
				PlayerPrefs.SetString("iab_token",value);
				PlayerPrefs.Save();
			}
		}

		public static string SKU_ID
		{
			get{			
				return PlayerPrefs.GetString("iab_sku_id",null);
				
			}
			set{
				
				PlayerPrefs.SetString("iab_sku_id",value);
				PlayerPrefs.Save();
			}
		}
		
		public static string GetImageURL(string FBID)
		{
			// An empty id or "0" counts as no Facebook id and yields an empty string.
			if(!string.IsNullOrEmpty(FBID) && !FBID.Equals("0"))
			{
				return FbManager.Instance.GetImageURL(FBID,215,222);
			}
			
			return string.Empty;

		}
		
		public static string GetImageURL(PlayerInfo pInfo)
		{
			if(!string.IsNullOrEmpty(pInfo.fbID) && !pInfo.fbID.Equals("0"))
			{
				return FbManager.Instance.GetImageURL(pInfo.fbID,215,222);
			}
			
			// Without a usable Facebook id, the player's own imageURL is returned instead.
			return pInfo.imageURL;
			
		}

		public static int selectedMinStake
		{
			get{

				// Defaults to 50 when never set.
				return PlayerPrefs.GetInt("selectedMinStake",50);
			}
			set{

				PlayerPrefs.SetInt("selectedMinStake",value);
				PlayerPrefs.Save();
			}

		}
	
		#endregion

	}

	[Serializable]
	public struct WorldInfo
	{
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 scaling;
		
		/// <summary>
		/// The single-argument form uses identity rotation and unit scale.
		/// </summary>
		public WorldInfo(Vector3 position)
		{
			this.position = position;
			scaling = Vector3.one;
			rotation = Quaternion.identity;
		}
		
		public WorldInfo(Vector3 position, Vector3 scaling,Quaternion rotation)
		{
			this.position = position;
			this.scaling = scaling;
			this.rotation = rotation;
		}
		
		/// <summary>
		/// check object position,rotatio and scaling to info.
		/// </summary>
		/// <returns><c>true</c>, if objects info equall to this info, <c>false</c> otherwise.</returns>
		/// <param name="obj">Object.</param>
		public bool equallTo (Transform obj)
		{
			// Compares world position and world rotation, but local scale. Unity's == on Vector3
			// and Quaternion compares approximately, so tiny float differences still count as
			// equal.
			return obj.position == position && obj.rotation == rotation && obj.localScale == scaling;
		}		
	}	

}
