/*
 * Caches avatar article data for two avatar characters, plus the IDs of purchased articles,
 * serialized to a file in the persistent data path. Instance loads that file on first use; if
 * nothing loads, it builds an empty object with both characters and saves it at once. SaveData
 * writes the cached instance back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.zalrenix.dalretro.util;
using UnityEngine;
using DalreTro.UI.EditAvtar;

namespace com.zalrenix.dalretro.data
{
	[Serializable]
	public class AvatarArticles
	{
		private static AvatarArticles _Instance;
		public AvatarCharacter[] avatarCharacters;

		/// <summary>
		/// Contains ID of all Purchased articles
		/// </summary>
		public List<int> articlesOwned;

		private AvatarArticles () {
			avatarCharacters = new AvatarCharacter[2];
			articlesOwned = new List<int> ();
			for (var i = 0; i < 2; i++) {
				avatarCharacters[i] = new AvatarCharacter (i);
			}
		}

		private static string filePath
		{ get {
			CasinoData gameData = CasinoData.Instance;
			return Path.Combine (Application.persistentDataPath, gameData.fileNamePrefix + typeof (AvatarArticles).Name + gameData.fileExtension);
		}	}

		public static AvatarArticles Instance {
			get
			{
				if (_Instance == null)
				{
					_Instance = (AvatarArticles)DataStorage.instance.LoadFile (Path.Combine (Application.persistentDataPath, filePath));
					if (_Instance == null) {
						_Instance = new AvatarArticles ();
						DataStorage.instance.SaveFile (_Instance, Path.Combine (Application.persistentDataPath, filePath));
					}
				}
				return _Instance;
			}
		}

		public void SaveData () {
			DataStorage.instance.SaveFile (_Instance, filePath);
		}

		/// <summary>
		/// Linear scan of articlesOwned; duplicate IDs in the list do not change the result.
		/// </summary>
		public bool IsArticleAlreadyPurchased (int articleID) {
			foreach (int id in articlesOwned) {
				if (id == articleID) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Searches the cap/long-hair, dress and glass/short-hair arrays of the given character in
		/// that order and returns the first match; the skin array is not searched. Example: an ID
		/// absent from the caps but priced 300 in the dress array returns 300, and an ID found in
		/// none gives -1.
		/// </summary>
		public int GetArticlePrice (int articleID, int typeIndex) {
			int price = GetArticlePriceInArticles (articleID, avatarCharacters [typeIndex].avatarCapOrHairLong);
			if (price != -1)
				return price;
			price = GetArticlePriceInArticles (articleID, avatarCharacters [typeIndex].avatarDress);
			if (price != -1)
				return price;
			price = GetArticlePriceInArticles (articleID, avatarCharacters [typeIndex].avatarGlassOrHairShort);
			if (price != -1)
				return price;
			return -1;
		}

		private int GetArticlePriceInArticles (int articleID, EditAvtarManager.AvatarArticle[] articles) {
			for (int i = articles.Length, j = 0; j < i; j++) {
				if (articleID == articles[j].articleID) {
					return articles[j].price;
				}
			}
			return -1;
		}
	}

	/// <summary>
	/// The article arrays start null and stay so until filled; GameInitManager requests only the
	/// null ones.
	/// </summary>
	[Serializable]
	public class AvatarCharacter
	{
		public int avatarType;
		public EditAvtarManager.AvatarArticle[] avatarDress;
		public EditAvtarManager.AvatarArticle[] avatarSkin;
		public EditAvtarManager.AvatarArticle[] avatarCapOrHairLong;
		public EditAvtarManager.AvatarArticle[] avatarGlassOrHairShort;

		public AvatarCharacter (int avatarType) {
			this.avatarType = avatarType;
		}

	}
}
