/*
 * Holds one player's profile, table state and reward data as a ScriptableObject, plus two small
 * value types for a hand result and a claim. Instances come from New, since ScriptableObjects are
 * made with CreateInstance rather than a constructor; UserInfo keeps one for the local player.
 */
using System.Collections.Generic;
using UnityEngine;
using com.zalrenix.dalretro.util;
using DalreTro.UI;

namespace com.zalrenix.dalretro.casino
{
public class PlayerInfo : ScriptableObject
		{
		public static PlayerInfo New()
		{
		return ScriptableObject.CreateInstance<PlayerInfo> ();
	}

		public Sprite image;
public string playerRole;
public string country;

public string playerId;
public string playerName;
public string levelName;
public string fbID;
public string imageURL;

public int xps;
public int level;
public int total_hands_won;
public int total_hands_lost;
public int spinsAvail;
public long spinClaimTime;
public float timeLeft;
public string gender;


		public double bankRoll;
public string action;
public double actionMoney;
public double playingMoney;
/// <summary>
/// Money the player has at the table, counting the current action: an actionMoney of 50 and a
/// playingMoney of 200 give 250.
/// </summary>
public double currentMoney { get { return actionMoney + playingMoney; } }
public bool isOffer;

public double max_chips_won;
public string badge;
public string roomId;
public string pokerType;

	private List<string> _Cards;

	/// <summary>
	/// Created on first read, so callers never get null and can add cards directly.
	/// </summary>
	public List<string> cards
	{ get {
		if (_Cards == null)
		{ _Cards = new List<string> (); }
		return _Cards;
	}}

public GameResult gameResult;
public bool isActive = true;
public string seatName;
public int seatIndex;
public int playerIndex;

	private IDictionary<string, double> _Actions;

	/// <summary>
	/// Created lazily like cards; the getter never returns null.
	/// </summary>
	public IDictionary<string, double> actions
	{ get {
		if (_Actions == null)
		{ _Actions = new Dictionary<string, double> (); }
		return _Actions;
	; } }

public string chatMsg;

public IDictionary<string, bool>		milestonesIDs;
public IDictionary<string, int>			collectablesIDs;
public IDictionary<string, string>		milestonesDescription;
public IDictionary<string, string>		milestonesNames;
public IDictionary<string, string>		collectablesDescription;

public PlayerClaim[] playerClaims;

// Avatar
public AvatarInfo avatarInfo = new AvatarInfo(string.Empty, 0);
}

public struct GameResult {
	public int handRank;
	public string result;
	public string handName;
	public double payOut;
	
	public GameResult(int handRank, string result, string handName, double payOut) {
		this.handRank = handRank;
		this.result = result;
		this.handName = handName;
		this.payOut = payOut;
	}

	/// <summary>
	/// Exact, case-sensitive match; any other result string, including null, counts as not a win.
	/// </summary>
	public bool isWin { get { return result == "win"; } }
}

public struct PlayerClaim
{
public string code;
public int ID;
public int rewardAmount;
public int count;

public PlayerClaim(string code, int ID, int rewardAmount, int count) {
	this.code = code;
	this.ID = ID;
	this.rewardAmount = rewardAmount;
	this.count = count;
}
}
}
