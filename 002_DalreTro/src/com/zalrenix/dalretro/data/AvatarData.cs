/*
 * Holds avatar configuration as a ScriptableObject loaded from Resources by its type name, and
 * creates one if none is found. getNewAvatarInfo builds a random avatar description string from
 * the configured types and skins. getMyAvatarInfo parses such a string back into integer arrays,
 * one per type.
 */
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.util;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace com.zalrenix.dalretro.data
{
	
	public class AvatarData : ScriptableObject, ICasino, IData
	{
		private static AvatarData _Instance;
		public int dealerTypeIndex;
		public string dealerInfo="110000,0";
		public List<AvatarType> avatarTypes = new List<AvatarType> ();

		public static AvatarData Instance
		{ get {
				if (_Instance == null)
				{
					string dataName = typeof (AvatarData).Name;
					_Instance = Resources.Load (dataName) as AvatarData;
					if (_Instance == null)
					{
						_Instance = CreateInstance <AvatarData> ();
						C.CreateAsset (_Instance, dataName);
					}
				}
				return _Instance; } }

		public string GetAvatarDefaultDress () {
			AvatarData data = AvatarData.Instance;
			// Expects at least one configured avatar type; index 0 supplies the default dress.
			return AvatarData.Instance.avatarTypes [0].defaultDress;
		}

		public string getNewAvatarInfo ()
		{
			AvatarData data = Instance;

			int count = data.avatarTypes.Count;
			StringBuilder newAvatarInfo = new StringBuilder ();
			
			// Format per type: the type index, then for each skin either 0, or 1 followed by a
			// renderer index and a material index. Every part ends in '#', and types are joined by
			// commas. One type with an enabled skin followed by a disabled one can give
			// 0#1#2#3#0#.
			for (int i = 0; i < count; i++)
			{ // Commaseparated Avatar Types
				if (i != 0)
					newAvatarInfo.Append (",");
				newAvatarInfo.Append (i);
				newAvatarInfo.Append ("#");
				
				AvatarForm form = data.avatarTypes [i].avatarForm;
				for (int j = 0, length = form.avatarSkins.Length; j < length; j ++)
				{
					AvatarSkin skin = form.avatarSkins [j];
					
					// Required skins are always on; the others are on half the time, because
					// Random.Range with int bounds excludes the upper bound and so yields 0 or 1.
					bool isEnable = skin.isNecessary?skin.isNecessary:UnityEngine.Random.Range (0, 2) > 0;
					if (isEnable)
					{
						newAvatarInfo.Append (1);
						newAvatarInfo.Append ("#");
						newAvatarInfo.Append (UnityEngine.Random.Range (0, skin.renderersPath.Length));
						newAvatarInfo.Append ("#");
						// First Texture is Null
						newAvatarInfo.Append (UnityEngine.Random.Range (1, skin.materialPaths.Length));
					}
					else
						newAvatarInfo.Append (0);
					
					newAvatarInfo.Append ("#");
				}
			}
			return newAvatarInfo.ToString ();
		}

		public List<int[]> getMyAvatarInfo (string avatarData)
		{
			List<int[]> myAvatarInfo = new List<int[]> ();
			string[] allTypeInfo = avatarData.Split (',');
			foreach (string typeInfo in allTypeInfo)
			{
				string[] sInfos = typeInfo.Split ('#');
				int[] iInfos = new int[sInfos.Length];
				// The piece after the trailing '#' is empty, so it is not parsed and its slot
				// stays 0: 0#1#2#3#0# gives [0,1,2,3,0,0].
				for (int i = 0; i < sInfos.Length - 1; i++)
				{
					iInfos [i] = Convert.ToInt32 (sInfos [i]);
				}
				myAvatarInfo.Add (iInfos);
			}
			return myAvatarInfo;
		}
		
		public void reset () {
			CDebug.Warn (" Reset in not implemented in "+typeof (AvatarData).Name);
		}
		
	}
	
	[Serializable]
	public class AvatarType
	{
		public string name;
		public string fbxPath;
		public string[] soundNames;
		public string extraOffRenderer;
		public string defaultDress;
		public Vector3 onChairOffset;
		public Vector3 pullOffset = new Vector3 (0.3f, 0.02f, 0.09f);
		public AvatarForm avatarForm;
		
		public AvatarType () {}
		
		/// <summary>
		/// Shifts the bag right by pullOffset.x, down by y and forward by z in local space; the
		/// default offset moves it by +0.3, -0.02 and +0.09.
		/// </summary>
		public void setStackInHand (Transform bag) {
			bag.localPosition += Vector3.right * pullOffset.x;
			bag.localPosition += Vector3.down * pullOffset.y;
			bag.localPosition += Vector3.forward * pullOffset.z;
		}
	}
	
	[Serializable]
	public class AvatarForm
	{
		public string leftWrist;
		public string rightWrist;
		public string[] animatorsPath;
		public AvatarSkin[] avatarSkins;
	}
	
	[Serializable]
	public struct AvatarSkin
	{
		public bool isNecessary;
		public string[] renderersPath;
		public string[] materialPaths;
		
		public AvatarSkin (string[] materialPaths, string[] renderersPath, bool isNecessary)
		{
			this.renderersPath = renderersPath;
			this.materialPaths = materialPaths;
			this.isNecessary = isNecessary;
		}
	}
}
