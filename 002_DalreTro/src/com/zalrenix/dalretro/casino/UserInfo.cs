/*
 * Process-wide state for the local player: auth choices, buy-in limits, per-hand totals, table
 * number and the player's PlayerInfo, reached through the single static Instance. Most fields live
 * only in memory, while registeredAuthType is kept in PlayerPrefs.
 */
using com.zalrenix.dalretro.data;
using com.zalrenix.dalretro.network;
using com.zalrenix.dalretro.util;
using UnityEngine;
using UnityEngine.Events;
using DalreTro.UI;

namespace com.zalrenix.dalretro.casino
{
	public class UserInfo : ICasino, IData
	{
		private UserInfo () {}
		public static readonly UserInfo Instance = new UserInfo ();

		public string authId;
		public string selectedAuthType;

		public string preSelectedAction;

		public bool isJoinRoomDone;

		public bool hasGotFBReward;

		/// <summary>
		/// Persisted under a PlayerPrefs key with an empty default, so it survives restarts but is
		/// cleared by the factory reset's DeleteAll.
		/// </summary>
		public string registeredAuthType
		{
			get
			{ return PlayerPrefs.GetString ("registered_auth_type", string.Empty); }
			set
			{ PlayerPrefs.SetString ("registered_auth_type", value); }
		}

		public long selectedBuyIn;
		public long selectedBuyInMin;
		public long selectedBuyInMax;
		public double totalAmountInCurrentHand;
		public double totalChipsWon;
		public double totalChipsLost;
		public int tableNumber = 1;
		public readonly PlayerInfo playerInfo = PlayerInfo.New ();
		public UnityEvent onTableNumberRecievedEvent = new UnityEvent ();

		/// <summary>
		/// Stores the number before firing the event, so listeners read the new tableNumber.
		/// </summary>
		public void OnTableNumberRecieved (int tableNumber) {
			this.tableNumber = tableNumber;
			if (onTableNumberRecievedEvent != null)
				onTableNumberRecievedEvent.Invoke ();
		}

		public void ResetValues () {
			totalChipsWon = 0;
			totalChipsLost = 0;
			totalAmountInCurrentHand = 0;
			playerInfo.isActive = false;
		}

		public string deviceUniqueId
		{ get { return SystemInfo.deviceUniqueIdentifier; } }
		
		/// <summary>
		/// Calls into an Android Java class on every read and disposes the bridge object
		/// afterwards.
		/// </summary>
		public string deviceCountry
		{ get {
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.zalrenix.dalretro.AndroidInfo")) {
				return jc.CallStatic <string> ("GetDeviceCountry");
			}
		}}
		
		public void reset () {
			CDebug.Warn (" Reset in not implemented in "+typeof (UserInfo).Name);
		}
	}
}
